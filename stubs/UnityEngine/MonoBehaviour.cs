// Stands in for the game engine's scripting API: MonoBehaviour messages, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; (this as MonoBehaviour)?.RefreshState(); }
		}
		public bool isActiveAndEnabled { get { return m_enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal static readonly List<MonoBehaviour> s_live = new List<MonoBehaviour>();
		internal bool m_awoken, m_on, m_started;

		static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

		void Call(string message)
		{
			if (!s_messages.TryGetValue((GetType(), message), out MethodInfo m))
			{
				for (Type t = GetType(); t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				s_messages[(GetType(), message)] = m;
			}
			if (m == null) return;
			// Whatever the message returns is dropped. An IEnumerator Start is called but not run
			// as a coroutine here, while Unity starts it as one.
			try { m.Invoke(this, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException, this); }
		}

		/// Brings the messages in line with the object's state: Awake on first activation, then OnEnable/OnDisable.
		internal void RefreshState()
		{
			if (m_destroyed || gameObject == null) return;
			bool active = gameObject.activeInHierarchy;
			if (active && !m_awoken)
			{
				m_awoken = true;
				s_live.Add(this);
				Call("Awake");
				if (m_destroyed) return;
				active = gameObject.activeInHierarchy;
			}
			bool on = active && m_enabled;
			if (on && !m_on) { m_on = true; Call("OnEnable"); }
			else if (!on && m_on) { m_on = false; Call("OnDisable"); }
			if (!gameObject.activeInHierarchy) StopAllCoroutines();
		}

		internal void Teardown()
		{
			if (m_on) { m_on = false; Call("OnDisable"); }
			StopAllCoroutines();
			if (m_awoken) Call("OnDestroy");
			s_live.Remove(this);
		}

		internal void RunStart() { m_started = true; Call("Start"); }
		internal void RunUpdate() { Call("Update"); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			Coroutine.s_running.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		internal void StopAllCoroutines()
		{
			foreach (Coroutine c in Coroutine.s_running.ToArray()) if (c.m_owner == this) c.Stop();
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// No Awake or OnEnable is called on the new instance here, unlike Unity, which sends both
		/// on creation.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	public sealed class WaitForSeconds
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public sealed class WaitUntil
	{
		internal readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
	}

	public class AsyncOperation
	{
		internal bool isDone;
	}

	public sealed class Coroutine
	{
		internal static readonly List<Coroutine> s_running = new List<Coroutine>();
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal bool m_finished;
		internal int m_steppedFrame = -1;
		object m_wait;
		float m_resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_routine = routine; }

		internal void Stop() { m_finished = true; s_running.Remove(this); }

		internal bool WaitsForEndOfFrame { get { return m_wait is WaitForEndOfFrame; } }

		/// Whether the coroutine may go on in the update phase of this frame.
		internal bool Ready()
		{
			if (m_finished || m_steppedFrame == Time.frameCount || m_wait is WaitForEndOfFrame) return false;
			switch (m_wait)
			{
				case WaitForSeconds _: return Time.time >= m_resumeAt;
				case WaitUntil w: return w.m_Predicate();
				case AsyncOperation op: return op.isDone;
				case Coroutine c: return c.m_finished;
				default: return true;
			}
		}

		internal void Step()
		{
			m_steppedFrame = Time.frameCount;
			bool more;
			try { more = m_routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e, m_owner); more = false; }
			if (!more || m_finished)
			{
				bool natural = !m_finished;
				Stop();
				// A coroutine waiting on this one goes on in the same frame, as in the engine.
				if (natural) foreach (Coroutine c in s_running.ToArray()) if (c.m_wait == this && !c.m_finished) c.Step();
				return;
			}
			object y = m_routine.Current;
			if (y is WaitForSeconds ws) m_resumeAt = Time.time + ws.m_Seconds;
			else if (y is IEnumerator nested) y = m_owner.StartCoroutine(nested);
			m_wait = y;
		}

		/// The update-phase pass (after Update) or the end-of-frame pass over the running coroutines.
		internal static void RunPhase(bool endOfFrame)
		{
			foreach (Coroutine c in s_running.ToArray())
			{
				if (c.m_finished) continue;
				bool ready;
				try { ready = endOfFrame ? c.WaitsForEndOfFrame : c.Ready(); }
				catch (Exception e) { Debug.LogException(e, c.m_owner); c.Stop(); continue; }
				if (ready) c.Step();
			}
		}
	}
}
