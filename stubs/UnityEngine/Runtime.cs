// Stand-in for the Unity player loop. Not Unity API: the host drives it. It keeps the scene objects, runs one
// frame at a time (pending Starts, Update, due coroutines and invokes, LateUpdate, then the end-of-frame
// destroys and level loads), registers the scenes and prefabs that Unity would load from its asset files,
// and collects the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Runtime
	{
		private sealed class Scene
		{
			public string name;
			public Action build;
		}

		private sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float at;
			public int frame;
		}

		/// <summary>Every line logged through Debug; the host prints and clears it.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Exceptions thrown by the game's messages, coroutines and invokes.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Folder that Resources.Load reads TextAssets from.</summary>
		public static string ResourcesRoot = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
		public static float DeltaTime = 1f / 30f;

		internal static int frame;
		internal static float time;
		internal static int loadedLevel = -1;
		internal static bool mouseHeld, mouseDown, mouseUp;
		internal static Vector3 mousePosition;
		internal static int screenWidth = 640, screenHeight = 1136;

		private static readonly List<GameObject> sceneObjects = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Invocation> invocations = new List<Invocation>();
		private static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly List<Scene> scenes = new List<Scene>();
		private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		private static readonly Stack<List<GameObject>> builds = new Stack<List<GameObject>>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static int pendingLevel = -1;
		private static AsyncOperation pendingOperation;
		private static bool pendingHeld;

		/// <summary>Forgets every object, scene, prefab, coroutine and log line, and sets the screen and the seed.</summary>
		public static void Reset(int width, int height, int seed)
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.destroyed && go.transform.parentT == null)
					DestroyNow(go);
			}
			sceneObjects.Clear();
			coroutines.Clear();
			invocations.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			prefabBuilders.Clear();
			prefabs.Clear();
			builds.Clear();
			Log.Clear();
			Errors.Clear();
			frame = 0;
			time = 0f;
			loadedLevel = -1;
			pendingLevel = -1;
			pendingOperation = null;
			mouseHeld = mouseDown = mouseUp = pendingHeld = false;
			screenWidth = width;
			screenHeight = height;
			mousePosition = new Vector3(width / 2f, height / 2f, 0f);
			Random.seed = seed;
		}

		/// <summary>Registers a scene in build order; its builder creates the scene's objects.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes.Add(new Scene { name = name, build = build });
		}

		/// <summary>Registers a prefab for Resources.Load; it is built once, on first load, and kept out of the scene.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			prefabBuilders[path] = build;
		}

		/// <summary>Loads a scene at once (the boot scene).</summary>
		public static void LoadLevelNow(int index)
		{
			DoLoad(index);
		}

		/// <summary>The touch device: where the finger is and whether it is down, for the next frame.</summary>
		public static void SetPointer(Vector3 screenPosition, bool held)
		{
			mousePosition = screenPosition;
			pendingHeld = held;
		}

		/// <summary>Every scene object, in creation order.</summary>
		public static List<GameObject> SceneObjects()
		{
			return sceneObjects.FindAll(go => !go.destroyed);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			frame++;
			// Game time advances by a fixed DeltaTime per frame, so frame 30 at 1/30 gives a time
			// of 1.0. In Unity the step follows real frame time.
			time = (float)(frame * (double)DeltaTime);
			mouseDown = pendingHeld && !mouseHeld;
			mouseUp = !pendingHeld && mouseHeld;
			mouseHeld = pendingHeld;

			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour mb in all)
			{
				if (mb.live && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Send(mb, "Start", null);
				}
			}
			// Only Start, Update and LateUpdate run each frame. Unity also sends FixedUpdate,
			// OnGUI and the rendering messages, which this loop never calls.
			foreach (MonoBehaviour mb in all)
			{
				if (mb.live && mb.started && !mb.destroyed)
					Send(mb, "Update", null);
			}
			RunCoroutines();
			RunInvokes();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.live && mb.started && !mb.destroyed)
					Send(mb, "LateUpdate", null);
			}

			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				DoLoad(level);
				if (pendingOperation != null)
					pendingOperation.isDone = true;
				pendingOperation = null;
			}
			sceneObjects.RemoveAll(go => go.destroyed);
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>Runs frames for that many seconds of game time.</summary>
		public static void Wait(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / DeltaTime - 1e-4);
			for (int i = 0; i < frames; i++)
				Step();
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.destroyed)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null)
						all.Add(mb);
				}
			}
			return all;
		}

		// ---- objects, activation and destruction ----

		internal static void Created(GameObject go, bool inert)
		{
			if (builds.Count > 0)
				builds.Peek().Add(go);
			if (!inert && builds.Count == 0)
			{
				go.inScene = true;
				sceneObjects.Add(go);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null && c.go.inScene && c.go.activeInHierarchy)
				Wake(mb);
		}

		/// <summary>Puts an object built out of the scene into it, with its children, without waking it.</summary>
		internal static void Adopt(GameObject go)
		{
			if (go.inScene || go.destroyed)
				return;
			go.inScene = true;
			sceneObjects.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				Adopt(child.go);
		}

		/// <summary>Wakes an object that became active in the scene: Awake once, then OnEnable, down the hierarchy.</summary>
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.destroyed && go.activeInHierarchy)
					Wake(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.go.activeInHierarchy)
					Activate(child.go);
			}
		}

		private static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake", null);
			}
			if (mb.isEnabled && !mb.live && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.live = true;
				Send(mb, "OnEnable", null);
			}
		}

		/// <summary>Sends OnDisable down a hierarchy that stopped being active and stops its coroutines.</summary>
		private static void Deactivate(GameObject go, bool root)
		{
			if (!root && !go.selfActive)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null)
					continue;
				StopCoroutines(mb, null);
				if (mb.live)
				{
					mb.live = false;
					Send(mb, "OnDisable", null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				Deactivate(child.go, false);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.selfActive == value || go.destroyed)
				return;
			bool was = go.activeInHierarchy;
			go.selfActive = value;
			if (!go.inScene)
				return;
			if (was && !go.activeInHierarchy)
				Deactivate(go, true);
			else if (!was && go.activeInHierarchy)
				Activate(go);
		}

		internal static void Reparented(GameObject go, bool wasActive)
		{
			Transform parent = go.transform.parentT;
			if (parent != null && parent.go.inScene && !go.inScene)
				Adopt(go);
			if (!go.inScene)
				return;
			if (wasActive && !go.activeInHierarchy)
				Deactivate(go, true);
			else if (!wasActive && go.activeInHierarchy)
				Activate(go);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.awoken || mb.destroyed || !mb.go.inScene || !mb.go.activeInHierarchy)
				return;
			if (mb.isEnabled && !mb.live)
			{
				mb.live = true;
				Send(mb, "OnEnable", null);
			}
			else if (!mb.isEnabled && mb.live)
			{
				mb.live = false;
				Send(mb, "OnDisable", null);
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if ((object)obj != null && !obj.destroyed && !destroyQueue.Contains(obj))
				destroyQueue.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				if (go.inScene && go.activeInHierarchy)
					Deactivate(go, true);
				SendDestroy(go);
				if (go.transform.parentT != null)
					go.transform.parentT.children.Remove(go.transform);
				MarkDestroyed(go);
				return;
			}
			Component c = (Component)obj;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				StopCoroutines(mb, null);
				if (mb.live)
				{
					mb.live = false;
					Send(mb, "OnDisable", null);
				}
				if (mb.awoken)
					Send(mb, "OnDestroy", null);
			}
			c.go.components.Remove(c);
			c.destroyed = true;
		}

		private static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.awoken && !mb.destroyed)
					Send(mb, "OnDestroy", null);
			}
			foreach (Transform child in go.transform.children.ToArray())
				SendDestroy(child.go);
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null)
				{
					mb.live = false;
					StopCoroutines(mb, null);
				}
			}
			foreach (Transform child in go.transform.children)
				MarkDestroyed(child.go);
		}

		/// <summary>GameObject.Find; the host also passes which objects it can reach (its touches reach only what is on screen).</summary>
		public static GameObject Find(string path, Predicate<GameObject> reachable = null)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in sceneObjects)
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1] || (reachable != null && !reachable(go)))
					continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parentT;
					match = t != null && t.go.name == parts[i];
				}
				if (match && (!path.StartsWith("/") || t.parentT == null))
					return go;
			}
			return null;
		}

		// ---- scenes and prefabs ----

		internal static int SceneIndex(string name)
		{
			return scenes.FindIndex(s => s.name == name);
		}

		internal static void LoadLevel(int index, AsyncOperation operation)
		{
			if (index < 0 || index >= scenes.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it is not in the build settings");
				return;
			}
			pendingLevel = index;
			pendingOperation = operation;
		}

		private static void DoLoad(int index)
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.destroyed && go.transform.parentT == null && !go.keepOnLoad)
					DestroyNow(go);
			}
			loadedLevel = index;
			List<GameObject> built = Build(scenes[index].build);
			List<GameObject> roots = built.FindAll(go => go.transform.parentT == null && !go.destroyed);
			foreach (GameObject root in roots)
				Adopt(root);
			foreach (GameObject root in roots)
			{
				if (root.activeInHierarchy)
					Activate(root);
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.live)
					Send(mb, "OnLevelWasLoaded", index);
			}
		}

		/// <summary>Runs a builder with every object it creates kept out of the scene and asleep.</summary>
		private static List<GameObject> Build(Action build)
		{
			List<GameObject> created = new List<GameObject>();
			builds.Push(created);
			try
			{
				build();
			}
			finally
			{
				builds.Pop();
			}
			return created;
		}

		internal static GameObject LoadPrefab(string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab))
				return prefab;
			Func<GameObject> builder;
			if (!prefabBuilders.TryGetValue(path, out builder))
				return null;
			Build(() => { prefab = builder(); });
			prefabs[path] = prefab;
			return prefab;
		}

		internal static bool Building { get { return builds.Count > 0; } }

		// ---- messages, coroutines and invokes ----

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameters)
					{
						found = m;
						break;
					}
				}
				if (found != null)
					break;
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message by name; with a value, the one-parameter form is preferred.</summary>
		internal static void Send(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = value != null ? FindMethod(mb.GetType(), name, 1) : null;
			object[] args = null;
			if (m != null)
				args = new object[] { value };
			else
				m = FindMethod(mb.GetType(), name, 0);
			if (m == null)
				return;
			try
			{
				m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		private static void Report(Exception e)
		{
			string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(text);
			Debug.LogError(text);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.go.inScene || !owner.go.activeInHierarchy || owner.destroyed)
			{
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines)
			{
				if ((object)co.owner == (object)owner && (methodName == null || co.methodName == methodName))
					co.done = true;
			}
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || frame <= co.yieldFrame)
					continue;
				if (co.waitingOn is Coroutine)
					continue;
				AsyncOperation op = co.waitingOn as AsyncOperation;
				if (op != null && !op.isDone)
					continue;
				if (co.waitingOn is WaitForSeconds && time < co.until - 1e-4f)
					continue;
				// Any other yielded value, such as WaitForEndOfFrame or WaitForFixedUpdate,
				// resumes on the next frame like null. Unity resumes WaitForEndOfFrame at the end
				// of the same frame and WaitForFixedUpdate after physics.
				Resume(co);
			}
		}

		private static void Resume(Coroutine co)
		{
			while (true)
			{
				bool more;
				try
				{
					more = co.routine.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					more = false;
				}
				if (co.done)
					return;
				if (!more)
				{
					co.done = true;
					foreach (Coroutine waiter in co.waiters.ToArray())
					{
						if (!waiter.done)
						{
							waiter.waitingOn = null;
							Resume(waiter);
						}
					}
					co.waiters.Clear();
					return;
				}
				object current = co.routine.Current;
				co.yieldFrame = frame;
				co.waitingOn = current;
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null)
					co.until = time + wait.seconds;
				Coroutine other = current as Coroutine;
				if (other != null)
				{
					if (other.done)
						continue;
					other.waiters.Add(co);
				}
				return;
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			invocations.Add(new Invocation { target = target, method = method, at = time + delay, frame = frame });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invocations.RemoveAll(inv => inv.target == target && inv.method == method);
		}

		private static void RunInvokes()
		{
			foreach (Invocation inv in invocations.ToArray())
			{
				if (frame <= inv.frame || time < inv.at - 1e-4f)
					continue;
				invocations.Remove(inv);
				if (inv.target.destroyed)
					continue;
				MethodInfo m = FindMethod(inv.target.GetType(), inv.method, 0);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
					continue;
				}
				try
				{
					m.Invoke(inv.target, null);
				}
				catch (TargetInvocationException e)
				{
					Report(e.InnerException);
				}
			}
		}
	}
}
