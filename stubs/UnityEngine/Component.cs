// Stand-in for Unity's engine (UnityEngine): Component and Behaviour.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public GameObject gameObject => go;
		public Transform transform => go?._transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public Collider collider => go.GetComponent<Collider>();
		public Renderer renderer => go.GetComponent<Renderer>();
		public AudioSource audio => go.GetComponent<AudioSource>();
		public Animation animation => go.GetComponent<Animation>();
		public Camera camera => go.GetComponent<Camera>();

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public Component GetComponent(string type) => go.GetComponent(type);
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public Component[] GetComponentsInChildren(Type type) => go.GetComponentsInChildren(type);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => go.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>();
		/// <summary>
		/// Compares plain strings, so an undefined tag just compares unequal here, while Unity
		/// reports an undefined tag as an error.
		/// </summary>
		public bool CompareTag(string t) => go.tag == t;
		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && go != null && go.activeInHierarchy)
					Engine.Message(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
