// Stands in for Unity's Component, Behaviour and MonoBehaviour: lookups, messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		/// <summary>
		/// Any string is compared directly, so a tag that is not defined just gives false here,
		/// where Unity reports an error for an undefined tag.
		/// </summary>
		public bool CompareTag(string t) { return m_gameObject.tag == t; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }

		/// <summary>The first active one in this object or its descendants, depth first.</summary>
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			IEnumerable<Component> all = transform.SelfAndDescendants()
				.Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.m_components)
				.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed);
			return Typed(type, all);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return (T[])GetComponentsInChildren(typeof(T), includeInactive); }
		public T GetComponentInParent<T>() where T : Component
		{
			// This walks up through inactive objects too and can return their components. Unity's
			// GetComponentInParent without includeInactive skips inactive GameObjects.
			for (Transform t = transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return null;
		}
		internal static Component[] Typed(Type type, IEnumerable<Component> items)
		{
			Component[] list = items.ToArray();
			Array arr = Array.CreateInstance(type, list.Length);
			Array.Copy(list, arr, list.Length);
			return (Component[])arr;
		}

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_gameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		internal bool m_awoken;
		internal bool m_started;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_gameObject == null || !m_gameObject.activeInHierarchy || !m_awoken) return;
				Player.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal readonly List<Player.Invocation> m_invokes = new List<Player.Invocation>();
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The coroutine is created and stepped even when the GameObject is inactive. Unity
			// refuses to start a coroutine on an inactive object and logs an error instead.
			Coroutine co = new Coroutine(this, routine, null);
			m_coroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = (IEnumerator)Player.Invoke(this, methodName, value);
			Coroutine co = new Coroutine(this, routine, methodName);
			m_coroutines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in m_coroutines.Where(c => c.m_methodName == methodName).ToArray()) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in m_coroutines.Where(c => c.m_root == routine).ToArray()) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in m_coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { m_invokes.Add(new Player.Invocation(methodName, Time.time + time, -1f)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { m_invokes.Add(new Player.Invocation(methodName, Time.time + time, repeatRate)); }
		public void CancelInvoke() { m_invokes.Clear(); }
		public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking() { return m_invokes.Count > 0; }
		public bool IsInvoking(string methodName) { return m_invokes.Any(i => i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
