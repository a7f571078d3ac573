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

/// <summary>
/// Wraps a handler of one argument, such as a bool result or a product id, as a Boo ICallable.
/// </summary>
public class ActionCallable<T> : ICallable
{
	private Action<T> action;

	public ActionCallable(Action<T> action)
	{
		this.action = action;
	}

	public object Call(object[] args)
	{
		action((T)args[0]);
		return null;
	}
}

/// <summary>
/// Wraps a handler of two arguments, such as a gift's result and delay, as a Boo ICallable.
/// </summary>
public class ActionCallable<T1, T2> : ICallable
{
	private Action<T1, T2> action;

	public ActionCallable(Action<T1, T2> action)
	{
		this.action = action;
	}

	public object Call(object[] args)
	{
		action((T1)args[0], (T2)args[1]);
		return null;
	}
}

/// <summary>
/// Wraps a handler of four arguments, such as a loaded friend's profiles, as a Boo ICallable.
/// </summary>
public class ActionCallable<T1, T2, T3, T4> : ICallable
{
	private Action<T1, T2, T3, T4> action;

	public ActionCallable(Action<T1, T2, T3, T4> action)
	{
		this.action = action;
	}

	public object Call(object[] args)
	{
		action((T1)args[0], (T2)args[1], (T3)args[2], (T4)args[3]);
		return null;
	}
}
