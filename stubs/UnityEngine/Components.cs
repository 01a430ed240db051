// Stand-in for Unity's built-in components and assets the game uses: Camera, Renderer, MeshFilter, Mesh,
// Material, ParticleSystem, Animation, AnimationCurve, BoxCollider; and WWW (real HTTP).
// Nothing is drawn or played: each keeps the state the game sets and reads.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 1;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects) {
					Camera c = go.GetComponent<Camera>();
					if (go.tag == "MainCamera" && c != null && c.enabled && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		// z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float halfHeight = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * halfWidth, (p.y / Screen.height * 2 - 1) * halfHeight, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Gives the shared material itself, whereas Unity's renderer.material makes a copy for
		/// this renderer on first use and returns that.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Gives the shared mesh itself, whereas Unity's mesh property copies the shared mesh for
		/// this filter on first use.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public struct Bounds
	{
		public Vector3 center, size;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = vertices[0], max = vertices[0];
			foreach (Vector3 v in vertices) {
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds { center = (min + max) / 2, size = max - min };
		}

		/// <summary>
		/// Unity computes normals here; this mesh keeps none, so nothing is done.
		/// </summary>
		public void RecalculateNormals() { }
		public void Optimize() { }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	public class AnimationClip : Object
	{
		public readonly float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float length, time, speed = 1;
		public bool enabled;
		public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
	}

	// Clips that the host adds with a length; playing states advance each frame and end.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip newClip, string newName)
		{
			states.Add(new AnimationState { name = newName, length = newClip.length });
			if (clip == null) clip = newClip;
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }

		public bool Play(string name, PlayMode mode)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState s in states)
				if (s != state && s.enabled) { s.enabled = false; s.time = 0; }
			state.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0; }
		}

		/// <summary>
		/// Applies nothing to the object, unlike Unity, which poses it at the states' current
		/// times.
		/// </summary>
		public void Sample() { }

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states) {
				if (!s.enabled) continue;
				s.time += deltaTime * s.speed;
				// Each state stops and rewinds at its end, as with Unity's default wrap mode; no
				// state loops here.
				if (s.time > s.length || s.time < 0) { s.enabled = false; s.time = 0; }
			}
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Linear between its keys, held past the ends, 0 when empty.
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve() : this(new Keyframe[0]) { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>
		/// Unity instead interpolates with each key's tangents, so its values between keys can
		/// differ from this straight line.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
			return keys[keys.Length - 1].value;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;

		Vector3 worldCenter, extents;

		// The world boxes, taken as axis-aligned around their turned corners, overlap.
		internal bool Overlaps(BoxCollider other)
		{
			Vector3 ca = worldCenter, ea = extents, cb = other.worldCenter, eb = other.extents;
			return Math.Abs(ca.x - cb.x) < ea.x + eb.x && Math.Abs(ca.y - cb.y) < ea.y + eb.y && Math.Abs(ca.z - cb.z) < ea.z + eb.z;
		}

		internal void UpdateWorldBox()
		{
			worldCenter = transform.TransformPoint(center);
			Vector3 h = Vector3.Scale(size / 2, transform.lossyScale);
			Quaternion r = transform.rotation;
			Vector3 x = r * new Vector3(h.x, 0, 0), y = r * new Vector3(0, h.y, 0), z = r * new Vector3(0, 0, h.z);
			// A unit box turned 45° about y spans about 1.41 in x here, so turned boxes can touch
			// where Unity's exact test finds a gap.
			extents = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
		}
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// A real HTTP request: GET, or POST with a form; done when the answer (or the failure) is in.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		string body = "", failure;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) { Fetch(url, form); }

		async void Fetch(string url, WWWForm form)
		{
			try {
				using (HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields))) {
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { failure = e.Message; }
			done = true;
		}

		public bool isDone { get { return done; } }
		public string text { get { return body; } }
		public string error { get { return failure; } }
	}
}
