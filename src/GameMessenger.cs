/*
 * Keeps one subscriber list per message in a static dictionary shared by all callers. Send turns
 * the message name into a handler name, finds the handler by reflection on each subscriber's type
 * and calls it synchronously. A handler's exception is rethrown to the sender, so the remaining
 * subscribers are not reached.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

/// <summary>
/// The game's message bus. A message is delivered at once to each subscriber's On[MessageName]
/// method (private ones too), with the argument when the method takes one. A destroyed Unity
/// object no longer receives messages.
/// </summary>
public static class GameMessenger
{
	public enum Messages
	{
		AIDied,
		AIParked,
		BlockingFailed,
		BlockingFinished,
		BulletCameraDidntStart,
		ConditionMet,
		CurrentBlockingStarted,
		FinishAfraidTime,
		FinishPeaceTime,
		Init_LevelRootReady,
		LastBlockingComplete,
		LoadingDoTap,
		PlayerCompleteDistortWeapon,
		PlayerEndShooting,
		PlayerEndThrowGrenade,
		PlayerFallen,
		PlayerFinishedRevive,
		PlayerModelLateUpdated,
		PlayerStartArriveToVP,
		PlayerStartDistortWeapon,
		PlayerStartMoveBetweenVantagePoints,
		PlayerStartShooting,
		PlayerStartThrowGrenade,
		SetConvoyCanAttack,
		ShowWinLoseWindow,
		StartPeaceTime,
		TankGetDamage,
		WeaponInstalled
	}

	private static readonly Dictionary<Messages, List<object>> _subscribers = new Dictionary<Messages, List<object>>();

	public static void Subscribe(Messages message, object subscriber)
	{
		List<object> subscribers;
		if (!_subscribers.TryGetValue(message, out subscribers))
		{
			subscribers = new List<object>();
			_subscribers[message] = subscribers;
		}
		// A subscriber added twice is kept once, so it gets a single call per send.
		if (!subscribers.Contains(subscriber))
		{
			subscribers.Add(subscriber);
		}
	}

	public static void Unsubscribe(Messages message, object subscriber)
	{
		List<object> subscribers;
		if (_subscribers.TryGetValue(message, out subscribers))
		{
			subscribers.Remove(subscriber);
		}
	}

	public static void Send(Messages message)
	{
		Deliver(message, null, false);
	}

	public static void Send(Messages message, object argument)
	{
		Deliver(message, argument, true);
	}

	private static void Deliver(Messages message, object argument, bool hasArgument)
	{
		List<object> subscribers;
		if (!_subscribers.TryGetValue(message, out subscribers))
		{
			return;
		}
		string methodName = "On" + message;
		// Iterating a snapshot lets a handler subscribe or unsubscribe during delivery without
		// breaking the loop.
		foreach (object subscriber in subscribers.ToArray())
		{
			UnityEngine.Object unityObject = subscriber as UnityEngine.Object;
			// Unity's overloaded == reports a destroyed object as null while the reference is not;
			// such subscribers are skipped but stay in the list.
			if (!ReferenceEquals(unityObject, null) && unityObject == null)
			{
				continue;
			}
			MethodInfo method = FindHandler(subscriber.GetType(), methodName, hasArgument);
			if (method != null)
			{
				try
				{
					// E.g. Send(AIDied) to a type with only OnAIDied(object x) falls back to that
					// method, which then gets null.
					method.Invoke(subscriber, method.GetParameters().Length == 1 ? new[] { argument } : new object[0]);
				}
				catch (TargetInvocationException e)
				{
					// Rethrows the handler's own exception with its original stack trace, not the
					// reflection wrapper.
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
	}

	private static MethodInfo FindHandler(System.Type type, string name, bool hasArgument)
	{
		// The most derived type declaring any matching method wins, even over a base method with
		// the wanted parameter count.
		for (System.Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo[] methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
			if (methods.Length > 0)
			{
				return methods.FirstOrDefault(m => m.GetParameters().Length == (hasArgument ? 1 : 0)) ?? methods[0];
			}
		}
		return null;
	}
}
