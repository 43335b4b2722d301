/*
 * Builds an EnemyTruck by hand the way a scene would, then follows it through arrival, firing,
 * shield, explosion and winning by checking positions and rocket counts over engine time.
 * BroughtIn wires the parts, calls InitialHide before Init and returns the truck. Remove destroys
 * every EnemyRocket and the truck and steps once so nothing carries into the next test. The last
 * test sends trigger messages to rockets to check which tags stop them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class TruckTests {
	/// <summary> An enemy truck at x 100, set up as a scene would set it, hidden and then brought in. </summary>
	static EnemyTruck BroughtIn() {
		GameObject go = new GameObject("EnemyTruck");
		go.transform.position = new Vector3(100f, 0f, 0f);
		go.tag = "Enemy";
		go.AddComponent<Collider>();
		SkeletonAnimation parts = new GameObject("Parts").AddComponent<SkeletonAnimation>();
		// The parts skeleton starts inactive. The explosion test expects Explode to activate it.
		parts.gameObject.SetActive(false);
		parts.transform.parent = go.transform;
		EnemyTruck truck = go.AddComponent<EnemyTruck>();
		truck.forceField = go.AddComponent<tk2dSprite>();
		truck.anim = go.AddComponent<SkeletonAnimation>();
		truck.partsExplosion = parts;
		truck.rocket = Resources.Load<GameObject>("Game/EnemyRocket");
		truck.InitialHide();
		truck.Init();
		return truck;
	}

	static int Rockets() {
		return Object.FindObjectsOfType<EnemyRocket>().Length;
	}

	static void Remove(EnemyTruck truck) {
		foreach (EnemyRocket rocket in Object.FindObjectsOfType<EnemyRocket>()) Object.Destroy(rocket.gameObject);
		Object.Destroy(truck.gameObject);
		Engine.Step();
	}

	[Fact]
	public void HiddenTruckSlidesInAfterASecondAndIsInited() {
		EnemyTruck truck = BroughtIn();
		int inited = 0;
		truck.OnInited += () => inited++;
		// InitialHide puts the truck at x -400 with a transparent field. It is between -200 and 0
		// at 1.5 s and at its own x of 100 by 2.1 s, enabled, with OnInited fired exactly once.
		Assert.Equal(-400f, truck.transform.position.x);
		Assert.Equal(0f, truck.forceField.color.a);
		Assert.False(truck.IsEnabled);
		Engine.Run(1.5f);
		Assert.InRange(truck.transform.position.x, -200f, 0f);
		Engine.Run(0.6f);
		Assert.Equal(100f, truck.transform.position.x);
		Assert.True(truck.IsEnabled);
		Assert.Equal(1, inited);
		Remove(truck);
	}

	[Fact]
	public void TruckFiresAfterFirstShotTimeThenAtItsIntervalOrTheHardOne() {
		EnemyTruck truck = BroughtIn();
		// There is no rocket at 4.9 s and the first appears by 5.1 s. Six more seconds bring the
		// total to 3, hard mode adds 3 more in 7 s, and after InitialHide 4 s add none.
		Engine.Run(2f + 2.9f);
		Assert.Equal(0, Rockets());
		Engine.Run(0.2f);
		Assert.Equal(RocketSource.Enemy, Object.FindObjectsOfType<EnemyRocket>().Single().source);
		Engine.Run(6f);
		Assert.Equal(3, Rockets());
		truck.SetToHardMode();
		Engine.Run(3f + 4f);
		Assert.Equal(6, Rockets());
		truck.InitialHide();
		Engine.Run(4f);
		Assert.Equal(6, Rockets());
		Remove(truck);
	}

	[Fact]
	public void ForceFieldFadesInAndOutWithTheShieldSound() {
		EnemyTruck truck = BroughtIn();
		truck.ShowForceField();
		// The Shield sound starts at once. The field alpha is 1 at 0.4 s and back to 0 at 0.85 s.
		Assert.True(InstancesManager.AudioManager.GetSound("Effects", "Shield").isAnyPlaying());
		Engine.Run(0.4f);
		Assert.Equal(1f, truck.forceField.color.a);
		Engine.Run(0.45f);
		Assert.Equal(0f, truck.forceField.color.a);
		Remove(truck);
	}

	[Fact]
	public void ExplodingTruckStopsFiringAndDrivesOffToTheLeft() {
		EnemyTruck truck = BroughtIn();
		Engine.Run(5f);
		bool completed = false;
		truck.Explode(() => completed = true);
		// Explode sets the explosion animation on track 0 and shows the parts. The callback fires
		// between 1.7 and 1.8 s, with the truck at -Screen.width / 2 - 300, the halving done in
		// integers. Five seconds later no EnemyRocket exists.
		Assert.Equal("explosion", truck.anim.state.tracks[0]);
		Assert.True(truck.partsExplosion.gameObject.activeInHierarchy);
		Engine.Run(1.7f);
		Assert.False(completed);
		Engine.Run(0.1f);
		Assert.True(completed);
		Assert.Equal(-Screen.width / 2 - 300f, truck.transform.position.x);
		Engine.Run(5f);
		Assert.Equal(0, Rockets());
		Remove(truck);
	}

	[Fact]
	public void WinningTruckDrivesOffToTheRight() {
		EnemyTruck truck = BroughtIn();
		Engine.Run(2.1f);
		truck.Win();
		// Win disables the truck at once, and by 3.1 s it rests at Screen.width / 2 + 300.
		Assert.False(truck.IsEnabled);
		Engine.Run(3.1f);
		Assert.Equal(Screen.width / 2 + 300f, truck.transform.position.x);
		Remove(truck);
	}

	[Fact]
	public void EnemyRocketStopsOnThePlayersTruckAndRocketsButNotItsOwnTruck() {
		GameObject own = new GameObject("Own");
		own.tag = "Enemy";
		string[] stoppers = { "Player", "PlayerRocket", "Enemy" };
		// Each tag gets a fresh rocket from the prefab and a collider with that tag. After a step,
		// a destroyed rocket reads false.
		bool[] destroyed = stoppers.Select(tag => {
			GameObject rocket = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Game/EnemyRocket"));
			Collider other = new GameObject(tag).AddComponent<Collider>();
			other.tag = tag;
			rocket.SendMessage("OnTriggerEnter", other);
			Engine.Step();
			bool gone = !rocket;
			Object.Destroy(rocket);
			Object.Destroy(other.gameObject);
			return gone;
		}).ToArray();
		// Player and PlayerRocket stop an enemy rocket, and Enemy does not.
		Assert.Equal(new[] { true, true, false }, destroyed);
		Rocket playerRocket = new GameObject("PlayerRocket").AddComponent<Rocket>();
		// A player Rocket reports a collision with an Enemy-tagged collider.
		Assert.True(playerRocket.ProcessCollision(own.AddComponent<Collider>()));
		Object.Destroy(own);
		Object.Destroy(playerRocket.gameObject);
	}
}
