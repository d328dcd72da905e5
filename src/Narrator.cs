using UnityEngine;

/// <summary>
/// The boss's narrator. Messages go to the console.
/// </summary>
public class Narrator : MonoBehaviour
{
	public string currentMessage { get; private set; }

	public void PlayMessage(string iMessage)
	{
		currentMessage = iMessage;
		Debug.Log("Narrator: " + iMessage);
	}

	public void DoIntroTutorialSequence()
	{
		PlayMessage("Grab the boss and throw him around to earn coins!");
		GameModel.instance.narratorModel.introTutorialDone = true;
	}
}
