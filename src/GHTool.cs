using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public static class GHTool
{
	#region Tweens
	/// <summary>
	/// Moves or scales its object frame by frame and ends exactly on the target. One per kind on an
	/// object; a new tween of the same kind replaces the running one.
	/// </summary>
	private abstract class Tween : MonoBehaviour
	{
		public Vector3 target;
		public bool isRelative;
		public float duration;
		public float delay;
		public bool isSpring;
		public GameObject callbackTarget;
		public string callbackMessage;
		public bool isRunning;
		public float elapsed;
		private Vector3 from;

		protected abstract Vector3 value { get; set; }

		private void Update()
		{
			if(!isRunning)
			{
				return;
			}
			if(delay > 0f)
			{
				delay -= Time.deltaTime;
				return;
			}
			// The start is taken when the tween begins moving, so a relative move counts from there.
			if(elapsed < 0f)
			{
				from = value;
				if(isRelative)
				{
					target += from;
				}
				elapsed = 0f;
			}

			elapsed += Time.deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			if(isSpring)
			{
				// Ease out with an overshoot past the target before settling on it.
				t -= 1f;
				t = t * t * (2.70158f * t + 1.70158f) + 1f;
			}
			value = from + (target - from) * t;

			if(elapsed >= duration)
			{
				value = target;
				isRunning = false;
				if(callbackTarget != null && callbackMessage != null)
				{
					callbackTarget.SendMessage(callbackMessage);
				}
			}
		}
	}

	private class MoveTween : Tween
	{
		protected override Vector3 value
		{
			get { return transform.localPosition; }
			set { transform.localPosition = value; }
		}
	}

	private class ScaleTween : Tween
	{
		protected override Vector3 value
		{
			get { return transform.localScale; }
			set { transform.localScale = value; }
		}
	}

	private static void StartTween<T>(GameObject iGameObject, Vector3 iTarget, bool iIsRelative, float iDuration, float iDelay,
										bool iIsSpring, GameObject iCallbackTarget, string iCallbackMessage) where T : Tween
	{
		T tween = iGameObject.GetComponent<T>();
		if(tween == null)
		{
			tween = iGameObject.AddComponent<T>();
		}
		tween.target = iTarget;
		tween.isRelative = iIsRelative;
		tween.duration = iDuration;
		tween.delay = iDelay;
		tween.isSpring = iIsSpring;
		tween.callbackTarget = iCallbackTarget;
		tween.callbackMessage = iCallbackMessage;
		tween.elapsed = -1f;
		tween.isRunning = true;
	}

	public static void MoveTo(GameObject iGameObject, Vector3 iLocalTarget, float iDuration)
	{
		StartTween<MoveTween>(iGameObject, iLocalTarget, false, iDuration, 0f, false, null, null);
	}

	public static void MoveBy(GameObject iGameObject, Vector3 iOffset, float iDuration, float iDelay, EZAnimation.EASING_TYPE iEasingType,
								GameObject iCallbackTarget, string iCallbackMessage)
	{
		StartTween<MoveTween>(iGameObject, iOffset, true, iDuration, iDelay, iEasingType == EZAnimation.EASING_TYPE.Spring, iCallbackTarget, iCallbackMessage);
	}

	public static void ScaleTo(GameObject iGameObject, Vector3 iLocalScale, float iDuration)
	{
		StartTween<ScaleTween>(iGameObject, iLocalScale, false, iDuration, 0f, false, null, null);
	}
	#endregion

	#region Strings
	public static string ReplaceStringInString(string iString, string iOldString, string iNewString)
	{
		return iString.Replace(iOldString, iNewString);
	}

	/// <summary>
	/// Shows a time of day, e.g. 3 hours as "3:00 AM".
	/// </summary>
	public static string ShowTimeSpanHoursMinutesAMPM(TimeSpan iTimeSpan)
	{
		return (DateTime.MinValue + iTimeSpan).ToString("h:mm tt", CultureInfo.InvariantCulture);
	}
	#endregion

	#region Dictionary Getters
	/// <summary>
	/// Each getter returns the type's default when the dictionary is null or the key is missing.
	/// </summary>
	private static object GetValueFromDict(string iKey, Dictionary<string, object> iDict)
	{
		object value = null;
		if(iDict != null)
		{
			iDict.TryGetValue(iKey, out value);
		}
		return value;
	}

	public static bool GetBoolFromDict(string iKey, Dictionary<string, object> iDict)
	{
		object value = GetValueFromDict(iKey, iDict);
		return value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
	}

	public static float GetFloatFromDict(string iKey, Dictionary<string, object> iDict)
	{
		object value = GetValueFromDict(iKey, iDict);
		return value == null ? 0f : Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}

	public static int GetIntFromDict(string iKey, Dictionary<string, object> iDict)
	{
		object value = GetValueFromDict(iKey, iDict);
		return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Reads a date saved with ToString("o"); DateTime.MinValue when missing.
	/// </summary>
	public static DateTime GetDateTimeFromDict(string iKey, Dictionary<string, object> iDict)
	{
		object value = GetValueFromDict(iKey, iDict);
		if(value == null)
		{
			return DateTime.MinValue;
		}
		return DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
	}
	#endregion

	public static void CancelAllLocalNotifications()
	{
		LocalNotifications.CancelAll();
	}
}
