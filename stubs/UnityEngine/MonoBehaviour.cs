// Stand-in for Unity's engine (UnityEngine): MonoBehaviour, coroutines and yield instructions.
using System.Collections;

namespace UnityEngine
{
	// Declares none of the messages (Awake, Start, Update...): the player loop finds the game's own by name.
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value != null ? 1 : 0) ?? Engine.FindMethod(GetType(), methodName, -1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var e = Engine.Invoke(this, m, m.GetParameters().Length == 1 ? new[] { value } : new object[0], false) as IEnumerator;
			return e == null ? null : Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName, null);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, null, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null, null);

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { mb = this, method = methodName, at = Time.timeD + time });
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Engine.Invocation { mb = this, method = methodName, at = Time.timeD + time, repeat = repeatRate });
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.mb, this));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.mb, this) && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, endOfFrame;
		internal double resumeAt = -1;
		internal int yieldFrame;
		internal Coroutine waitingOn;
		internal System.Collections.Generic.List<Coroutine> waiters;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always done, with progress fixed at 1, in this stub; in Unity both change while the
		/// operation runs, so code that polls them sees the finished state at once here.
		/// </summary>
		public bool isDone => true;
		public float progress => 1f;
	}
}
