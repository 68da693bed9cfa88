// Stand-in for the Unity engine's core: objects, components, behaviours, scenes, the frame loop, time, prefs and resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		[NonSerialized] internal bool destroyed, dying;

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals(object o) { return o is Object other ? this == other : o is null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		/// <summary>
		/// Marks the object's root, so passing a child keeps its whole tree. Unity applies this
		/// only to root objects and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			go.transform.root.gameObject.persistent = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			return Engine.Components(true).FirstOrDefault(c => type.IsInstanceOfType(c));
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Copy(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Copy(original, t => { t.position = position; t.rotation = rotation; });
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		public string tag = "Untagged";
		[NonSerialized] internal bool active = true, asset, persistent;
		[NonSerialized] internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && !IsAsset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool IsAsset { get { return transform.root.gameObject.asset; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.Activation(this, !was);
		}

		public Component AddComponent(Type type)
		{
			Component c;
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				var rt = new RectTransform { gameObject = this };
				transform.MoveTo(rt);
				components[0] = rt;
				return rt;
			}
			c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T mine = GetComponent<T>();
			if (mine != null) return mine;
			foreach (Transform child in transform.children.ToList())
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			// Takes every object in the tree, inactive ones included, unlike Unity, whose default
			// skips inactive objects.
			return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		/// <summary>
		/// Compares the whole string with object names, so a slash-separated path matches nothing,
		/// unlike Unity, which walks such a path.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag)
		{
			return Engine.Scene().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Message(new[] { this }, method, value, options);
		}
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Message(transform.Tree().Select(t => t.gameObject).Where(g => g.activeInHierarchy), method, value, options);
		}
		public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(method, value, options); }
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(method, value, options); }
		internal virtual void Tick() { }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		[NonSerialized] internal bool awoken, started;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		internal bool Live { get { return !destroyed && _enabled && gameObject.activeInHierarchy; } }
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal Func<bool> waiting;
		internal bool done;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }
		/// <summary>
		/// Runs to the first yield even when the object is inactive, unlike Unity, which refuses
		/// with an error. Here such a coroutine is dropped at the next Step.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(co);
			Engine.Resume(co);
			return co;
		}
		public void InvokeRepeating(string method, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, at = Time.time + time, repeat = repeatRate }); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>
		/// Only an .xml file in a Resources folder beside the program loads, always as a TextAsset,
		/// and anything else gives null. Unity loads any asset type from its Resources folders.
		/// </summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public static class Time
	{
		/// <summary>
		/// Each frame advances by this fixed 1/30 s times timeScale, whereas Unity's deltaTime
		/// follows real frame time.
		/// </summary>
		public const float step = 1f / 30f;
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	/// <summary>
	/// Only three keys exist here, unlike Unity's full KeyCode list; keys arrive only through
	/// Engine.PressKey.
	/// </summary>
	public enum KeyCode { Escape, Alpha1, Alpha2 }

	public static class Input
	{
		internal static HashSet<KeyCode> up = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
	}

	public class AsyncOperation
	{
		internal string level;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		/// <summary>
		/// These are fixed values here, unlike Unity, which takes them from the player settings.
		/// </summary>
		public static string productName = "Game", version = "1.0", bundleIdentifier = "game";
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		/// <summary>
		/// An unknown name sets -1, so nothing loads and nothing is logged. Unity logs an error for
		/// a scene that is not in the build.
		/// </summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = Engine.scenes.FindIndex(s => s.Key == name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { level = name };
			Engine.loads.Add(op);
			return op;
		}
		/// <summary>
		/// Only prints the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
		/// <summary>
		/// Only sets a flag for the host loop, unlike Unity, which closes the player.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> store;
		static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }
		static Dictionary<string, object> Store
		{
			get
			{
				if (store != null) return store;
				store = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						string[] p = line.Split('\t');
						store[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : (object)p[2].Replace("\\n", "\n");
					}
				return store;
			}
		}
		/// <summary>
		/// Writes the whole file on every change, unlike Unity, which keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, object value)
		{
			Store[key] = value;
			Save();
		}
		public static void Save()
		{
			System.IO.File.WriteAllLines(File, Store.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t" +
				(kv.Value is float f ? f.ToString(System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString().Replace("\n", "\\n"))));
		}
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static string GetString(string key) { return Store.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static int GetInt(string key) { return Store.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return Store.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteKey(string key) { Store.Remove(key); Save(); }
		public static void DeleteAll() { store = new Dictionary<string, object>(); Save(); }
	}

	/// <summary>
	/// What the engine does between the scripts: scene loads, the frame loop, copies and messages.
	/// </summary>
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static List<Behaviour> waking;
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static int pendingLevel = -1;
		public static bool quitRequested;
		public static int frameCount { get; private set; }

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>A GameObject kept as an asset outside the scene: never found, updated or woken.</summary>
		public static GameObject Asset(string name)
		{
			var go = new GameObject(name);
			go.asset = true;
			return go;
		}

		public static IEnumerable<GameObject> Scene() { return objects.Where(g => !g.destroyed && !g.IsAsset).ToList(); }
		public static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static IEnumerable<Component> Components(bool activeOnly)
		{
			return Scene().Where(g => !activeOnly || g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed);
		}

		public static void PressKey(KeyCode key) { Input.next.Add(key); }

		static List<Action> later = new List<Action>();
		/// <summary>Runs an action in the next frame, as a service's answer arrives.</summary>
		public static void Later(Action action) { later.Add(action); }

		static void Load(int index)
		{
			foreach (GameObject go in Scene().Where(g => g.transform.parent == null && !g.persistent)) Kill(go);
			Time.timeSinceLevelLoad = 0;
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			waking = new List<Behaviour>();
			scenes[index].Value();
			List<Behaviour> woken = waking;
			waking = null;
			foreach (Behaviour b in woken) Wake(b);
		}

		internal static void Added(Component c)
		{
			if (c is Behaviour b && !c.gameObject.IsAsset)
			{
				if (waking != null) waking.Add(b); else Wake(b);
			}
		}

		static void Wake(Behaviour b)
		{
			if (b.destroyed || b.awoken || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void Activation(GameObject go, bool on)
		{
			foreach (Transform t in go.transform.Tree())
			{
				if (t != go.transform && !t.gameObject.active) continue;
				foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
				{
					if (!b.awoken) { if (on && waking == null) Wake(b); }
					else if (b.enabled) Call(b, on ? "OnEnable" : "OnDisable");
				}
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a method by name on a component; a coroutine method is started as one.</summary>
		internal static bool Call(Component c, string name, object value = null)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			object result = Run(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }));
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}

		/// <summary>A script's exception is logged and the frame goes on, as in the engine.</summary>
		public static object Run(Func<object> call)
		{
			try { return call(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
				return null;
			}
		}

		internal static void Message(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options)
		{
			bool answered = false;
			foreach (GameObject go in targets.ToList())
				foreach (Component c in go.components.OfType<MonoBehaviour>().ToList())
					answered |= Call(c, method, value);
			if (!answered && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static void Resume(Coroutine co)
		{
			if (co.done) return;
			co.waiting = null;
			if (!(bool)(Run(() => co.routine.MoveNext()) ?? false)) { co.done = true; coroutines.Remove(co); return; }
			object y = co.routine.Current;
			if (y is WaitForSeconds w) { float end = Time.time + w.seconds; co.waiting = () => Time.time >= end; }
			else if (y is Coroutine inner) co.waiting = () => inner.done;
			else { int frame = frameCount; co.waiting = () => frameCount > frame; }
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj is null) return;
			if (t <= 0) obj.dying = true;
			doomed.Add(new KeyValuePair<Object, float>(obj, t > 0 ? Time.time + t : -1f));
		}

		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (Transform t in go.transform.Tree().ToList())
				{
					bool live = t.gameObject.activeInHierarchy;
					foreach (Component c in t.gameObject.components.ToList())
					{
						if (c is Behaviour b && b.awoken)
						{
							if (live && b.enabled) Call(b, "OnDisable");
							Call(b, "OnDestroy");
						}
						c.destroyed = true;
					}
					t.gameObject.destroyed = true;
				}
				objects.RemoveAll(g => g.destroyed);
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		/// <summary>Copies an object's whole tree, pointing references inside the tree at the copies.</summary>
		internal static Object Copy(Object original, Action<Transform> place)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var before = waking;
			waking = new List<Behaviour>();
			GameObject copy = CopyTree(root, null, map);
			foreach (var pair in map.Where(p => p.Key is Component).ToList())
				CopyFields(pair.Key, pair.Value, map);
			copy.transform.localPosition = root.transform.position;
			copy.transform.localRotation = root.transform.rotation;
			place?.Invoke(copy.transform);
			List<Behaviour> woken = waking;
			waking = before;
			foreach (Behaviour b in woken) if (waking != null) waking.Add(b); else Wake(b);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag, active = source.active };
			map[source] = go;
			if (parent != null) go.transform.SetParent(parent, false);
			if (source.transform is RectTransform) go.AddComponent<RectTransform>();
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components.Skip(1))
			{
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
			foreach (Component nc in go.components.Skip(1)) Added(nc);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || !(f.IsPublic || t.Assembly == engine)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		/// <summary>Runs one frame of 1/30 s of scaled time.</summary>
		public static void Step()
		{
			frameCount++;
			Input.up = Input.next;
			Input.next = new HashSet<KeyCode>();
			if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; Load(level); }
			Time.deltaTime = Time.step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;

			List<Action> answers = later;
			later = new List<Action>();
			foreach (Action a in answers) a();

			List<Behaviour> live = Components(true).OfType<Behaviour>().Where(b => b.awoken).ToList();
			foreach (Behaviour b in live.Where(b => !b.started))
				if (b.Live && !b.gameObject.transform.root.gameObject.dying) { b.started = true; Call(b, "Start"); }
			foreach (Component c in Components(true).ToList()) if (!c.destroyed) c.Tick();
			Physics.Contacts();
			foreach (Behaviour b in live) if (b.Live && b.started) Call(b, "Update");
			foreach (Invocation inv in invokes.ToList())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time < inv.at || !inv.owner.gameObject.activeInHierarchy) continue;
				inv.at += inv.repeat;
				Call(inv.owner, inv.method);
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); }
				else if (co.waiting == null || co.waiting()) Resume(co);
			}
			foreach (Behaviour b in live) if (b.Live && b.started) Call(b, "LateUpdate");
			foreach (var d in doomed.ToList())
				if (d.Value <= Time.time) { doomed.Remove(d); Kill(d.Key); }
			foreach (AsyncOperation op in loads.ToList())
			{
				op.progress = Mathf.Min(op.progress + 0.25f, 1f);
				if (op.progress < 1f) continue;
				op.isDone = true;
				loads.Remove(op);
				Application.LoadLevel(op.level);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Has no members here, unlike Unity's SceneManager, which loads and queries scenes.
	/// </summary>
	public static class SceneManager { }
}
