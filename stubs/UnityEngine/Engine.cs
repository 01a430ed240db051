// Stand-in for the Unity engine's runtime: it runs the game's scripts as the engine would (activation,
// messages, frames, coroutines, physics overlaps, level loading) and renders nothing.
// The host (the example, the tests) lists the scenes, each a name and the code that creates its objects,
// loads one and calls Frame() for each step of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		static readonly List<Tuple<int, bool, AsyncOperation>> loads = new List<Tuple<int, bool, AsyncOperation>>();
		static readonly List<Tuple<string, Action>> scenes = new List<Tuple<string, Action>>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
		static int suspended;
		public static int frameCount { get; private set; }

		internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }

		// The build settings: the scenes in build order.
		public static void SetScenes(params Tuple<string, Action>[] list)
		{
			scenes.Clear();
			scenes.AddRange(list);
		}

		// A prefab: an asset that is never part of the running scene, only copied by Instantiate.
		public static GameObject MakePrefab(GameObject go)
		{
			go.isAsset = true;
			return go;
		}

		// A fresh start of the player: no objects, no saved preferences, default host settings.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); loads.Clear(); contacts.Clear();
			Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0;
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Resources.prefabs.Clear();
			Application.isEditor = false;
			Application.isPlaying = true;
			Application.platform = RuntimePlatform.Android;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Screen.width = 800;
			Screen.height = 480;
		}

		public static void Frame(float deltaTime = 1f / 30f)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			// Real time here is game time: it grows by each frame's deltaTime, not by the wall
			// clock as in Unity.
			Time.realtimeSinceStartup += deltaTime;
			foreach (MonoBehaviour b in Live())
				if (!b.started && b.live) { b.started = true; Message(b, "Start", null); }
			// Physics runs exactly once a frame, before Update, instead of on Unity's fixed
			// timestep, which can step zero or several times in one frame.
			Physics();
			foreach (MonoBehaviour b in Live()) if (b.started && b.live) Message(b, "Update", null);
			foreach (Invoke i in invokes.ToArray()) {
				if (i.owner.destroyed) invokes.Remove(i);
				else if (Time.time >= i.next) { i.next += i.rate; Send(i.owner, i.method, null); }
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.owner.destroyed) co.done = true;
				if (!co.done && co.Ready) co.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (GameObject go in objects.ToArray())
				foreach (Animation a in go.components.OfType<Animation>().ToArray())
					if (a.enabled && go.activeInHierarchy) a.Advance(deltaTime);
			foreach (MonoBehaviour b in Live()) if (b.started && b.live) Message(b, "LateUpdate", null);
			GUI.labels.Clear();
			// OnGUI is sent once a frame, where Unity sends it for each GUI event, at least once
			// for layout and once for repaint.
			foreach (MonoBehaviour b in Live()) if (b.live) Message(b, "OnGUI", null);
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			var due = loads.ToArray();
			loads.Clear();
			foreach (var load in due) Load(load.Item1, load.Item2, load.Item3);
			Input.Clear();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		// The player being paused or resumed by the device.
		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Live()) Message(b, "OnApplicationPause", paused);
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).live) live.Add((MonoBehaviour)c);
			return live;
		}

		// ---- levels ----

		internal static int SceneIndex(string name)
		{
			int index = scenes.FindIndex(s => s.Item1 == name);
			if (index < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return index;
		}

		internal static AsyncOperation RequestLoad(int index, bool additive)
		{
			if (index < 0 || index >= scenes.Count) {
				if (index >= scenes.Count) Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return new AsyncOperation();
			}
			AsyncOperation op = new AsyncOperation();
			loads.Add(Tuple.Create(index, additive, op));
			return op;
		}

		static void Load(int index, bool additive, AsyncOperation op)
		{
			if (!additive) {
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				Application.loadedLevel = index;
				Application.loadedLevelName = scenes[index].Item1;
			}
			suspended++;
			try { scenes[index].Item2(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { suspended--; }
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Refresh(go);
			op.isDone = true;
			if (!additive) foreach (MonoBehaviour b in Live()) Message(b, "OnLevelWasLoaded", index);
		}

		// ---- activation and messages ----

		internal static void Refresh(GameObject go)
		{
			if (suspended > 0) return;
			foreach (Transform t in go.transform.Descendants())
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour) UpdateState((MonoBehaviour)c);
		}

		// Awake at the first activation, with OnApplicationPause(false) after it as the engine sends;
		// OnEnable/OnDisable on every change; deactivation ends coroutines.
		internal static void UpdateState(MonoBehaviour b)
		{
			if (suspended > 0 || b.destroyed) return;
			if (!b.gameObject.activeInHierarchy) StopCoroutines(b);
			else if (!b.awoken) { b.awoken = true; Message(b, "Awake", null); Message(b, "OnApplicationPause", false); }
			bool live = b.enabled && b.gameObject.activeInHierarchy && !b.destroyed;
			if (live != b.live) {
				b.live = live;
				Message(b, live ? "OnEnable" : "OnDisable", null);
			}
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine co in coroutines) if (co.owner == (object)b) co.done = true;
		}

		// An engine message: in edit mode only [ExecuteInEditMode] behaviours get them.
		static void Message(MonoBehaviour b, string name, object arg)
		{
			if (Application.isPlaying || b.GetType().IsDefined(typeof(ExecuteInEditMode), true)) Send(b, name, arg);
		}

		// Found by name on the type and its base types, private ones included.
		internal static void Send(MonoBehaviour b, string name, object arg)
		{
			Tuple<Type, string> key = Tuple.Create(b.GetType(), name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return;
			try {
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
		}

		// ---- destroying ----

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			Component component = o as Component;
			if (component != null) {
				if (component is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
				Release(component);
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject go = (GameObject)o;
			List<Transform> all = go.transform.Descendants();
			foreach (Transform t in all)
				foreach (Component c in t.gameObject.components.ToArray()) Release(c);
			foreach (Transform t in all) {
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		static void Release(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) {
				StopCoroutines(b);
				if (b.live) { b.live = false; Message(b, "OnDisable", null); }
				if (b.awoken) Message(b, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		// ---- physics: box overlaps ----

		static void Physics()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is BoxCollider && ((BoxCollider)c).enabled) boxes.Add((BoxCollider)c);
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			foreach (BoxCollider box in boxes) box.UpdateWorldBox();
			// Any two enabled boxes on different active objects report here, while Unity needs a
			// Rigidbody on one of them; only BoxColliders are tested, and no Exit message or
			// OnCollisionStay is ever sent.
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					Tuple<Collider, Collider> pair = Tuple.Create<Collider, Collider>(a, b);
					now.Add(pair);
					bool stay = contacts.Contains(pair);
					if (a.isTrigger || b.isTrigger) {
						Notify(a, stay ? "OnTriggerStay" : "OnTriggerEnter", b);
						Notify(b, stay ? "OnTriggerStay" : "OnTriggerEnter", a);
					} else if (!stay) {
						Notify(a, "OnCollisionEnter", new Collision { collider = b });
						Notify(b, "OnCollisionEnter", new Collision { collider = a });
					}
				}
			contacts = now;
		}

		static void Notify(Collider c, string name, object arg)
		{
			foreach (Component m in c.gameObject.components.ToArray())
				if (m is MonoBehaviour && !m.destroyed) Message((MonoBehaviour)m, name, arg);
		}

		// ---- serialization: defaults and Instantiate ----

		static bool IsBuiltIn(Type t) { return t.Assembly == typeof(Engine).Assembly; }

		static bool IsSerialized(FieldInfo f)
		{
			// Only public fields count, so a private field marked SerializeField is neither copied
			// by Instantiate nor given a default here, while Unity serializes it.
			return f.IsPublic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && IsSerializable(f.FieldType);
		}

		static bool IsSerializable(Type t)
		{
			// Every value type counts, so a public field of a struct without [Serializable] is
			// copied by Instantiate here, where Unity leaves it out.
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t == typeof(AnimationCurve)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsBuiltIn(t) ? !f.IsNotSerialized && !f.IsInitOnly : IsSerialized(f)) yield return f;
		}

		// What Unity's serializer gives a new component where a field is null.
		internal static void SerializedDefaults(object target, Type type, int depth)
		{
			if (IsBuiltIn(type) || depth > 7) return;
			foreach (FieldInfo f in Fields(type)) {
				if (f.GetValue(target) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
				Type t = f.FieldType;
				object value;
				if (t == typeof(string)) value = "";
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else {
					value = Activator.CreateInstance(t, true);
					SerializedDefaults(value, t, depth + 1);
				}
				f.SetValue(target, value);
			}
		}

		internal static Object Clone(Object original, Tuple<Vector3, Quaternion> placement)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			suspended++;
			try {
				copy = CopyHierarchy(source, null, map);
				foreach (KeyValuePair<object, object> pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			finally { suspended--; }
			copy.name = source.name + "(Clone)";
			copy.transform.position = placement != null ? placement.Item1 : source.transform.position;
			copy.transform.rotation = placement != null ? placement.Item2 : source.transform.rotation;
			Refresh(copy);
			return component != null ? (Object)map[component] : copy;
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.Link(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CopyHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, MapValue(f.GetValue(from), map));
		}

		// A reference into the copied hierarchy points into the copy; serialized values are copied.
		static object MapValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null) {
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(MapValue(item, map));
				return copy;
			}
			if (!value.GetType().IsDefined(typeof(SerializableAttribute), false)) return value;
			object instance = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, instance, map);
			return instance;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object wait;
		int frame;
		float since;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		// Any plain value waits a frame.
		internal bool Ready
		{
			get
			{
				if (wait is WaitForSeconds) return Time.time >= since + ((WaitForSeconds)wait).seconds - 1e-4f;
				if (wait is Coroutine) return ((Coroutine)wait).done;
				if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
				if (wait is WWW) return ((WWW)wait).isDone;
				return Engine.frameCount > frame;
			}
		}

		internal void Step()
		{
			try {
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e) { done = true; Debug.LogException(e); return; }
			wait = routine.Current;
			frame = Engine.frameCount;
			since = Time.time;
		}
	}
}
