// Stand-in for the game server's client library (ZenmetorOn): the client's state (the signed-in
// player's id, the attributes read from the server) and its action queue.
using System;
using System.Collections.Generic;

public static class ZenmetorOnHandler
{
	public static readonly ZenmetorOnActionQueue Queue = new ZenmetorOnActionQueue();

	public static readonly ZenmetorOnData Data = new ZenmetorOnData();

	/// <summary>
	/// The signed-in player's id on the server; empty until the server gives one.
	/// </summary>
	public static string PlayerId { get; set; }
}

public class ZenmetorOnActionQueue
{
	/// <summary>
	/// Starts the action. The stand-in server answers at once, so no earlier action of its type is
	/// ever still running.
	/// </summary>
	public void StartUniqueAction<T>(T action) where T : ZenmetorOnAction
	{
		action.Start();
	}

	/// <summary>
	/// Stops listening to the action and forgets it.
	/// </summary>
	public static void UnHandleAction<T>(ref T action, Action<GameAction> handler) where T : GameAction
	{
		if (action != null)
		{
			action.OnFinish -= handler;
			action = null;
		}
	}
}

public class ZenmetorOnData
{
	private readonly Dictionary<string, CachedAttributes> _attributes = new Dictionary<string, CachedAttributes>();

	/// <summary>
	/// The attributes read last for a player, by name.
	/// </summary>
	public CachedAttributes GetCachedAttributes(string playerId)
	{
		CachedAttributes attributes;
		if (!_attributes.TryGetValue(playerId, out attributes))
		{
			attributes = new CachedAttributes();
			_attributes[playerId] = attributes;
		}
		return attributes;
	}
}

public class CachedAttributes : Dictionary<string, string>
{
	public void AddAttributes(Dictionary<string, string> attributes)
	{
		foreach (KeyValuePair<string, string> attribute in attributes)
		{
			this[attribute.Key] = attribute.Value;
		}
	}
}
