// Stand-in for Unity's engine (UnityEngine): Instantiate's deep copy and the filling of a built scene (woken by the first Step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly Assembly stubs = typeof(Object).Assembly;

		// The game's own code: anything outside the stand-ins and the .NET libraries.
		internal static bool IsGameType(Type t)
		{
			var a = t.Assembly;
			if (a == stubs || a == typeof(object).Assembly) return false;
			var n = a.GetName().Name;
			return !n.StartsWith("System") && !n.StartsWith("Microsoft") && n != "netstandard";
		}

		// Unity's serialized fields: public or [SerializeField], not static, const, readonly or [NonSerialized].
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			var chain = new List<Type>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
			var list = new List<FieldInfo>();
			foreach (var t in chain)
			{
				var fs = t.GetFields(Declared);
				Array.Sort(fs, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
				foreach (var f in fs)
					if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						list.Add(f);
			}
			return list;
		}

		static readonly object Skip = new object();

		// A serialized value copied for a clone: Objects inside the copied hierarchy point at the copies.
		static object CloneValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				var c = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { var e = CloneValue(a.GetValue(i), map, depth + 1); c.SetValue(e == Skip ? null : e, i); }
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) { var ce = CloneValue(e, map, depth + 1); l.Add(ce == Skip ? null : ce); }
				return l;
			}
			if (depth < 7 && IsGameType(t) && t.IsDefined(typeof(SerializableAttribute), false))
			{
				var c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				if (t.GetConstructor(Type.EmptyTypes) != null) c = Activator.CreateInstance(t);
				CopyFields(v, c, map, depth + 1);
				return c;
			}
			return Skip;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (var f in SerializedFields(src.GetType()))
			{
				var v = CloneValue(f.GetValue(src), map, depth);
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		internal static Object Clone(Object original, Vector3? pos, Quaternion rot)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component comp)
			{
				var map = CloneTree(comp.go, pos, rot);
				return (Object)map[comp];
			}
			if (original is GameObject g) return (Object)CloneTree(g, pos, rot)[g];
			var copy = original.ShallowCopy();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static Dictionary<object, object> CloneTree(GameObject root, Vector3? pos, Quaternion rot)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var nodes = Subtree(root);
			var pairs = new List<(Component src, Component dst)>();
			foreach (var s in nodes)
			{
				// The clone of a prefab root starts active even when its source is inactive. In
				// Unity, the clone keeps the original's active state.
				var d = new GameObject(s == root ? s.name + "(Clone)" : s.name, true) { tag = s.tag, layer = s.layer, _active = s._active || (s == root && s.prefab) };
				map[s] = d;
				foreach (var c in s.comps)
				{
					Component dc;
					if (IsGameType(c.GetType()))
					{
						dc = (Component)Activator.CreateInstance(c.GetType(), true);
						if (c is Behaviour b) ((Behaviour)dc).enabled = b.enabled;
					}
					else dc = (Component)c.ShallowCopy();
					if (dc is MonoBehaviour mb) mb.awoken = mb.started = false;
					if (dc is Transform dt) { dt._parent = null; dt.children = new List<Transform>(); }
					dc.go = d;
					d.comps.Add(dc);
					if (dc is Transform t) d._transform = t;
					map[c] = dc;
					pairs.Add((c, dc));
				}
			}
			foreach (var s in nodes)
			{
				if (s == root) continue;
				var dt = ((GameObject)map[s])._transform;
				dt._parent = (Transform)map[s._transform._parent];
				dt._parent.children.Add(dt);
			}
			var rt = ((GameObject)map[root])._transform;
			if (pos.HasValue) { rt.lp = pos.Value; rt.lr = rot; }
			else { rt.lp = root._transform.position; rt.lr = root._transform.rotation; }
			foreach (var (src, dst) in pairs)
			{
				if (src is Transform) continue;
				if (IsGameType(src.GetType())) CopyFields(src, dst, map, 0);
				else
					for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (var f in t.GetFields(Declared))
						{
							if (f.IsInitOnly || f.IsLiteral) continue;
							var v = f.GetValue(src);
							if (v is Object || v is Array || (v != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)))
							{
								var cv = CloneValue(v, map, 0);
								if (cv != Skip) f.SetValue(dst, cv);
							}
						}
			}
			foreach (var (_, dst) in pairs) Register(dst);
			// While a scene is being filled, clones are not woken here. Unity's Instantiate runs
			// Awake at once on active objects; in this stub they wake with the rest of the scene
			// at the first Step.
			if (!loading)
				foreach (var s in nodes)
				{
					var d = (GameObject)map[s];
					if (!d.activeInHierarchy) continue;
					foreach (var c in d.comps.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed && d.activeInHierarchy) Awaken(mb);
				}
			return map;
		}

		// As Unity's serializer leaves them: no null string, array, list or serializable plain object.
		static void Defaults(object owner, int depth)
		{
			foreach (var f in SerializedFields(owner.GetType()))
			{
				var ft = f.FieldType;
				if (typeof(Object).IsAssignableFrom(ft) || !ReferenceEquals(f.GetValue(owner), null)) continue;
				if (ft == typeof(string)) f.SetValue(owner, "");
				else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(owner, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(owner, Activator.CreateInstance(ft));
				else if (depth < 7 && IsGameType(ft) && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
				{
					var value = Activator.CreateInstance(ft);
					Defaults(value, depth + 1);
					f.SetValue(owner, value);
				}
			}
		}

		// Fields ("Type.field") the scene leaves empty: state the game assigns itself at run time.
		public static HashSet<string> leaveEmpty = new HashSet<string>();

		// Fills every null serialized reference field (see DESIGN.md), breadth first; the scene wakes at the first Step.
		public static void FillScene()
		{
			loading = true;
			var queue = new Queue<Component>();
			var createdBy = new Dictionary<Component, Component>(ReferenceEqualityComparer.Instance);
			foreach (var go in objects.ToArray())
				foreach (var c in go.comps) queue.Enqueue(c);
			while (queue.Count > 0)
			{
				var owner = queue.Dequeue();
				if (owner.destroyed) continue;
				Defaults(owner, 0);
				foreach (var f in SerializedFields(owner.GetType()))
				{
					var ft = f.FieldType;
					// Unity leaves a null reference field null when it loads a scene. Here, each
					// such field not named in leaveEmpty is given one of these: a new child
					// GameObject, the child's Transform, a found or newly added component, or a
					// newly constructed Object named after the field.
					if (!typeof(Object).IsAssignableFrom(ft) || !ReferenceEquals(f.GetValue(owner), null) || leaveEmpty.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
					Object value = null;
					if (ft == typeof(GameObject))
						value = Child(owner, f.Name, queue);
					else if (typeof(Component).IsAssignableFrom(ft))
					{
						if (ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) continue;
						if (ft == typeof(Transform)) value = Child(owner, f.Name, queue)._transform;
						else if (IsGameType(ft)) value = Existing(ft, owner, createdBy);
						if (value == null)
						{
							var c = Child(owner, f.Name, queue).AddComponent(ft);
							createdBy[c] = owner;
							queue.Enqueue(c);
							value = c;
						}
					}
					else if (!ft.IsAbstract && ft != typeof(Object) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					{
						value = (Object)Activator.CreateInstance(ft, true);
						value.name = f.Name;
					}
					if (value != null) f.SetValue(owner, value);
				}
			}
		}

		static GameObject Child(Component owner, string name, Queue<Component> queue)
		{
			var g = new GameObject(name);
			g._transform.SetParent(owner.go._transform, false);
			queue.Enqueue(g._transform);
			return g;
		}

		// A root object carrying that game type, or the nearest filler of exactly that type up the chain that made this owner.
		static Component Up(Component c, Dictionary<Component, Component> createdBy) => createdBy.TryGetValue(c, out var up) ? up : null;

		static Component Existing(Type t, Component owner, Dictionary<Component, Component> createdBy)
		{
			foreach (var go in objects)
				if (go._transform._parent == null && !go.prefab)
					foreach (var c in go.comps)
						if (t.IsInstanceOfType(c)) return c;
			for (var c = Up(owner, createdBy); c != null; c = Up(c, createdBy))
				if (c.GetType() == t) return c;
			return null;
		}
	}
}
