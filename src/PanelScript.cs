using UnityEngine;

/// <summary>
/// A pop-up with a title and a text. A tap on any of its buttons calls that button's delegate, if
/// set, and closes the panel.
/// </summary>
public class PanelScript : MonoBehaviour
{
	public delegate void ButtonDelegate(PanelScript iPanelScript);

	public SpriteText title;
	public SpriteText text;
	public UIButton yesButton;
	public UIButton noButton;
	public UIButton closeButton;

	public ButtonDelegate yesButtonDelegate;
	public ButtonDelegate noButtonDelegate;
	public ButtonDelegate closeButtonDelegate;

	private void Awake()
	{
		if(yesButton != null)
		{
			yesButton.AddInputDelegate(YesButtonHandler);
		}
		if(noButton != null)
		{
			noButton.AddInputDelegate(NoButtonHandler);
		}
		if(closeButton != null)
		{
			closeButton.AddInputDelegate(CloseButtonHandler);
		}
	}

	private void YesButtonHandler(ref POINTER_INFO ptr)
	{
		ButtonTapped(ptr, yesButtonDelegate);
	}

	private void NoButtonHandler(ref POINTER_INFO ptr)
	{
		ButtonTapped(ptr, noButtonDelegate);
	}

	private void CloseButtonHandler(ref POINTER_INFO ptr)
	{
		ButtonTapped(ptr, closeButtonDelegate);
	}

	private void ButtonTapped(POINTER_INFO iPtr, ButtonDelegate iButtonDelegate)
	{
		if(iPtr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
			if(iButtonDelegate != null)
			{
				iButtonDelegate(this);
			}
			Destroy(gameObject);
		}
	}
}
