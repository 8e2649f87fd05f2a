/*
 * Stand-in for the Unity engine (not the engine itself): networking without a network. Starting a
 * server or connecting sends the engine's messages to every script, Network.Instantiate
 * instantiates locally, and an RPC is recorded for the host, who may deliver it to another object.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }

	public enum NetworkDisconnection { LostConnection, Disconnected }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }

	// This player, the only one the stand-in has.
	public struct NetworkPlayer
	{
		public override string ToString() { return "0"; }
	}

	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Network.sent.Add(new Network.Sent { view = this, name = name, mode = mode, args = args });
		}
	}

	public static class Network
	{
		// One RPC call as it left this player.
		public sealed class Sent
		{
			public NetworkView view;
			public string name;
			public RPCMode mode;
			public object[] args;
		}

		internal static readonly List<Sent> sent = new List<Sent>();
		static readonly List<GameObject> instantiated = new List<GameObject>();

		public static NetworkPlayer player { get { return new NetworkPlayer(); } }

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			Object made = Object.Instantiate(prefab, position, rotation);
			instantiated.Add(made is Component ? ((Component)made).gameObject : (GameObject)made);
			return made;
		}

		public static void RemoveRPCs(NetworkPlayer player) { sent.Clear(); }

		public static void DestroyPlayerObjects(NetworkPlayer player)
		{
			foreach (GameObject go in instantiated) Object.Destroy(go);
			instantiated.Clear();
		}

		internal static void Reset()
		{
			sent.Clear();
			instantiated.Clear();
		}

		internal static void Broadcast(string message, object arg)
		{
			foreach (Component c in Engine.Components())
				if (c is MonoBehaviour) Engine.Call(c, message, arg);
		}
	}
}
