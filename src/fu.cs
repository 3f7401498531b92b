using System;
using Boo.Lang;

namespace CompilerGenerated
{
	// UnityScript's callable type for a method taking one WeaponType.
	public class fu : ICallable
	{
		private readonly Action<WeaponType> action;

		public fu(Action<WeaponType> action)
		{
			this.action = action;
		}

		public object Call(object[] args)
		{
			action((WeaponType)args[0]);
			return null;
		}
	}
}
