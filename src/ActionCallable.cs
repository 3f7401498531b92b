/*
 * Adapts an Action to Boo's ICallable; Call ignores its arguments, skips a null action and returns
 * null.
 */
using System;
using Boo.Lang;

public class ActionCallable : ICallable
{
	private Action action;
	
	public ActionCallable(Action _action)
	{
		action = _action;
	}
	
	public object Call(object[] args)
	{
		if(action != null) action();
		return null;
	}
}
