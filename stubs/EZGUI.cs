// Stand-in for the EZ GUI plug-in: text sprites, buttons with input delegates, pointer events and easing
// types. Nothing is drawn; a SpriteText keeps its text, size and font, and the host delivers taps.
using System.Collections.Generic;
using UnityEngine;

public interface IUIObject
{
	GameObject gameObject { get; }
}

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		NO_CHANGE,
		TAP,
	}

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public class EZAnimation
{
	public enum EASING_TYPE
	{
		Linear,
		Spring,
	}
}

public class SpriteText : MonoBehaviour
{
	public string text = string.Empty;
	public float characterSize = 1f;
	public SpriteFont font;
	public Material material;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void SetCharacterSize(float iSize)
	{
		characterSize = iSize;
	}

	/// <summary>The font is parsed once per definition and shared through FontStore.</summary>
	public void SetFont(TextAsset iFontDef, Material iMaterial)
	{
		font = FontStore.GetFont(iFontDef);
		material = iMaterial;
	}
}

public class UIButton : MonoBehaviour, IUIObject
{
	private readonly List<EZInputDelegate> inputDelegates = new List<EZInputDelegate>();

	public void AddInputDelegate(EZInputDelegate iDelegate)
	{
		inputDelegates.Add(iDelegate);
	}

	/// <summary>The host's part: a finger taps this button.</summary>
	public void Tap()
	{
		POINTER_INFO pointer = new POINTER_INFO();
		pointer.evt = POINTER_INFO.INPUT_EVENT.TAP;
		pointer.targetObj = this;
		foreach (EZInputDelegate inputDelegate in inputDelegates.ToArray())
		{
			inputDelegate(ref pointer);
		}
	}
}
