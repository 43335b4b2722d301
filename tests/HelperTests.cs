using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class HelperTests {
	class Receiver : MonoBehaviour {
		public readonly List<object> received = new List<object>();
		void Ping() { received.Add("ping"); }
		void TakeFloat(float value) { received.Add(value); }
		void TakeString(string value) { received.Add(value); }
		void TakeBool(bool value) { received.Add(value); }
		void TakeObject(GameObject value) { received.Add(value); }
	}

	[Fact]
	public void CloneableCollectionsCompareByElementAndCloneTheElements() {
		CloneableList<Settings> list = new CloneableList<Settings> { new Settings(), new Settings { musicVolume = 0.5f } };
		Assert.True(list.Equals(new List<Settings>(list)));
		Assert.False(list.Equals(new List<Settings> { list[0] }));
		Assert.False(list.Equals("list"));
		CloneableList<Settings> copy = (CloneableList<Settings>)list.Clone();
		Assert.NotSame(list[1], copy[1]);
		Assert.Equal(0.5f, copy[1].musicVolume);

		CloneableDictionary<string, Settings> map = new CloneableDictionary<string, Settings> { { "a", list[0] }, { "b", list[1] } };
		Assert.True(map.Equals(new Dictionary<string, Settings>(map)));
		Assert.False(map.Equals(new Dictionary<string, Settings> { { "a", list[0] }, { "c", list[1] } }));
		Assert.False(map.Equals(list));
		CloneableDictionary<string, Settings> mapCopy = map.CloneDictionary();
		Assert.NotSame(map["b"], mapCopy["b"]);
		Assert.Equal(0.5f, mapCopy["b"].musicVolume);
	}

	[Fact]
	public void DelayerSendsEachKindOfValueOnceAfterTheDelayAndCleansUp() {
		Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();
		GameObject go = receiver.gameObject;
		Delayer.Delay(0.5f, go, "Ping");
		Delayer.Delay(0.5f, go, "TakeFloat", 1.5f);
		Delayer.Delay(0.5f, go, "TakeString", "text");
		Delayer.Delay(0.5f, go, "TakeBool", true);
		Delayer.Delay(0.5f, go, "TakeObject", go);
		Engine.Run(0.4f);
		Assert.Empty(receiver.received);
		Engine.Run(1f);
		Assert.Equal(new object[] { "ping", 1.5f, "text", true, go }, receiver.received);
		Assert.Empty(Object.FindObjectsOfType<Delayer>());
		Object.Destroy(go);
	}

	[Fact]
	public void RandomizerStaysInItsRanges() {
		Assert.Equal(new[] { 2, 3, 4 }, Randomizer.CreateRandomOrder(2, 5).OrderBy(i => i));
		Assert.InRange(Randomizer.GetRandValue(0, 2), 0, 1);
		Assert.Contains(Randomizer.GetRandOneMinusOne(), new[] { -1, 1 });
		Assert.Null(new List<string>().GetRandomElement());
		Assert.Contains(new[] { "a", "b" }.GetRandomElement(), new[] { "a", "b" });
		int first = 1, second = 2;
		Randomizer.Swap(ref first, ref second);
		Assert.Equal(new[] { 2, 1 }, new[] { first, second });
	}

	[Fact]
	public void CamerasFinderPicksTheEnabledAndTheNearestCamera() {
		Assert.Null(CamerasFinder.ActiveCamera());
		Assert.Null(CamerasFinder.FirstCamera());
		Camera off = new GameObject("Off").AddComponent<Camera>();
		off.enabled = false;
		off.transform.position = new Vector3(0f, 0f, -10f);
		Camera on = new GameObject("On").AddComponent<Camera>();
		Assert.Same(on, CamerasFinder.ActiveCamera());
		Assert.Same(off, CamerasFinder.FirstCamera());
		Object.Destroy(off.gameObject);
		Object.Destroy(on.gameObject);
		Engine.Step();
	}

	[Fact]
	public void ComponentFromChildIsNullForAMissingChildOrComponent() {
		MonoBehaviourEx parent = new GameObject("Parent").AddComponent<MonoBehaviourEx>();
		Camera camera = new GameObject("Eye").AddComponent<Camera>();
		camera.transform.parent = parent.transform;
		Assert.Same(camera, parent.GetComponentFromChild<Camera>("Eye"));
		Assert.Null(parent.GetComponentFromChild<Camera>("Ear"));
		Assert.Null(parent.GetComponentFromChild<Collider>("Eye"));
		Object.Destroy(parent.gameObject);
		Engine.Step();
	}
}
