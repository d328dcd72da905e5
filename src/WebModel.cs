using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Talks to the game's server. Answers come back on the main thread, on the first frame after they arrive.
/// </summary>
public class WebModel : MonoBehaviour
{
	public delegate void SuccessDelegate(Dictionary<string, object> iResult, object iSenderID);
	public delegate void FailureDelegate(string iErrorCode, string iErrorMessage, Dictionary<string, object> iResult, object iSenderID);

	public static WebModel instance { get; private set; }

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The result holds "server_time", the server's UTC time as ToString("o").
	/// </summary>
	public void GetServerTime(SuccessDelegate iSuccess, FailureDelegate iFailure)
	{
		StartCoroutine(SendRequest("GetServerTime", iSuccess, iFailure));
	}

	/// <summary>
	/// The result holds "notifications", the list of messages not delivered before.
	/// </summary>
	public void GetUnreadNotifications(SuccessDelegate iSuccess, FailureDelegate iFailure)
	{
		StartCoroutine(SendRequest("GetUnreadNotifications", iSuccess, iFailure));
	}

	/// <summary>
	/// The request's name is its sender ID. A null failure delegate ignores failures.
	/// </summary>
	private IEnumerator SendRequest(string iRequest, SuccessDelegate iSuccess, FailureDelegate iFailure)
	{
		GameServer.Reply reply = GameServer.Send(iRequest);
		do
		{
			yield return null;
		}
		while(!reply.isReady);

		if(reply.errorCode == null)
		{
			iSuccess(reply.result, iRequest);
		}
		else if(iFailure != null)
		{
			iFailure(reply.errorCode, reply.errorMessage, reply.result, iRequest);
		}
	}
}
