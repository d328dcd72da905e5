using UnityEngine;

/// <summary>
/// The fonts of the game. Every text not drawn in the coin or diamond font uses the main font.
/// </summary>
public class FontModel : MonoBehaviour
{
	public TextAsset coinFont;
	public TextAsset diamondFont;
	public TextAsset mainFont;
	public Material coinMaterial;
	public Material diamondMaterial;
	public Material mainMaterial;

	public void SetIntroFont(SpriteText iText)
	{
		SetMainFont(iText);
	}

	public void SetHUDStoreIconFont(SpriteText iText)
	{
		SetMainFont(iText);
	}

	public void SetAlertPanelTitleFont(SpriteText iText)
	{
		SetMainFont(iText);
	}

	public void SetAlertPanelDescriptionFont(SpriteText iText)
	{
		SetMainFont(iText);
	}

	public void SetFundingPanelBuyButtonFont(SpriteText iText)
	{
		SetMainFont(iText);
	}

	public void SetFundingPanelCheapestBuyDescriptionFont(SpriteText iText)
	{
		SetMainFont(iText);
	}

	public void SetFundingPanelValueBuyDescriptionFont(SpriteText iText)
	{
		SetMainFont(iText);
	}

	public void SetFundingPanelFreeFont(SpriteText iText)
	{
		SetMainFont(iText);
	}

	private void SetMainFont(SpriteText iText)
	{
		iText.SetFont(mainFont, mainMaterial);
	}
}
