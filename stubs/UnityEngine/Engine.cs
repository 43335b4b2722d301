// Stand-in for the Unity engine's player loop. Engine is the frame driver that the host program and
// the tests call: each Step is one frame of simulated time at Application.targetFrameRate (60 when
// unset), so every run is repeatable. Also Time, Application, Screen and the coroutine yields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Call { public MonoBehaviour owner; public string name; public double at; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public double at; public int frame; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Call> invokes = new List<Call>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<string> scenes = new List<string>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		internal static string pendingLevel;
		internal static bool pendingAdditive;
		internal static double now;
		internal static float deltaTime;
		internal static int frameCount;

		/// <summary> Runs frames until the given simulated time has passed. </summary>
		public static void Run(float seconds) {
			double end = now + seconds - 1e-6;
			while (now < end) Step();
		}

		/// <summary> One frame: Start, Update, audio, invokes, coroutines, tweens, LateUpdate, end of frame. </summary>
		public static void Step() {
			deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			now += deltaTime;
			frameCount++;
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started && b) {
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.started && b) Send(b, "Update");
			foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>()) source.Advance(deltaTime);
			foreach (Call call in invokes.Where(c => c.at <= now + 1e-6).OrderBy(c => c.at).ToArray()) {
				if (!invokes.Remove(call) || !call.owner) continue;
				Send(call.owner, call.name);
			}
			foreach (Routine r in routines.Where(r => !(r.wait is WaitForEndOfFrame) && r.frame < frameCount && r.at <= now + 1e-6).ToArray()) Resume(r);
			LeanTween.Update(deltaTime);
			foreach (MonoBehaviour b in Behaviours()) if (b.started && b) Send(b, "LateUpdate");
			foreach (Routine r in routines.Where(r => r.wait is WaitForEndOfFrame && r.frame < frameCount).ToArray()) Resume(r);
			foreach (var d in destroys.Where(d => d.Value <= now + 1e-6).ToArray()) {
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLevel != null) LoadPendingLevel();
		}

		internal static IEnumerable<GameObject> LiveObjects() {
			return objects.Where(go => go).ToArray();
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			return LiveObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();
		}

		static void LoadPendingLevel() {
			string level = pendingLevel;
			pendingLevel = null;
			// An additive load adds nothing here; Unity would add that scene's objects to the
			// loaded ones.
			if (pendingAdditive) return;
			foreach (GameObject go in LiveObjects()) {
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			}
			Application.loadedLevelName = level;
			if (!scenes.Contains(level)) scenes.Add(level);
			// The index is the order in which scenes were first loaded in this run, starting at 0,
			// not Unity's build-settings index.
			int index = scenes.IndexOf(level);
			foreach (GameObject go in LiveObjects()) {
				foreach (Component c in go.components.ToArray()) Send(c, "OnLevelWasLoaded", index, true);
			}
		}

		/// <summary> Calls a message by name on the component's type or its base types, private ones too. </summary>
		internal static bool Send(Component target, string name, object value = null, bool hasValue = false) {
			if (!(target is MonoBehaviour) || !target) return false;
			MethodInfo method = FindMessage(target.GetType(), name, value, hasValue) ?? (hasValue ? FindMessage(target.GetType(), name, null, false) : null);
			if (method == null) return false;
			try {
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				// The exception leaves Step and cuts the frame short, where Unity logs it and goes
				// on with the next script.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		static MethodInfo FindMessage(Type type, string name, object value, bool hasValue) {
			string key = type.FullName + ":" + name + ":" + (hasValue ? (value == null ? "null" : value.GetType().FullName) : "");
			MethodInfo found;
			if (messages.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => {
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != name || ps.Length != (hasValue ? 1 : 0)) return false;
					return !hasValue || (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value));
				});
			}
			messages[key] = found;
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Resume(r);
			// The handle carries nothing: a coroutine that yields it resumes on the next frame,
			// not when this coroutine ends as in Unity.
			return new Coroutine();
		}

		static void Resume(Routine r) {
			routines.Remove(r);
			if (!r.owner || !r.body.MoveNext()) return;
			r.wait = r.body.Current;
			r.frame = frameCount;
			WaitForSeconds seconds = r.wait as WaitForSeconds;
			r.at = seconds != null ? now + seconds.seconds : 0;
			routines.Add(r);
		}

		internal static void ScheduleDestroy(Object obj, float delay) {
			destroys.Add(new KeyValuePair<Object, double>(obj, now + delay));
		}

		/// <summary> OnDestroy runs while the object is still alive; children and components go with a GameObject. </summary>
		internal static void DestroyNow(Object obj) {
			if (!obj || obj.destroyState != 0) return;
			obj.destroyState = 1;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			} else {
				Component c = (Component)obj;
				if (c.gameObject.inScene) Send(c, "OnDestroy");
				c.gameObject.components.Remove(c);
			}
			obj.destroyState = 2;
			invokes.RemoveAll(call => !call.owner);
			routines.RemoveAll(r => !r.owner);
		}
	}

	public static class Time {
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		/// <summary>
		/// Simulated time here; Unity reports real time since start.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.now; } }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, IPhonePlayer, Android, LinuxPlayer }

	public static class Application {
		/// <summary>
		/// Fixed at false; Unity gives true in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		/// <summary> The platform the game believes it runs on; a host or a test may set it. </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; } = string.Empty;

		public static void LoadLevel(string name) {
			Engine.pendingLevel = name;
			Engine.pendingAdditive = false;
		}
		public static void LoadLevelAdditive(string name) {
			Engine.pendingLevel = name;
			Engine.pendingAdditive = true;
		}
		/// <summary> Sends OnApplicationQuit to every script; the host stops running frames after it. </summary>
		public static void Quit() {
			// Unlike Unity's Quit, this ends nothing: frames still run if Step is called again.
			foreach (GameObject go in Engine.LiveObjects()) {
				foreach (Component c in go.components.ToArray()) Engine.Send(c, "OnApplicationQuit");
			}
		}
	}

	public static class Screen {
		/// <summary>
		/// Plain fields a host may set; Unity reads them from the real display.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public class YieldInstruction {
	}
	public sealed class Coroutine : YieldInstruction {
	}
	public sealed class WaitForEndOfFrame : YieldInstruction {
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
