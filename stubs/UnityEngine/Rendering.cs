// Stands in for Unity's rendering, animation, particle and physics components: they keep their state and draw nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled); } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }
		public float orthographicSize { get; set; } = 1f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float far { get { return farClipPlane; } set { farClipPlane = value; } }
		/// <summary>
		/// The setter ignores the value, so aspect always stays the screen's ratio, whereas setting
		/// it in Unity overrides that ratio.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } set { } }
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public RenderTexture targetTexture { get; set; }
		public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		// A plain pixel-to-world mapping: the screen's centre is the camera's position, one pixel one unit.
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 d = p - transform.position; return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, d.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z); }
		public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		/// <summary>
		/// Every ray points along world forward from the mapped point, whatever the camera's
		/// rotation, whereas Unity casts the ray through the camera's view.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
		public void Render() { }
	}
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader, whereas Unity returns null when no shader of that name
		/// exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public int renderQueue { get; set; }
		public void SetColor(string name, Color c) { m_props[name] = c; if (name == "_Color") color = c; }
		public Color GetColor(string name) { return name == "_Color" ? color : m_props.TryGetValue(name, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string name, float f) { m_props[name] = f; }
		public float GetFloat(string name) { return m_props.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetTexture(string name, Texture t) { m_props[name] = t; if (name == "_MainTex") mainTexture = t; }
		public Texture GetTexture(string name) { return name == "_MainTex" ? mainTexture : m_props.TryGetValue(name, out object v) ? (Texture)v : null; }
		public void SetTextureOffset(string name, Vector2 o) { if (name == "_MainTex") mainTextureOffset = o; else m_props[name + "_ST"] = o; }
		/// <summary>
		/// The name is ignored, so every texture reads back the main texture's offset.
		/// </summary>
		public Vector2 GetTextureOffset(string name) { return mainTextureOffset; }
		public void SetTextureScale(string name, Vector2 s) { if (name == "_MainTex") mainTextureScale = s; }
		/// <summary>
		/// This is always true, whereas Unity answers from the shader's properties.
		/// </summary>
		public bool HasProperty(string name) { return true; }
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// material and sharedMaterial give the same instance, whereas reading material in Unity
		/// makes a copy for this renderer.
		/// </summary>
		public Material material { get { return m_material ?? (m_material = new Material((Shader)null)); } set { m_material = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) material = value[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public int sortingOrder { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }
		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float normalizedTime { get { return length > 0 ? time / length : 1f; } set { time = value * length; } }
		public float speed { get; set; } = 1f;
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
	}

	/// <summary>Plays clips by name: a clip is "playing" for its length in real time, then stops (unless it loops).</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		/// <summary>
		/// An unknown name adds an empty state here, whereas Unity gives null, so Play returns true
		/// for any name.
		/// </summary>
		public AnimationState this[string name] { get { return m_states.FirstOrDefault(s => s.name == name) ?? Add(name, null); } }
		AnimationState Add(string name, AnimationClip c) { AnimationState s = new AnimationState(name, c ?? new AnimationClip { name = name }) { wrapMode = wrapMode }; m_states.Add(s); return s; }
		public void AddClip(AnimationClip c, string name) { m_states.RemoveAll(s => s.name == name); Add(name, c); }
		public void RemoveClip(string name) { m_states.RemoveAll(s => s.name == name); }
		public AnimationClip GetClip(string name) { return m_states.FirstOrDefault(s => s.name == name)?.clip; }
		public int GetClipCount() { return m_states.Count; }
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		public bool Play() { return Play(clip != null ? clip.name : m_states.Select(s => s.name).FirstOrDefault() ?? ""); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			foreach (AnimationState s in m_states) s.enabled = false;
			AnimationState st = this[name];
			st.enabled = true; st.time = 0f;
			return true;
		}
		public bool Play(PlayMode mode) { return Play(); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		/// <summary>
		/// The clip starts at once rather than waiting for the current one to end as Unity's queue
		/// does, and CrossFade and Blend likewise switch without fading.
		/// </summary>
		public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
		public AnimationState PlayQueued(string name, QueueMode mode) { return PlayQueued(name); }
		public void Blend(string name) { Play(name); }
		public void Stop() { foreach (AnimationState s in m_states) s.enabled = false; }
		public void Stop(string name) { this[name].enabled = false; }
		public void Sample() { }
		public bool isPlaying { get { return m_states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = m_states.FirstOrDefault(x => x.name == name); return s != null && s.enabled; }

		void Update()
		{
			foreach (AnimationState s in m_states.Where(s => s.enabled))
			{
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (s.time >= s.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever) s.enabled = false;
			}
		}
	}

	public class ParticleSystem : Component
	{
		bool m_playing;
		public bool isPlaying { get { return m_playing; } }
		public bool isStopped { get { return !m_playing; } }
		public bool loop { get; set; }
		public float duration { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public bool enableEmission { get; set; } = true;
		public void Play() { m_playing = true; }
		public void Play(bool withChildren) { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void Pause() { m_playing = false; }
		public void Clear() { }
		public bool IsAlive() { return m_playing; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	/// <summary>No geometry is simulated: rays hit nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { hit = default(RaycastHit); return false; }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		float m_endTime = -1f;
		/// <summary>A clip plays for its length in real time (a blank clip ends the next frame).</summary>
		public bool isPlaying { get { return m_endTime >= 0f && (loop || Time.time < m_endTime); } }
		public void Play() { m_endTime = clip != null ? Time.time + clip.length : -1f; }
		public void Stop() { m_endTime = -1f; }
		public void Pause() { m_endTime = -1f; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Activator runs only the constructor, whereas Unity's CreateInstance also calls Awake and
		/// OnEnable.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
