// Stands in for the game engine's scripting API: the object model (Object, GameObject, Component, Transform) and Instantiate cloning.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		internal bool m_destroyQueued;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }

		static bool IsDead(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsDead(a), bn = IsDead(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsDead(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsDead(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		static Object Instantiate(Object original, Transform parent)
		{
			// Only a GameObject or a Component can be cloned here. Anything else, such as a
			// ScriptableObject, throws InvalidCastException, while Unity clones it.
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = ObjectCloner.BuildTree(root, map);
			copy.name = root.name + "(Clone)";
			ObjectCloner.CopyFields(map);
			if (parent != null) copy.transform.AttachTo(parent);
			copy.RefreshActivation();
			return map[original];
		}

		/// Like the engine, the object goes at the end of the current frame (or of the next one when called between frames).
		public static void Destroy(Object obj)
		{
			if (IsDead(obj) || obj.m_destroyQueued) return;
			obj.m_destroyQueued = true;
			EngineHost.s_destroyQueue.Add(obj);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in GameObject.s_all.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (go is T g) return g;
				foreach (Component c in go.m_components) if (c is T t && !c.m_destroyed) return t;
			}
			return null;
		}

		internal virtual void DestroyNow() { m_destroyed = true; }
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		Transform m_transform;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			s_all.Add(this);
			if (withTransform) Attach(new Transform());
		}

		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_destroyed && m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			RefreshActivation();
		}

		/// Runs Awake/OnEnable/OnDisable (and stops coroutines) for this tree after a change of active state.
		internal void RefreshActivation()
		{
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour mb) mb.RefreshState();
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.RefreshActivation();
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			if (c is Transform t)
			{
				if (m_transform != null)
				{
					t.m_parent = m_transform.m_parent;
					t.m_children.AddRange(m_transform.m_children);
					foreach (Transform ch in t.m_children) ch.m_parent = t;
					if (t.m_parent != null) t.m_parent.m_children[t.m_parent.m_children.IndexOf(m_transform)] = t;
					m_components.Remove(m_transform);
					m_transform.m_destroyed = true;
				}
				m_transform = t;
				m_components.Insert(0, c);
			}
			else m_components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb) mb.RefreshState();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		internal T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			Component c = GetComponent(typeof(T));
			if (c != null) return (T)(object)c;
			foreach (Transform child in m_transform.m_children)
			{
				T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in m_components.ToArray()) c.DestroyNow();
			if (m_transform.m_parent != null) m_transform.m_parent.m_children.Remove(m_transform);
			m_destroyed = true;
			s_all.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject?.transform; } }
		public override string name { get { return m_gameObject?.name; } set { if (m_gameObject != null) m_gameObject.name = value; } }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			if (this is MonoBehaviour mb) mb.Teardown();
			m_destroyed = true;
			m_gameObject?.m_components.Remove(this);
		}
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }

		public void SetParent(Transform p)
		{
			if (p == m_parent) return;
			AttachTo(p);
			gameObject.RefreshActivation();
		}

		internal void AttachTo(Transform p)
		{
			m_parent?.m_children.Remove(this);
			m_parent = p;
			p?.m_children.Add(this);
		}
	}

	public sealed class RectTransform : Transform { }

	static class ObjectCloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject BuildTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false);
			go.m_activeSelf = src.activeSelf;
			map[src] = go;
			foreach (Component c in src.m_components)
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children)
				BuildTree(child.gameObject, map).transform.AttachTo(go.transform);
			return go;
		}

		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (var pair in map.ToList())
				if (pair.Key is Component) CopyObject(pair.Key, pair.Value, map);
		}

		/// Copies the serialized fields (public or [SerializeField]) the way the engine does: deep for plain data,
		/// references into the cloned tree pointed at the clone's objects, UnityEvents fresh.
		static void CopyObject(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType(), true))
				f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map));
		}

		static object CopyValue(object v, Type declared, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			// A cloned UnityEvent starts empty here. Unity copies the persistent listeners with
			// the rest of the serialized data, so a clone keeps them.
			if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (t.IsArray)
			{
				var a = (Array)v;
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (System.Collections.IList)v;
				var nl = (System.Collections.IList)Activator.CreateInstance(t);
				foreach (object item in l) nl.Add(CopyValue(item, t.GetGenericArguments()[0], map));
				return nl;
			}
			object copy = Activator.CreateInstance(t, true);
			CopyObject(v, copy, map);
			return copy;
		}

		/// The fields the engine serializes: public or [SerializeField], not static/const/readonly/[NonSerialized],
		/// of a serializable type; the engine's own base classes hold none.
		static readonly Dictionary<(Type, bool), FieldInfo[]> s_fields = new Dictionary<(Type, bool), FieldInfo[]>();

		internal static FieldInfo[] SerializedFields(Type type, bool withObjectRefs)
		{
			lock (s_fields)
			{
				if (!s_fields.TryGetValue((type, withObjectRefs), out FieldInfo[] fields))
					s_fields[(type, withObjectRefs)] = fields = FindSerializedFields(type, withObjectRefs).ToArray();
				return fields;
			}
		}

		static IEnumerable<FieldInfo> FindSerializedFields(Type type, bool withObjectRefs)
		{
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType) chain.Insert(0, t);
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (IsSerializableType(f.FieldType, withObjectRefs, true)) yield return f;
				}
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		internal static bool IsSerializableType(Type t, bool withObjectRefs, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return withObjectRefs;
			if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return withObjectRefs;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), withObjectRefs, false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return allowCollection && IsSerializableType(t.GetGenericArguments()[0], withObjectRefs, false);
			if (t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
			string ns = t.Namespace ?? "";
			// Custom classes and structs count here without [Serializable]. Unity serializes such
			// fields only when the type is marked with it.
			return !(ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Newtonsoft"));
		}
	}
}
