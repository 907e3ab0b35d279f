// Stand-in for Unity's rendering, effect and audio components (no device): renderers, materials, textures, particles, camera, light, audio, colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { objName = name }; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null && bytes.Length > 0; }
		public byte[] EncodeToPNG() { return data ?? new byte[0]; }
		public void Apply() { }
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; objName = source.objName; props = new Dictionary<string, object>(source.props); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public int renderQueue { get; set; }
		public bool HasProperty(string name) { return props.ContainsKey(name) || name == "_Color" || name == "_MainTex"; }
		public void SetFloat(string name, float value) { props[name] = value; }
		public float GetFloat(string name) { object v; return props.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void SetColor(string name, Color value) { props[name] = value; }
		public Color GetColor(string name) { object v; return props.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public Texture GetTexture(string name) { object v; return props.TryGetValue(name, out v) ? v as Texture : null; }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;
		public bool enabled = true;
		public int sortingOrder;
		public Material sharedMaterial { get { return shared.FirstOrDefault(); } set { shared = new[] { value }; instanced = false; } }
		public Material[] sharedMaterials { get { return shared.ToArray(); } set { shared = value.ToArray(); instanced = false; } }
		public Material material
		{
			get { return materials.FirstOrDefault(); }
			set { shared = new[] { value }; instanced = true; }
		}
		public Material[] materials
		{
			get
			{
				if (!instanced) { shared = shared.Select(m => (object)m == null ? null : new Material(m) { objName = m.objName + " (Instance)" }).ToArray(); instanced = true; }
				return shared.ToArray();
			}
			set { shared = value.ToArray(); instanced = true; }
		}
		public bool isVisible { get { return enabled && go.activeInHierarchy; } }
		internal override void CloneFrom(Component src) { var r = (Renderer)src; shared = r.shared.ToArray(); enabled = r.enabled; sortingOrder = r.sortingOrder; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] points = new Vector3[0];
		public void SetVertexCount(int count) { System.Array.Resize(ref points, count); }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
		internal override void CloneFrom(Component src) { base.CloneFrom(src); points = ((LineRenderer)src).points.ToArray(); }
	}

	public class ParticleSystem : Component
	{
		float t;
		bool playing;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float time { get { return t; } }
		public bool isPlaying { get { return playing; } }
		public bool isStopped { get { return !playing; } }
		public int particleCount { get { return playing ? 1 : 0; } }

		internal override bool Ticks { get { return true; } }
		internal override void Wake() { if (!awoken && playOnAwake) playing = true; base.Wake(); }
		internal override void Sleep(bool deactivate) { if (deactivate) playing = false; }
		internal override void Tick(float dt)
		{
			if (!playing) return;
			t += dt;
			if (t >= duration + startLifetime && !loop) playing = false;
		}
		internal override void CloneFrom(Component src)
		{
			var p = (ParticleSystem)src;
			startSize = p.startSize; startSpeed = p.startSpeed; startLifetime = p.startLifetime; startColor = p.startColor;
			duration = p.duration; loop = p.loop; playOnAwake = p.playOnAwake;
		}
		IEnumerable<ParticleSystem> All(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play(bool withChildren = true) { foreach (var p in All(withChildren)) { p.playing = true; p.t = 0f; } }
		public void Stop(bool withChildren = true) { foreach (var p in All(withChildren)) p.playing = false; }
		public void Pause(bool withChildren = true) { foreach (var p in All(withChildren)) p.playing = false; }
		public void Clear(bool withChildren = true) { }
		public bool IsAlive(bool withChildren = true) { return All(withChildren).Any(p => p.playing); }
		public void Emit(int count) { }
	}

	public class Camera : Behaviour
	{
		float? fixedAspect;
		public float orthographicSize = 5f;
		public bool orthographic;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public Color backgroundColor;
		public int cullingMask = -1;
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
		public float aspect { get { return fixedAspect ?? (float)Screen.width / Screen.height; } set { fixedAspect = value; } }
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		float HalfHeight { get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = transform.InverseTransformPoint(p);
			float h = HalfHeight * (orthographic ? 1f : l.z);
			return new Vector3(0.5f + l.x / (2 * h * aspect), 0.5f + l.y / (2 * h), l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight * (orthographic ? 1f : v.z);
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		float t;
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public float time { get { return t; } set { t = value; } }
		internal override bool Ticks { get { return true; } }
		internal override void OnAwake() { if (playOnAwake && clip != null) Play(); }
		internal override void Tick(float dt)
		{
			if (!isPlaying) return;
			t += dt * pitch;
			if (clip == null || t < clip.length) return;
			if (loop) t -= clip.length; else Stop();
		}
		internal override void CloneFrom(Component src)
		{
			var a = (AudioSource)src;
			clip = a.clip; volume = a.volume; pitch = a.pitch; loop = a.loop; mute = a.mute; playOnAwake = a.playOnAwake;
		}
		public void Play() { isPlaying = true; t = 0f; }
		public void Stop() { isPlaying = false; t = 0f; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal override void CloneFrom(Component src) { var c = (Collider)src; enabled = c.enabled; isTrigger = c.isTrigger; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override void CloneFrom(Component src) { base.CloneFrom(src); var b = (BoxCollider)src; center = b.center; size = b.size; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
