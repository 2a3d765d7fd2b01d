// Stands in for Unity's Transform: the hierarchy, and position, rotation and scale as plain values
// (a child's world position is its parent's position plus its local position).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		Transform m_parent;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				SetParentRaw(value);
				position = world;
			}
		}
		public void SetParent(Transform p) { parent = p; }
		public void SetParent(Transform p, bool worldPositionStays) { if (worldPositionStays) parent = p; else SetParentRaw(p); }

		internal void SetParentRaw(Transform value)
		{
			if (m_parent == value) return;
			bool wasActive = gameObject.activeInHierarchy;
			Dictionary<GameObject, bool> before = SelfAndDescendants().ToDictionary(t => t.gameObject, t => t.gameObject.activeInHierarchy);
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = value;
			if (value != null) value.m_children.Add(this);
			if (wasActive != gameObject.activeInHierarchy)
				foreach (KeyValuePair<GameObject, bool> p in before) p.Key.OnHierarchyActiveChanged(p.Value);
		}

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public int GetChildCount() { return m_children.Count; }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (Transform c in m_children.ToArray()) c.parent = null; }
		public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform c in m_children.ToArray())
				foreach (Transform d in c.SelfAndDescendants()) yield return d;
		}

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string name)
		{
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				cur = cur.m_children.FirstOrDefault(c => c.gameObject.name == part);
				if (cur == null) return null;
			}
			return cur;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 position
		{
			// World position is the parent's position plus the local position, ignoring the
			// parent's rotation and scale, which Unity applies to the local position.
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			// Stores the value as the local rotation even under a rotated parent, so the getter
			// then gives the parent's rotation times it; Unity converts the world rotation into
			// local space.
			set { localRotation = value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Translate(Vector3 translation) { localPosition += translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(Vector3 translation, Space relativeTo) { Translate(translation); }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { LookAt(worldPosition); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position); }
		/// <summary>
		/// Translation only here; Unity's matrix also holds rotation and scale.
		/// </summary>
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.Translate(position); } }
		public Matrix4x4 worldToLocalMatrix { get { return Matrix4x4.Translate(-position); } }
		/// <summary>
		/// Only offsets by position; Unity also applies the transform's rotation and scale.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + p; }
		public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
	}

	public enum Space { World = 0, Self = 1 }
}
