using System;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// Wraps a GameObject handler as a Boo ICallable so it can be passed back to the save popup as a
/// deferred callback.
/// </summary>
public class GameObjectCallable : ICallable
{
	private Action<GameObject> action;

	public GameObjectCallable(Action<GameObject> action)
	{
		this.action = action;
	}

	public object Call(object[] args)
	{
		// Only the first argument is used; it must be a GameObject or the cast throws.
		action((GameObject)args[0]);
		return null;
	}
}

/// <summary>
/// Wraps a parameterless handler, such as the spell point reset, as a Boo ICallable.
/// </summary>
public class ActionCallable : ICallable
{
	private Action action;

	public ActionCallable(Action action)
	{
		this.action = action;
	}

	public object Call(object[] args)
	{
		action();
		return null;
	}
}
