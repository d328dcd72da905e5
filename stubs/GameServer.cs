// Stand-in for the game's web server, in-process: it answers "GetServerTime" from this machine's clock and
// "GetUnreadNotifications" from an in-memory inbox. A reply is ready replyDelaySeconds of wall-clock time after
// the request; while the device is offline a request fails at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameServer
{
	public class Reply
	{
		public DateTime readyTime;
		public Dictionary<string, object> result;
		public string errorCode;
		public string errorMessage;

		public bool isReady { get { return DateTime.UtcNow >= readyTime; } }
	}

	/// <summary>Round trip of each request in wall-clock seconds; 0 makes the reply ready at once.</summary>
	public static double replyDelaySeconds = 0;

	/// <summary>Messages posted and not yet delivered; each is delivered once.</summary>
	public static readonly List<string> inbox = new List<string>();

	public static void PostNotification(string iMessage)
	{
		inbox.Add(iMessage);
	}

	public static Reply Send(string iRequest)
	{
		Reply reply = new Reply();
		reply.readyTime = DateTime.UtcNow;
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			reply.errorCode = "-1";
			reply.errorMessage = "No internet";
			return reply;
		}
		reply.readyTime = reply.readyTime.AddSeconds(replyDelaySeconds);
		reply.result = new Dictionary<string, object>();
		if (iRequest == "GetServerTime")
		{
			// The request reaches the server halfway through the round trip.
			reply.result["server_time"] = DateTime.UtcNow.AddSeconds(replyDelaySeconds / 2).ToString("o");
		}
		else if (iRequest == "GetUnreadNotifications")
		{
			reply.result["notifications"] = new List<object>(inbox);
			inbox.Clear();
		}
		return reply;
	}
}
