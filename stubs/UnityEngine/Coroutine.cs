// Stands in for Unity's coroutines and yield instructions: null and numbers wait a frame, WaitForSeconds
// waits real time, WWW and AsyncOperation wait until done, a nested IEnumerator or Coroutine runs to its end (a routine
// that waits on a Coroutine goes on in the step that ends it, as Unity's does).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly string m_methodName;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		readonly List<Coroutine> m_waiters = new List<Coroutine>();
		object m_wait;
		float m_waitUntil;
		internal bool m_done;
		int m_frame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner; m_root = routine; m_methodName = methodName;
			if (routine != null) m_stack.Push(routine); else m_done = true;
		}

		internal void Stop() { m_done = true; m_owner.m_coroutines.Remove(this); }

		/// <summary>Whether what the routine waits on is over.</summary>
		internal bool Ready(bool endOfFrame)
		{
			object w = m_wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || m_frame == Player.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= m_waitUntil;
			if (w is Coroutine c) return c.m_done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		/// <summary>Runs the routine to its next yield.</summary>
		internal void Step()
		{
			m_frame = Player.frameCount;
			while (!m_done && m_stack.Count > 0)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Debug.LogException(e); Stop(); return; }
				if (m_done) return;
				if (!more) { m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
				m_wait = y;
				if (y is Coroutine c && !c.m_done) c.m_waiters.Add(this);
				if (y is WaitForSeconds ws) m_waitUntil = Time.time + ws.m_seconds;
				return;
			}
			if (m_done) return;
			Stop();
			foreach (Coroutine w in m_waiters)
				if (!w.m_done && w.m_wait == this && !w.m_owner.m_destroyed && w.m_owner.gameObject.activeInHierarchy) w.Step();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
