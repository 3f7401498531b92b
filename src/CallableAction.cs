/*
 * Adapts a parameterless Action to Boo's ICallable, ignoring arguments and returning null;
 * equality and hash follow the wrapped delegate, so two wrappers of one method match.
 */
using System;
using Boo.Lang;

public class CallableAction : ICallable
{
	private readonly Action action;

	public CallableAction(Action action)
	{
		this.action = action;
	}

	public object Call(object[] args)
	{
		if (this.action != null)
		{
			this.action();
		}
		return null;
	}

	public override bool Equals(object obj)
	{
		CallableAction other = obj as CallableAction;
		return other != null && object.Equals(this.action, other.action);
	}

	public override int GetHashCode()
	{
		return this.action != null ? this.action.GetHashCode() : 0;
	}
}
