// Stand-in for the Everyplay SDK (gameplay video recording and sharing): the component on its prefab keeps
// the recording state and settings; no video is recorded and no service is reached.
using System.Collections.Generic;
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	private static Everyplay sharedInstance;

	public int maxRecordingMinutes;
	public string shownPath;
	public bool playedLastRecording;
	public Dictionary<string, object> metadata = new Dictionary<string, object>();
	private bool recording;

	/// <summary>The SDK's object from the spawned prefab, or a new one.</summary>
	public static Everyplay SharedInstance
	{
		get
		{
			if (sharedInstance == null)
			{
				sharedInstance = new GameObject("Everyplay").AddComponent<Everyplay>();
			}
			return sharedInstance;
		}
	}

	private void Awake()
	{
		sharedInstance = this;
	}

	public bool IsSupported()
	{
		return false;
	}

	public bool IsRecording()
	{
		return recording;
	}

	public void SetMaxRecordingMinutesLength(int iMinutes)
	{
		maxRecordingMinutes = iMinutes;
	}

	public void StartRecording()
	{
		recording = true;
	}

	public void StopRecording()
	{
		recording = false;
	}

	public void PlayLastRecording()
	{
		playedLastRecording = true;
	}

	public void ShowWithPath(string iPath)
	{
		shownPath = iPath;
	}

	public void SetMetadata(string iKey, object iValue)
	{
		metadata[iKey] = iValue;
	}
}
