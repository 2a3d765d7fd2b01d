// Stands in for the Unity player loop: the live objects, the lifecycle calls by reflection, the frame
// (Start, Update, coroutines, Invoke, LateUpdate, end of frame), Destroy, Instantiate and scene loading.
// The Host and the tests drive it through Frame() and set SceneLoader / PrefabLoader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<KeyValuePair<float, Action>> s_timers = new List<KeyValuePair<float, Action>>();
		static readonly List<Action> s_pendingLoads = new List<Action>();
		static readonly List<Object> s_doomed = new List<Object>();

		/// <summary>Builds the named scene's objects into the running world (Unity's scene file).</summary>
		public static Action<string> SceneLoader;
		/// <summary>Gives the prefab kept under a Resources path, or null.</summary>
		public static Func<string, GameObject> PrefabLoader;
		public static int frameCount { get; private set; }
		public static string loadedLevelName { get; internal set; } = "";

		internal sealed class Invocation
		{
			public readonly string method; public float at; public readonly float repeat;
			public Invocation(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
		}

		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static IEnumerable<GameObject> Live() { return s_objects.Where(g => !g.m_destroyed).ToArray(); }
		/// <summary>Every live object, for the Host's commands.</summary>
		public static GameObject[] Objects { get { return Live().ToArray(); } }
		/// <summary>Makes an object tree a prefab asset: out of the world (no lifecycle, not found), active when instantiated.</summary>
		public static GameObject MakeAsset(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants()) t.gameObject.m_asset = true;
			s_objects.RemoveAll(g => g.m_asset);
			go.m_activeSelf = true;
			return go;
		}

		internal static void After(float seconds, Action action) { s_timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, action)); }

		/// <summary>Clears the world: every object, timer and pending load (between tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components) c.m_destroyed = true;
			}
			s_objects.Clear(); s_timers.Clear(); s_pendingLoads.Clear(); s_doomed.Clear();
			Time.Reset();
			Input.Reset();
		}

		public static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		/// <summary>The method of that name taking the most of argCount arguments; of overloads, one that takes arg.</summary>
		static MethodInfo FindMethod(Type type, string name, int argCount, object arg = null)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= argCount
						&& (arg == null || x.GetParameters().Length == 0 || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				if (m != null) return m;
			}
			return null;
		}

		internal static object Invoke(Component c, string method, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), method, 1);
			if (m == null) return null;
			return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		/// <summary>Calls a message method on a component as Unity does; true when it had one.</summary>
		internal static bool Call(Component c, string method, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(c.GetType(), method, withArg ? 1 : 0, arg);
			if (m == null) return false;
			try
			{
				object ret = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (ret is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		internal static void Awaken(Component c)
		{
			if (!(c is Behaviour b) || b.m_awoken) return;
			b.m_awoken = true;
			Call(c, "Awake");
		}

		/// <summary>Destroy: the object goes at the end of the frame, as Unity does it.</summary>
		internal static void DestroyLater(Object obj) { if (!s_doomed.Contains(obj)) s_doomed.Add(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToArray())
				{
					GameObject g = t.gameObject;
					bool wasActive = g.activeInHierarchy;
					foreach (Component c in g.m_components.ToArray()) DestroyComponent(c, wasActive);
					g.m_destroyed = true;
				}
				go.transform.SetParentRaw(null);
				s_objects.RemoveAll(g => g.m_destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool wasActive)
		{
			if (c.m_destroyed) return;
			if (c is Behaviour b && b.m_awoken && wasActive)
			{
				if (b.enabled) Call(c, "OnDisable");
				Call(c, "OnDestroy");
			}
			if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
			c.m_destroyed = true;
		}

		/// <summary>Instantiate: copies the object tree; serialized fields (public or [SerializeField]) are copied,
		/// references into the copied tree point at the copies, other fields start as a new instance has them.</summary>
		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// An object that is neither a GameObject nor a component is returned itself, uncopied,
			// whereas Unity's Instantiate copies such objects too, for example a material or a
			// ScriptableObject.
			if (src == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, null, map);
			foreach (KeyValuePair<Object, Object> p in map.ToArray())
				if (p.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)p.Value, map);
			foreach (Transform t in copy.transform.SelfAndDescendants().ToArray())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.m_components.ToArray())
					{
						Awaken(c);
						if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
					}
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name + (parent == null ? "(Clone)" : ""));
			go.m_activeSelf = src.m_activeSelf;
			go.tag = src.tag; go.layer = src.layer;
			map[src] = go; map[src.transform] = go.transform;
			Transform st = src.transform, dt = go.transform;
			dt.SetParentRaw(parent);
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_gameObject = go;
				go.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_children.ToArray()) CopyTree(child.gameObject, dt, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false)
						|| (t.Namespace == "UnityEngine" && f.Name == "m_enabled");
					if (!serialized || f.IsInitOnly) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array arr)
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Instances of plain serializable classes are returned as they are, so the clone and
			// the original share one object, whereas Unity's Instantiate gives the clone its own
			// copy of such fields.
			return value;
		}

		internal static void QueueLoad(string name, bool additive, AsyncOperation op)
		{
			s_pendingLoads.Add(() =>
			{
				if (!additive)
				{
					foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.m_keepOnLoad).ToArray())
						DestroyNow(go);
					loadedLevelName = name;
				}
				Debug.Log("Load scene " + name + (additive ? " (additive)" : ""));
				if (SceneLoader != null) SceneLoader(name);
				if (op != null) op.m_isDone = true;
			});
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			Time.Tick();
			Input.NextFrame();
			frameCount++;
			if (s_pendingLoads.Count > 0)
			{
				Action[] loads = s_pendingLoads.ToArray();
				s_pendingLoads.Clear();
				foreach (Action load in loads) load();
			}
			Behaviour[] behaviours = Behaviours();
			foreach (Behaviour b in behaviours)
				if (!b.m_started && Running(b)) { b.m_started = true; Call(b, "Start"); }
			// Only Start, Update and LateUpdate are sent in each frame here, whereas Unity also
			// sends FixedUpdate on its physics step.
			foreach (Behaviour b in behaviours) if (Running(b)) Call(b, "Update");
			foreach (KeyValuePair<float, Action> timer in s_timers.Where(p => Time.time >= p.Key).ToArray())
			{
				s_timers.Remove(timer);
				timer.Value();
			}
			foreach (MonoBehaviour b in Behaviours().OfType<MonoBehaviour>())
			{
				if (!b.m_destroyed && b.gameObject.activeInHierarchy)
					foreach (Coroutine co in b.m_coroutines.ToArray()) if (!co.m_done && co.Ready(false)) co.Step();
				if (Running(b)) RunInvokes(b);
			}
			foreach (Behaviour b in Behaviours()) if (Running(b)) Call(b, "LateUpdate");
			foreach (MonoBehaviour b in Behaviours().OfType<MonoBehaviour>())
				foreach (Coroutine co in b.m_coroutines.ToArray()) if (!co.m_done && co.Ready(true)) co.Step();
			Object[] doomed = s_doomed.ToArray();
			s_doomed.Clear();
			foreach (Object o in doomed) if (o) DestroyNow(o);
		}

		/// <summary>Runs frames until the condition holds or the time runs out; true when it held.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			while (!condition())
			{
				if (DateTime.UtcNow > end) return false;
				Frame();
				System.Threading.Thread.Sleep(1);
			}
			return true;
		}

		static Behaviour[] Behaviours()
		{
			return s_objects.Where(g => !g.m_destroyed).SelectMany(g => g.m_components.OfType<Behaviour>()).ToArray();
		}
		static bool Running(Behaviour b) { return !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy && b.m_awoken; }

		static void RunInvokes(MonoBehaviour b)
		{
			foreach (Invocation inv in b.m_invokes.ToArray())
			{
				if (Time.time < inv.at) continue;
				if (inv.repeat > 0f) inv.at += inv.repeat; else b.m_invokes.Remove(inv);
				Call(b, inv.method);
			}
		}
	}
}
