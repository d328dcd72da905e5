using UnityEngine;

public class HUD : MonoBehaviour
{
	public static HUD instance { get; private set; }

	/// <summary>
	/// Set by the main menu while it is open.
	/// </summary>
	public static bool isMainMenuOpen;

	public PanelModel panelModel;
	public Camera hudCamera;
	public GameObject openMenuButton;
	public Narrator narrator;

	private void Awake()
	{
		instance = this;
	}

	public void HideMainMenuButton()
	{
		openMenuButton.transform.localPosition = GHConst.POS_OFF_SCREEN;
	}
}
