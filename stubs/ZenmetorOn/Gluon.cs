// Stand-in for the game server (Gluon) and its client: a server on this machine that keeps the
// players and their attributes in memory and answers each request at once. It answers only while
// the device's network is reachable.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace zenmetor.Gluon
{
	public class Gluon
	{
		public static readonly Gluon Instance = new Gluon();

		private readonly Dictionary<string, Dictionary<string, string>> _players = new Dictionary<string, Dictionary<string, string>>();

		private static bool Reachable
		{
			get { return Application.internetReachability != NetworkReachability.NotReachable; }
		}

		/// <summary>
		/// Registers this device as a new player and answers with the player's id.
		/// </summary>
		public void GetPlayerId(Action<GetPlayerIdMessage> callback)
		{
			GetPlayerIdMessage message = new GetPlayerIdMessage { succeeded = Reachable };
			if (message.succeeded)
			{
				message.playerId = "player" + (_players.Count + 1);
				_players[message.playerId] = new Dictionary<string, string>();
			}
			callback(message);
		}

		/// <summary>
		/// Stores attributes of a known player (as the server's other clients do).
		/// </summary>
		public void SetAttributes(string playerId, Dictionary<string, string> attributes)
		{
			foreach (KeyValuePair<string, string> attribute in attributes)
			{
				_players[playerId][attribute.Key] = attribute.Value;
			}
		}

		/// <summary>
		/// Answers with those of the named attributes that the player has; it fails for a player the
		/// server does not know.
		/// </summary>
		public void GetAttributes(string playerId, List<string> names, Action<GetAttributesMessage> callback)
		{
			Dictionary<string, string> stored = null;
			GetAttributesMessage message = new GetAttributesMessage { response = new GetAttributesResponse() };
			message.succeeded = Reachable && playerId != null && _players.TryGetValue(playerId, out stored);
			if (message.succeeded)
			{
				foreach (string name in names)
				{
					if (stored.ContainsKey(name))
					{
						message.response.attributes[name] = stored[name];
					}
				}
			}
			callback(message);
		}
	}

	public class GetPlayerIdMessage
	{
		public bool succeeded;
		public string playerId;
	}

	public class GetAttributesMessage
	{
		public bool succeeded;
		public GetAttributesResponse response;
	}

	public class GetAttributesResponse
	{
		public Dictionary<string, string> attributes = new Dictionary<string, string>();
	}
}
