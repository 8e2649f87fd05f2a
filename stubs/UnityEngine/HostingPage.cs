/*
 * Stand-in for the web page that hosts the game (not a real page): Application.ExternalCall lands
 * here. Every call is recorded; "GetAccessToken" is answered, as the page's script would, by sending
 * ReceiveAccessToken with the token setting (empty when unset) to the FacebookHook object; the
 * Kongregate stats it receives are printed.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class HostingPage
	{
		// The token the page hands out; set by the host, or by the FB_ACCESS_TOKEN environment variable.
		public static string AccessToken = Environment.GetEnvironmentVariable("FB_ACCESS_TOKEN") ?? string.Empty;

		public static readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();
		static readonly Queue<Action> replies = new Queue<Action>();

		internal static void Call(string functionName, object[] args)
		{
			Calls.Add(new KeyValuePair<string, object[]>(functionName, args));
			if (functionName == "GetAccessToken")
			{
				string token = AccessToken;
				replies.Enqueue(() =>
				{
					GameObject hook = GameObject.Find("FacebookHook");
					if (hook != null) hook.SendMessage("ReceiveAccessToken", token);
				});
			}
			else if (functionName == "kongregate.stats.submit")
				Console.WriteLine("kongregate stat " + args[0] + " = " + args[1]);
		}

		// The page answers between frames.
		internal static void Deliver()
		{
			while (replies.Count > 0) replies.Dequeue()();
		}

		internal static void Reset()
		{
			Calls.Clear();
			replies.Clear();
		}
	}
}
