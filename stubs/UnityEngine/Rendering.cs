// Stand-in for Unity's rendering components (no device): renderers, materials, shaders, textures, particles, camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new Shader here, even a name that no shader has, while Unity returns
		/// null when no shader of that name is found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { objName = name }; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// The bytes are stored as they are, width and height are left unchanged, and any non-empty
		/// array gives true. Unity decodes the PNG or JPG data, resizes the texture to the image
		/// and returns false when the data cannot be loaded.
		/// </summary>
		public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null && bytes.Length > 0; }
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; objName = source.objName; props = new Dictionary<string, object>(source.props); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		/// <summary>
		/// _Color and _MainTex count as present on every material here, whatever the shader, while
		/// in Unity the answer depends on the properties the shader declares.
		/// </summary>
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
		internal override void CloneFrom(Component src) { var r = (Renderer)src; shared = r.shared.ToArray(); enabled = r.enabled;  }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] points = new Vector3[0];
		public void SetVertexCount(int count) { System.Array.Resize(ref points, count); }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		internal override void CloneFrom(Component src) { base.CloneFrom(src); points = ((LineRenderer)src).points.ToArray(); }
	}

	public class ParticleSystem : Component
	{
		float t;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }

		internal override bool Ticks { get { return true; } }
		internal override void Wake() { if (playOnAwake) { isPlaying = true; t = 0f; } base.Wake(); }
		internal override void Sleep(bool deactivate) { if (deactivate) isPlaying = false; }
		internal override void Tick(float dt)
		{
			if (!isPlaying) return;
			t += dt;
			if (t >= duration && !loop) isPlaying = false;
		}
		internal override void CloneFrom(Component src)
		{
			var p = (ParticleSystem)src;
			startSize = p.startSize; startSpeed = p.startSpeed; duration = p.duration; loop = p.loop; playOnAwake = p.playOnAwake;
		}
		IEnumerable<ParticleSystem> All(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play(bool withChildren = true) { foreach (var p in All(withChildren)) { p.isPlaying = true; p.t = 0f; } }
		public void Stop(bool withChildren = true) { foreach (var p in All(withChildren)) p.isPlaying = false; }
		public void Clear(bool withChildren = true) { }
	}

	public class Camera : Behaviour
	{
		float? fixedAspect;
		public float orthographicSize = 5f;
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
		public float aspect { get { return fixedAspect ?? (float)Screen.width / Screen.height; } set { fixedAspect = value; } }
		// Orthographic projection of the camera's view onto the screen.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var l = transform.InverseTransformPoint(p);
			return new Vector3((0.5f + l.x / (2 * orthographicSize * aspect)) * Screen.width, (0.5f + l.y / (2 * orthographicSize)) * Screen.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.TransformPoint(new Vector3((p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z));
		}
	}
}
