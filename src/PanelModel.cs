/*
 * Creates pop-up panels from two prefabs: it parents each panel under the HUD, styles its title
 * and text through the FontModel, and fills in the strings. Confirmation panels also get yes, no
 * and close callbacks. PanelScript calls the matching callback on a tap and then destroys the
 * panel.
 */
using UnityEngine;

/// <summary>
/// Builds the alert and confirmation pop-ups on the HUD.
/// </summary>
public class PanelModel : MonoBehaviour
{
	public GameObject alertPanelPrefab;
	public GameObject confirmationPanelPrefab;

	/// <summary>
	/// The alert's close button is its OK button.
	/// </summary>
	public PanelScript CreateAlertPanel(string iTitle, string iText)
	{
		return CreatePanel(alertPanelPrefab, iTitle, iText);
	}

	public PanelScript CreateConfirmationPanel(PanelScript.ButtonDelegate iYesButtonDelegate, PanelScript.ButtonDelegate iNoButtonDelegate,
												PanelScript.ButtonDelegate iCloseButtonDelegate, string iTitle, string iText)
	{
		PanelScript panelScript = CreatePanel(confirmationPanelPrefab, iTitle, iText);
		panelScript.yesButtonDelegate = iYesButtonDelegate;
		panelScript.noButtonDelegate = iNoButtonDelegate;
		panelScript.closeButtonDelegate = iCloseButtonDelegate;
		return panelScript;
	}

	private PanelScript CreatePanel(GameObject iPrefab, string iTitle, string iText)
	{
		GameObject panelGO = Instantiate(iPrefab) as GameObject;
		panelGO.transform.parent = HUD.instance.transform;
		// Setting the parent keeps the world position and so changes the local one; copying the
		// prefab's local position back places the panel where the prefab was laid out relative to
		// the HUD.
		panelGO.transform.localPosition = iPrefab.transform.localPosition;

		PanelScript panelScript = panelGO.GetComponent<PanelScript>();
		FontModel fontModel = GameModel.instance.fontModel;
		fontModel.SetAlertPanelTitleFont(panelScript.title);
		fontModel.SetAlertPanelDescriptionFont(panelScript.text);
		panelScript.title.Text = iTitle;
		panelScript.text.Text = iText;
		Debug.Log("Panel: " + iTitle + " - " + iText);
		return panelScript;
	}
}
