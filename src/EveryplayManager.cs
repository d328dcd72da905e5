/*
 * Spawns the Everyplay prefab as a child of this object on devices that are not low-end, then
 * configures the shared Everyplay instance once with a one-minute recording cap. The static
 * methods pass recording, playback, metadata and UI calls to Everyplay.SharedInstance, each gated
 * by one of two static capability flags; StopRecording and IsRecording are not gated.
 * ConfigureEveryplay does nothing until the prefab is spawned. CanDoEveryPlay combines both flags
 * with a server switch and a minimum player level.
 */
using UnityEngine;

public class EveryplayManager : MonoBehaviour
{
	private static bool canRecordEveryplayVideo = false;
	private static bool canViewEveryplayUI = false;
	private static bool isConfigured = false;
	static bool everyplaySpawned = false;
	
	private EveryplayManager(){}
	
	public static bool recordedAtLeastOnce { get; private set; }
	
	void Start()
	{		
		// Low-end devices skip the spawn, which leaves everyplaySpawned false, so
		// ConfigureEveryplay returns at once.
		if(!GameModel.IsLowEndDevice())
		{		
			GameObject g = Instantiate(Resources.Load ("Everyplay/Everyplay")) as GameObject;
			g.transform.parent = this.gameObject.transform;
			everyplaySpawned = true;
			
			Debug.Log("Spawning Everyplay");
		}
		
		recordedAtLeastOnce = false;
		ConfigureEveryplay();
	}
	
	public static void ConfigureEveryplay()
	{
		// A call made before Start has spawned the prefab returns without setting isConfigured, so
		// a later call can still configure.
		if(isConfigured)
			return;
		if(!everyplaySpawned)
		{
			return;
		}
		
		Debug.Log("Configuring Everyplay");
		Debug.Log("Everyplay not supported on this device. Everyplay: "+Everyplay.SharedInstance.IsSupported());
				
		Everyplay.SharedInstance.SetMaxRecordingMinutesLength(1);
		isConfigured = true;
	}
	
	public static bool CanDoEveryPlay()
	{
		bool ret = false;
		
		// Returning here, before playerInfo is read, avoids a null dereference while no player
		// model is loaded.
		if(GameModel.instance.playerModel == null)
		{
			return false;
		}
		
		if(canRecordEveryplayVideo && canViewEveryplayUI && 
			GameModel.instance.serverVars.enableEveryPlay &&
			GameModel.instance.playerModel.playerInfo.GetLevel () >= GHConst.LEVEL_TO_BE_SHOWN_EVERYPLAY )
		{
			ret = true;
		}
		
		return ret;
	}

	public static void StartRecording() {
		
		if (canRecordEveryplayVideo) {
			Everyplay.SharedInstance.StartRecording();
			recordedAtLeastOnce = true;
		}
	}
	
	public static void StopRecording() {
		
		Everyplay.SharedInstance.StopRecording();
	}
	
	public static void ShowLastRecording() {
		
		if (canRecordEveryplayVideo) {
			Everyplay.SharedInstance.PlayLastRecording();
		}
	}
	
	public static void OpenEveryplay() {
		
		if (canViewEveryplayUI) {
			Everyplay.SharedInstance.ShowWithPath("/beat-the-boss-3");
		}
	}
	
	public static void SetMetadata(string key, object value) {
		
		if (canRecordEveryplayVideo) {
			Everyplay.SharedInstance.SetMetadata(key, value);
		}
	}
	
	public static bool ShowReplayButton {
		get {
			// Test mode shows the replay button even when recording is not available.
			return canRecordEveryplayVideo || GameModel.isTestMode;
		}
	}
	
	public static bool CanViewEveryplayUI {
		get {
			return canViewEveryplayUI || GameModel.isTestMode;
		}
	}
	
	public static bool Configured {
		get {
			return isConfigured;
		}
	}
	
	public static bool IsRecording {
		get {
			return Everyplay.SharedInstance.IsRecording();
		}
	}
}
