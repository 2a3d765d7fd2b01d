// Stands in for Unity's GameObject: components, activation, lookup by name and tag, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		internal bool m_asset;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Player.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, and FindGameObjectsWithTag below gives an empty
		/// array for an unknown tag. Unity throws for tags not defined in its tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_asset) return false;
				for (Transform t = m_transform; t != null; t = t.parent) if (!t.gameObject.m_activeSelf) return false;
				return true;
			}
		}
		/// <summary>Unity 3's flag: reads activeInHierarchy, writes SetActive.</summary>
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			List<GameObject> tree = m_transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
			Dictionary<GameObject, bool> before = tree.ToDictionary(g => g, g => g.activeInHierarchy);
			m_activeSelf = value;
			foreach (GameObject g in tree) g.OnHierarchyActiveChanged(before[g]);
		}
		public void SetActiveRecursively(bool state)
		{
			List<GameObject> tree = m_transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
			Dictionary<GameObject, bool> before = tree.ToDictionary(g => g, g => g.activeInHierarchy);
			foreach (GameObject g in tree) g.m_activeSelf = state;
			foreach (GameObject g in tree) g.OnHierarchyActiveChanged(before[g]);
		}
		internal void OnHierarchyActiveChanged(bool wasActive)
		{
			bool now = activeInHierarchy;
			if (now == wasActive) return;
			foreach (Component c in m_components.ToArray())
			{
				if (c is Behaviour b)
				{
					if (now) { Player.Awaken(c); if (b.enabled) Player.Call(c, "OnEnable"); }
					else
					{
						if (b.enabled && b.m_awoken) Player.Call(c, "OnDisable");
						if (c is MonoBehaviour mb) mb.StopAllCoroutines();
					}
				}
			}
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent rc = (RequireComponent)attr;
				foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			}
			if (activeInHierarchy)
			{
				Player.Awaken(c);
				if (c is Behaviour b && b.enabled) Player.Call(c, "OnEnable");
			}
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Player.FindType(className)); }

		public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return m_components.FirstOrDefault(c => c.GetType().Name == type && !c.m_destroyed); }
		public Component[] GetComponents(Type type) { return Component.Typed(type, m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed)); }
		public T[] GetComponents<T>() where T : Component { return m_components.OfType<T>().Where(c => !c.m_destroyed).ToArray(); }
		public Component GetComponentInChildren(Type type) { return m_transform.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_transform.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_transform.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return m_transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() where T : Component { return m_transform.GetComponentInParent<T>(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed) received |= Player.Call(c, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored: each object on the way up is sent
			// DontRequireReceiver. So a message nobody handles logs nothing, whereas Unity's
			// default RequireReceiver reports an error.
			for (Transform t = m_transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			// As in SendMessageUpwards, options is ignored here, and nothing is logged when no
			// object in the tree receives the message.
			foreach (Transform t in m_transform.SelfAndDescendants().ToArray())
				if (t.gameObject.activeInHierarchy) t.gameObject.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>By name among active objects, or by a path from a root when the name holds '/'.</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Player.Live().Where(g => (g.transform.parent == null || !name.StartsWith("/")) && g.name == parts[0]))
				{
					Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Player.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Player.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
		/// <summary>
		/// Only a MeshRenderer is added. Unity's primitives also get a MeshFilter with the matching
		/// mesh and a collider.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type) { GameObject go = new GameObject(type.ToString()); go.AddComponent<MeshRenderer>(); return go; }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
