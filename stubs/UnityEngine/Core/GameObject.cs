// Stand-in for the Unity engine: GameObject (components, active flags, tags, find, messages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true, m_asset, m_dontDestroy;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, false, components) { }
		internal GameObject(string name, bool asset, params Type[] components)
		{
			this.name = name;
			m_asset = asset;
			if (!asset) s_all.Add(this);
			m_transform = new Transform();
			Attach(m_transform);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which rejects a tag that is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any integer is stored here, unlike Unity, which only accepts layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_go.m_activeSelf || t.m_go.m_asset) return false;
				return !m_destroyed;
			}
		}
		internal bool ActiveChain { get { for (Transform t = m_transform; t != null; t = t.m_parent) if (!t.m_go.m_activeSelf) return false; return true; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.RefreshTree(this);
		}

		internal void Attach(Component c)
		{
			c.m_go = this;
			m_components.Add(c);
			if (c is MonoBehaviour mb) { Engine.s_behaviours.Add(mb); Engine.Refresh(mb); }
		}
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed); }
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component[] GetComponents(Type type) { return m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !ActiveChain) yield break;
			yield return this;
			foreach (Transform ch in m_transform.m_children.ToArray())
				foreach (GameObject g in ch.m_go.Tree(includeInactive)) yield return g;
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
				if (t.m_go.ActiveChain && t.m_go.GetComponent<T>() is T c) return c;
			return null;
		}

		public void SampleAnimation(AnimationClip animation, float time)
		{
			foreach (var c in animation.m_curves)
			{
				Transform t = c.path == "" ? m_transform : m_transform.Find(c.path);
				int axis = "xyz".IndexOf(c.property[c.property.Length - 1]);
				// Only localPosition.x, .y and .z curves are applied here, and every other curve
				// is skipped; Unity samples every property the clip animates.
				if (t == null || !c.property.StartsWith("localPosition.") || axis < 0) continue;
				Vector3 p = t.localPosition;
				p[axis] = c.curve.Evaluate(time);
				t.localPosition = p;
			}
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Send(new[] { this }, methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { Send(Tree(false).ToArray(), methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		static void Send(GameObject[] gos, string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in gos)
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed)
					{
						Engine.Call(mb, methodName, value, true, out bool found);
						any |= found;
					}
			if (!any && options == SendMessageOptions.RequireReceiver && gos.Length > 0)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			foreach (GameObject g in s_all.ToArray())
			{
				if (!g || !g.activeInHierarchy) continue;
				Transform t = g.m_transform;
				int i = parts.Length - 1;
				for (; i >= 0 && t != null; i--, t = t.m_parent)
					if (parts[i].Length == 0 && i == 0) break;
					else if (t.m_go.name != parts[i]) break;
				if (i < 0 || (i == 0 && rooted && t == null)) return g;
			}
			return null;
		}
	}
}
