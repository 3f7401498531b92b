using System;

namespace CompilerGenerated
{
	// UnityScript's callable type for a method with no arguments: the same wrapper as CallableAction.
	public class fr : CallableAction
	{
		public fr(Action action) : base(action)
		{
		}
	}
}
