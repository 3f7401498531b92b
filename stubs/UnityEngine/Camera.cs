// Stand-in for Unity's engine (UnityEngine): Screen and an orthographic Camera mapping screen to world.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 960;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = Screen.height / 2f;
		public float nearClipPlane = 0.3f;
		public float depth;

		public float aspect => (float)Screen.width / Screen.height;

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var c in Engine.cameras)
				{
					if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
					if (c.CompareTag("MainCamera")) return c;
					first ??= c;
				}
				return first;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographicSize, w = h * aspect;
			var local = new Vector3((v.x - 0.5f) * 2f * w, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = orthographicSize, w = h * aspect;
			return new Vector3(l.x / (2f * w) + 0.5f, l.y / (2f * h) + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		// From the near plane straight along the camera's forward (+z unrotated).
		public Ray ScreenPointToRay(Vector3 p) =>
			new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Vector3.forward);
	}
}
