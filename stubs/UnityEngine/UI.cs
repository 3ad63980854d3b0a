// Stands in for the game engine's scripting API: UnityEngine.Events (UnityEvent, UnityAction) and UnityEngine.UI (Button, Text, Image).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// Runtime listeners only (none are serialized), so every instance and every clone starts empty.
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> m_listeners = new List<Delegate>();

		public void RemoveAllListeners() { m_listeners.Clear(); }

		protected void InvokeAll(Action<Delegate> call)
		{
			foreach (Delegate d in m_listeners.ToArray()) call(d);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_listeners.Add(call); }
		public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }
		public void Invoke() { InvokeAll(d => ((UnityAction)d)()); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_listeners.Remove(call); }
		public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0)); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Button : MonoBehaviour
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		[SerializeField] bool m_Interactable = true;

		public ButtonClickedEvent onClick { get { return m_OnClick; } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		/// What a click by the user does (host side): nothing unless active, enabled and interactable;
		/// an exception from a listener is logged, as the engine's event system does.
		public void OnPointerClick()
		{
			if (!isActiveAndEnabled || !m_Interactable) return;
			try { m_OnClick.Invoke(); }
			catch (Exception e) { Debug.LogException(e, this); }
		}
	}

	public class Text : MonoBehaviour
	{
		[SerializeField] string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : MonoBehaviour
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}
}
