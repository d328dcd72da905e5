// Stand-in for the 2D Toolkit plug-in: sprites (nothing is drawn) and buttons that the host presses.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
}

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton iSource);

	public Camera viewCamera;
	public event ButtonHandlerDelegate ButtonPressedEvent;

	/// <summary>The host's part: a finger presses this button.</summary>
	public void Press()
	{
		if (ButtonPressedEvent != null)
		{
			ButtonPressedEvent(this);
		}
	}
}
