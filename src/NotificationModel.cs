using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Messages the game's server holds for the player; they are fetched at launch and on each return to the game.
/// </summary>
public class NotificationModel : MonoBehaviour
{
	public static NotificationModel instance { get; private set; }

	public List<string> unreadNotifications = new List<string>();

	void Awake()
	{
		instance = this;
	}

	public void Initialize()
	{
		unreadNotifications.Clear();
		GetUnreadNotifications();
	}

	/// <summary>
	/// Offline, the request fails and the list stays as it is.
	/// </summary>
	public void GetUnreadNotifications()
	{
		WebModel.instance.GetUnreadNotifications(UnreadNotificationsHandler, null);
	}

	private void UnreadNotificationsHandler(Dictionary<string, object> iResult, object iSenderID)
	{
		List<object> notifications = iResult["notifications"] as List<object>;
		foreach(object notification in notifications)
		{
			unreadNotifications.Add(notification as string);
		}
		if(notifications.Count > 0)
		{
			Debug.Log("Notifications: " + notifications.Count + " new, " + unreadNotifications.Count + " unread");
		}
	}
}
