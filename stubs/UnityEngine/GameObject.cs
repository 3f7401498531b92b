// Stand-in for Unity's engine (UnityEngine): GameObject, its components and activation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform _transform;
		internal bool _active = true, prefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { Attach(new Transform()); }
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool bare)
		{
			this.name = name;
			Engine.objects.Add(this);
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();

		public bool activeSelf => _active;
		public bool activeInHierarchy
		{
			get
			{
				for (var t = _transform; t != null; t = t._parent)
					if (!t.go._active || t.go.destroyed) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (value != _active) Engine.ChangeActivation(this, () => _active = value);
		}
		public bool CompareTag(string t) => tag == t;

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			if (c is Transform t) _transform = t;
			Engine.Register(c);
			if (c is MonoBehaviour mb && !Engine.loading && activeInHierarchy) Engine.Awaken(mb);
		}
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className) => AddComponent(Engine.FindType(className));

		public Component GetComponent(Type type)
		{
			foreach (var c in comps)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type)
		{
			var t = Engine.FindType(type);
			return t == null ? null : GetComponent(t);
		}
		public Component[] GetComponents(Type type) => Collect(type, false, false);
		public T[] GetComponents<T>() where T : Component => (T[])Collect(typeof(T), false, false);
		public Component[] GetComponentsInChildren(Type type) => Collect(type, true, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => Collect(type, true, includeInactive);
		public T[] GetComponentsInChildren<T>() where T : Component => (T[])Collect(typeof(T), true, false);

		// Array of the requested element type; children (depth first) only when active unless includeInactive.
		Component[] Collect(Type type, bool children, bool includeInactive)
		{
			var found = new List<Component>();
			void Walk(GameObject g)
			{
				foreach (var c in g.comps)
					if (type.IsInstanceOfType(c)) found.Add(c);
				if (!children) return;
				foreach (var ch in g._transform.children)
					if (includeInactive || ch.go.activeInHierarchy) Walk(ch.go);
			}
			Walk(this);
			var arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Component[])arr;
		}

		public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false);
		public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true);

		/// <summary>
		/// Unity's Find also takes a path such as "Parent/Child" and walks the hierarchy, while
		/// this stub compares the whole string with each object's own name, so a path finds only an
		/// object whose name is that very string.
		/// </summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			foreach (var go in Engine.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (var go in Engine.objects)
				if (go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}
}
