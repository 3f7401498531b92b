// Stand-in for Unity's engine (UnityEngine): Transform hierarchy with world values following the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var m = Matrix4x4.TRS(lp, lr, ls);
				return _parent == null ? m : _parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Vector3 position
		{
			get => _parent == null ? lp : _parent.localToWorldMatrix.MultiplyPoint3x4(lp);
			set => lp = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? lr : _parent.rotation * lr;
			set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
		public Vector3 InverseTransformPoint(Vector3 p) => worldToLocalMatrix.MultiplyPoint3x4(p);

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public Transform root => _parent == null ? this : _parent.root;
		public int childCount => children.Count;
		public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
		/// <summary>
		/// Only direct children are matched, by their whole name. Unity's Find also follows paths
		/// such as "a/b".
		/// </summary>
		public Transform Find(string n)
		{
			foreach (var c in children)
				if (c.name == n) return c;
			return null;
		}
		public bool IsChildOf(Transform p)
		{
			for (var t = this; t != null; t = t._parent)
				if (t == p) return true;
			return false;
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == _parent || (p != null && p.IsChildOf(this))) return;
			Engine.ChangeActivation(go, () =>
			{
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				_parent?.children.Remove(this);
				_parent = p;
				p?.children.Add(this);
				if (!worldPositionStays) return;
				position = wp;
				rotation = wr;
				if (p != null)
				{
					Vector3 s = p.lossyScale;
					ls = new Vector3(s.x != 0 ? ws.x / s.x : 0, s.y != 0 ? ws.y / s.y : 0, s.z != 0 ? ws.z / s.z : 0);
				}
				else ls = ws;
			});
		}
	}
}
