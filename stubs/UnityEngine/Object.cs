// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
// Written from the game's calls; the scene-wide work (activation, messages, cloning) is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// This is plain reference identity, so a destroyed object does not Equal null here, unlike
		/// Unity, whose Equals follows the same null rule as ==.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Gives only the name, unlike Unity, which adds the type in brackets, as in "Cube
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, Tuple.Create(position, rotation)); }
		/// <summary>
		/// T must be a Component here, unlike Unity, which searches any Object type; the first
		/// active match in Engine.objects order is returned.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Component
		{
			foreach (GameObject go in Engine.objects) {
				T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
				if (found != null) return found;
			}
			return null;
		}

		public static void Destroy(Object o) { if (o != null) Engine.destroyQueue.Add(o); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			Component c = o as Component;
			GameObject go = c != null ? c.gameObject : o as GameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelf = true, isAsset, keepOnLoad;
		readonly Transform ownTransform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			Engine.objects.Add(this);
		}

		// An active object by name, or by the end of its path ("Parent/Child").
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.objects) {
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i]) { t = t.parent; i--; }
				if (i < 0 && go.activeInHierarchy) return go;
			}
			return null;
		}

		internal void Attach(Component c) { c.owner = this; components.Add(c); }

		public Transform transform { get { return ownTransform; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!activeSelf || destroyed) return false;
				Transform p = ownTransform.parent;
				return p == null ? !isAsset : p.gameObject.activeInHierarchy;
			}
		}

		public bool active { get { return activeInHierarchy; } set { activeSelf = value; Engine.Refresh(this); } }

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in ownTransform.Descendants()) t.gameObject.activeSelf = state;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Engine.SerializedDefaults(c, type, 0);
			Attach(c);
			if (c is MonoBehaviour) Engine.UpdateState((MonoBehaviour)c);
			return c;
		}

		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> found = new List<T>();
			foreach (Transform t in ownTransform.Descendants())
				if (includeInactive || t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components)
						if (c is T) found.Add((T)c);
			return found.ToArray();
		}

		// How NGUI's UICamera reaches a widget: OnClick, OnPress(bool), OnDrag(Vector2), OnSubmit.
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Engine.Send((MonoBehaviour)c, methodName, value);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return owner.GetComponentsInChildren<T>(includeInactive); }
		public Renderer renderer { get { return owner.renderer; } }
		public Camera camera { get { return owner.camera; } }
		public Animation animation { get { return owner.animation; } }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set { enabledFlag = value; if (this is MonoBehaviour && owner != null) Engine.UpdateState((MonoBehaviour)this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos, localScaleValue = Vector3.one;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScaleValue = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
				Engine.Refresh(gameObject);
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale { get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); } }

		/// <summary>
		/// This works from lossyScale and world rotation, so for a rotated child under a
		/// non-uniformly scaled parent it can give other points than Unity, which uses the full
		/// local-to-world matrix.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Divide(l.x, s.x), Divide(l.y, s.y), Divide(l.z, s.z));
		}

		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		internal void Link(Transform p)
		{
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}

		public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }
		public void Rotate(Vector3 eulerAngles) { localRot = localRot * Quaternion.Euler(eulerAngles); }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }

		/// <summary>
		/// Enumerates a copy of the child list, so children moved during a foreach are still all
		/// visited, unlike Unity, whose enumerator walks the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// This transform and all below it, depth first.
		internal List<Transform> Descendants()
		{
			List<Transform> all = new List<Transform>();
			AddTo(all);
			return all;
		}

		void AddTo(List<Transform> all)
		{
			all.Add(this);
			foreach (Transform child in children) child.AddTo(all);
		}
	}
}
