/*
 * Shows a pop-up when the player lacks coins or diamonds, offering two packages to buy and, for
 * some players, a free ad-based reward. The caller runs InitPanel to pick the packages and fill
 * the labels; Start and the LoadPanel coroutine slide the panel in and only then hook up the
 * buttons. Tap handlers either start a purchase through IAPModel, start an ad through AdsModel, or
 * notify the owner through the public delegates and destroy the panel. UpdateLanguage re-applies
 * fonts and localized labels, both at the end of InitPanel and whenever GameModel reports a
 * language change.
 */
using System;
using System.Collections;
using UnityEngine;

public class FundingPanelScript : MonoBehaviour {
	/// <summary>
	/// Each panel delegate receives the panel that raised it, so one listener can serve several
	/// panels.
	/// </summary>
	public delegate void BackgroundCloseButtonDelegate(FundingPanelScript iPanelScript);
	public delegate void CheapestButtonDelegate(FundingPanelScript iPanelScript);
	public delegate void CloseButtonDelegate(FundingPanelScript iPanelScript);
	public delegate void ValueButtonDelegate(FundingPanelScript iPanelScript);

	public UIButton closeButton;
	public UIButton cheapestButton;
	public UIButton valueButton;
	public BuyButtonScript buyButton;
	public GameObject cheapestCoinIcon;
	public GameObject cheapestDiamondIcon;
	public SpriteText cheapestPrice;
	public SpriteText cheapestReward;
	public SpriteText cheapestBuyString;
	public SpriteText cheapestDescription;
	public GameObject valueCoinIcon;
	public GameObject valueDiamondIcon;
	public SpriteText valuePrice;
	public SpriteText valueReward;
	public SpriteText valueBuyString;
	public SpriteText valueDescription;
	public SpriteText title;
	public SpriteText description;
	public UIButton backgroundCloseButton;
	public UIButton freeButton;
	public SpriteText freeDescription;
	public tk2dSprite freeCoinSprite;
	public tk2dSprite freeDiamondSprite;
	/// <summary>
	/// Both packages are chosen in InitPanel and read again by the buy handlers and
	/// AddIAPPromoPanel, so InitPanel must run before any of those.
	/// </summary>
	public IAPItem cheapPackage;
	public IAPItem valuePackage;
	public IAPConvertType iAPConvertType;
	private bool isShowingFreePackage;
	/// <summary>
	/// Set by InitPanel and read later to choose the title, the free-reward ad flow and the font
	/// set.
	/// </summary>
	private bool isDiamond;
	/// <summary>
	/// Passed unchanged to IAPModel.PurchaseIAP along with iAPConvertType on every purchase from
	/// this panel.
	/// </summary>
	public string iAPConvertNote = string.Empty;
	public UIButton iapPromoButton;
	public SpriteText iapPromoTitle;
	public SpriteText iapPromoDescription;
	public SpriteText iapPromoTimer;
	public GameObject iAPPromoPanel;
	/// <summary>
	/// Local offset of each bonus label under its reward label; see AddIAPPromoPanel.
	/// </summary>
	private Vector3 BONUS_REWARD_POS = new Vector3(0.431f, -0.059f, -0.1f);
	private Vector3 IAP_PROMO_IN_POS = new Vector3(1.2f, -0.156f, 0f);
	private Vector3 IAP_PROMO_OUT_POS = new Vector3(1.2f, 1.91f, 0f);
	private const float PROMO_MOVE_DUR = 0.2f;
	public FundingPanelScript.CloseButtonDelegate closeButtonDelegate;
	public FundingPanelScript.BackgroundCloseButtonDelegate backgroundCloseButtonDelegate;
	public FundingPanelScript.CheapestButtonDelegate cheapestButtonDelegate;
	public FundingPanelScript.ValueButtonDelegate valueButtonDelegate;

	private void Awake()
	{
		// On iPad the promo panel's resting position is higher, 2.1 instead of 1.91 on y.
		if (GameModel.IsIPad())
		{
			this.IAP_PROMO_OUT_POS = new Vector3(1.2f, 2.1f, 0f);
		}
	}

	private void Start()
	{
		// The promo panel waits at its out position until AddIAPPromoPanel moves it to
		// IAP_PROMO_IN_POS.
		this.iAPPromoPanel.transform.localPosition = this.IAP_PROMO_OUT_POS;
		// Paired with the removal in OnDestroy.
		GameModel.changedLanguageDelegate += this.UpdateLanguage;
		base.StartCoroutine(this.LoadPanel());
	}

	private void OnDestroy()
	{
		GameModel.changedLanguageDelegate -= this.UpdateLanguage;
	}

	protected IEnumerator LoadPanel()
	{
		// The panel is moved up 2 units and sprung back down over 0.5 s, ending where it started.
		base.transform.position += new Vector3(0f, 2f, 0f);
		GHTool.MoveBy(base.gameObject, new Vector3(0f, -2f, 0f), 0.5f, 0f, EZAnimation.EASING_TYPE.Spring, null, null);
		yield return new WaitForSeconds(0.5f);
		// Input delegates are added only after the slide, so taps during the 0.5 s animation reach
		// no handler.
		if (this.buyButton != null)
		{
			this.buyButton.startAnimation();
		}
		if (this.backgroundCloseButton != null)
		{
			this.backgroundCloseButton.AddInputDelegate(new EZInputDelegate(this.BackgroundCloseButtonHandler));
		}
		if (this.closeButton != null)
		{
			this.closeButton.AddInputDelegate(new EZInputDelegate(this.CloseButtonHandler));
		}
		if (this.cheapestButton != null)
		{
			this.cheapestButton.AddInputDelegate(new EZInputDelegate(this.CheapestButtonHandler));
		}
		if (this.valueButton != null)
		{
			this.valueButton.AddInputDelegate(new EZInputDelegate(this.ValueButtonHandler));
		}
		if (this.iapPromoButton != null)
		{
			this.iapPromoButton.AddInputDelegate(new EZInputDelegate(this.IapPromoButtonHandler));
		}
		if (this.freeButton != null)
		{
			this.freeButton.AddInputDelegate(new EZInputDelegate(this.FreeButtonHandler));
		}
		yield break;
	}

	/// <summary>
	/// iAmountNeeded is the shortfall; it picks the cheapest package and feeds the "Need N More!"
	/// text.
	/// </summary>
	public void InitPanel(bool iIsDiamond, float iAmountNeeded, IAPConvertType iIAPConvertType, string iIAPConversionNote)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundFail);
		this.cheapPackage = IAPItem.coins1;
		IAPItem firstItem = IAPItem.coins1;
		IAPItem lastItem = IAPItem.coins6;
		this.isDiamond = iIsDiamond;
		if (iIsDiamond)
		{
			firstItem = IAPItem.diamonds1;
			lastItem = IAPItem.diamonds6;
		}
		// Walks the enum by integer from the first to the last item of the chosen currency and
		// keeps the first package whose amount is strictly greater than the shortfall. With
		// amounts of 100 and 250, a need of 100 skips the first and picks the second. If no
		// package is larger, cheapPackage keeps IAPItem.coins1 from above.
		for (int i = (int)firstItem; i <= (int)lastItem; i++)
		{
			if (iAmountNeeded < IAPModel.GetIAPAmount((IAPItem)i))
			{
				this.cheapPackage = (IAPItem)i;
				break;
			}
		}
		// Random.value lies in [0, 1]: below 0.35 gives tier 5 (35%), 0.35 up to 0.65 gives tier 6
		// (30%), and anything else keeps tier 4 (35%).
		float roll = UnityEngine.Random.value;
		if (iIsDiamond)
		{
			this.valuePackage = IAPItem.diamonds4;
		}
		else
		{
			this.valuePackage = IAPItem.coins4;
		}
		if (roll < 0.35f)
		{
			if (iIsDiamond)
			{
				this.valuePackage = IAPItem.diamonds5;
			}
			else
			{
				this.valuePackage = IAPItem.coins5;
			}
		}
		else if (roll < 0.65f)
		{
			if (iIsDiamond)
			{
				this.valuePackage = IAPItem.diamonds6;
			}
			else
			{
				this.valuePackage = IAPItem.coins6;
			}
		}
		if (iIsDiamond)
		{
			this.SetTitle(Localization.GetLocalizedString("No Enough Diamonds"), true);
		}
		else
		{
			this.SetTitle(Localization.GetLocalizedString("No Enough Coins"), true);
		}
		// CeilToInt rounds the shortfall up, so a need of 12.3 reads "Need 13 More!".
		this.SetDescription(Localization.GetLocalizedString("Need " + Mathf.CeilToInt(iAmountNeeded) + " More!"), true);
		this.iAPConvertNote = iIAPConversionNote;
		this.iAPConvertType = iIAPConvertType;
		this.SetCheapestDescription(Localization.GetLocalizedString("Just Enough"));
		this.SetCheapestPrice(IAPModel.instance.GetIAPFormattedPrice(this.cheapPackage));
		this.SetCheapestReward(IAPModel.GetIAPAmount(this.cheapPackage) + string.Empty);
		this.SetValueDescription(Localization.GetLocalizedString("Best Value"));
		this.SetValuePrice(IAPModel.instance.GetIAPFormattedPrice(this.valuePackage));
		this.SetValueReward(IAPModel.GetIAPAmount(this.valuePackage) + string.Empty);
		this.SetBuy(Localization.GetLocalizedString("BUY"));
		// SetIcon moves icons by a relative offset, so calling InitPanel twice on one panel moves
		// them twice.
		this.SetIcon(iIsDiamond);
		// Only players for whom IsACheapPlayer is true see the free option, with the sprite that
		// matches the currency; for everyone else the free button's parent is hidden.
		if (GameModel.instance.playerModel.playerInfo.IsACheapPlayer())
		{
			if (iIsDiamond)
			{
				this.freeCoinSprite.gameObject.SetActive(false);
				this.freeDiamondSprite.gameObject.SetActive(true);
			}
			else
			{
				this.freeCoinSprite.gameObject.SetActive(true);
				this.freeDiamondSprite.gameObject.SetActive(false);
			}
		}
		else
		{
			this.freeButton.transform.parent.gameObject.SetActive(false);
		}
		// Replaces the title, buy and description labels set above with id-based lookups in the
		// current fonts; only the description text survives, as UpdateLanguage puts it back.
		this.UpdateLanguage(GameModel.language);
	}

	private void CloseButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// The listener runs before Destroy, and Unity destroys the object at the end of the
			// frame, so the listener still gets a usable panel.
			if (this.closeButtonDelegate != null)
			{
				this.closeButtonDelegate(this);
			}
			SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
			if (base.gameObject != null)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	private void BackgroundCloseButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (this.backgroundCloseButtonDelegate != null)
			{
				this.backgroundCloseButtonDelegate(this);
			}
			// Unlike the close button, this path plays no click sound.
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void CheapestButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
			// The panel stays open after a purchase starts; closing it is left to the close
			// buttons or the listeners.
			IAPModel.instance.PurchaseIAP(this.cheapPackage, this.iAPConvertType, this.iAPConvertNote);
		}
	}

	private void ValueButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
			IAPModel.instance.PurchaseIAP(this.valuePackage, this.iAPConvertType, this.iAPConvertNote);
		}
	}

	private void FreeButtonHandler(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
			// The ad flow follows the currency stored by InitPanel.
			if (!this.isDiamond)
			{
				AdsModel.instance.DoNextFreeCoinAds();
			}
			else
			{
				AdsModel.instance.DoNextFreeDiamondAds();
			}
		}
	}

	public void SetTitle(string iString, bool iUpdatePosition)
	{
		this.title.Text = iString;
	}

	public void SetDescription(string iDescription, bool iUpdatePosition)
	{
		this.description.Text = iDescription;
	}

	public void SetBuy(string iText)
	{
		this.cheapestBuyString.Text = iText;
		this.valueBuyString.Text = iText;
	}

	/// <summary>
	/// Z offsets accumulate on each call, and reward fonts switch to the coin or diamond set; any
	/// null reference is skipped.
	/// </summary>
	public void SetIcon(bool iIsDiamond)
	{
		FontModel fontModel = GameModel.instance.fontModel;
		if (iIsDiamond)
		{
			if (this.cheapestDiamondIcon != null)
			{
				this.cheapestDiamondIcon.transform.localPosition += new Vector3(0f, 0f, -0.02f);
			}
			if (this.valueDiamondIcon != null)
			{
				this.valueDiamondIcon.transform.localPosition += new Vector3(0f, 0f, -0.02f);
			}
			if (this.cheapestReward != null)
			{
				this.cheapestReward.SetFont(fontModel.diamondFont, fontModel.diamondMaterial);
			}
			if (this.valueReward != null)
			{
				this.valueReward.SetFont(fontModel.diamondFont, fontModel.diamondMaterial);
			}
		}
		else
		{
			if (this.cheapestCoinIcon != null)
			{
				this.cheapestCoinIcon.transform.localPosition += new Vector3(0f, 0f, -0.02f);
			}
			if (this.valueCoinIcon != null)
			{
				this.valueCoinIcon.transform.localPosition += new Vector3(0f, 0f, -0.02f);
			}
			if (this.cheapestReward != null)
			{
				this.cheapestReward.SetFont(fontModel.coinFont, fontModel.coinMaterial);
			}
			if (this.valueReward != null)
			{
				this.valueReward.SetFont(fontModel.coinFont, fontModel.coinMaterial);
			}
		}
	}

	public void SetCheapestDescription(string iText)
	{
		this.cheapestDescription.Text = iText;
	}

	public void SetCheapestPrice(string iText)
	{
		this.cheapestPrice.Text = iText;
	}

	public void SetCheapestReward(string iText)
	{
		this.cheapestReward.Text = iText;
	}

	public void SetValueDescription(string iText)
	{
		this.valueDescription.Text = iText;
	}

	public void SetValuePrice(string iText)
	{
		this.valuePrice.Text = iText;
	}

	public void SetValueReward(string iText)
	{
		this.valueReward.Text = iText;
	}

	public void AddIAPPromoPanel()
	{
		// Slides the promo panel in over PROMO_MOVE_DUR seconds.
		GHTool.MoveTo(this.iAPPromoPanel, this.IAP_PROMO_IN_POS, PROMO_MOVE_DUR);
		base.StartCoroutine(this.StartTimer());
		// Pass 0 adds a bonus label to the value package and pass 1 adds one to the cheapest
		// package.
		for (int i = 0; i < 2; i++)
		{
			GameObject rewardObject = null;
			IAPItem item = IAPItem.coins6;
			if (i == 0)
			{
				rewardObject = this.valueReward.gameObject;
				item = this.valuePackage;
			}
			else if (i == 1)
			{
				rewardObject = this.cheapestReward.gameObject;
				item = this.cheapPackage;
			}
			// The prefab is loaded on each pass; if it or its SpriteText is missing, that pass
			// adds nothing.
			GameObject prefab = Resources.Load("Misc/IapBonusRewardTextPrefab") as GameObject;
			if (prefab != null)
			{
				GameObject bonusObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
				SpriteText bonusText = bonusObject.GetComponent<SpriteText>();
				if (bonusText != null)
				{
					// Shows only the extra amount: a 500 package with a promotion multiplier of 2
					// shows "+500". A multiplier of 1 shows "+0".
					bonusText.Text = "+" + IAPModel.GetIAPAmount(item) * (IAPModel.instance.GetIAPPromotionMultiplier() - 1f);
					// Parented to the reward label so it follows that label; calling
					// AddIAPPromoPanel again adds another label to each package.
					bonusText.transform.parent = rewardObject.transform;
					bonusText.transform.localPosition = this.BONUS_REWARD_POS;
				}
			}
		}
	}

	private IEnumerator StartTimer()
	{
		yield return null;
		yield break;
	}

	private void IapPromoButtonHandler(ref POINTER_INFO ptr)
	{
	}

	private void UpdateLanguage(Language iLanguage)
	{
		// Texts are cleared before the fonts are swapped, so old strings are never drawn in the
		// new language's font. The description has no id, so its text is put back afterwards.
		string descriptionText = this.description.Text;
		this.title.Text = string.Empty;
		this.description.Text = string.Empty;
		this.cheapestBuyString.Text = string.Empty;
		this.cheapestDescription.Text = string.Empty;
		this.valueBuyString.Text = string.Empty;
		this.valueDescription.Text = string.Empty;
		this.freeDescription.Text = string.Empty;
		FontModel fontModel = GameModel.instance.fontModel;
		fontModel.SetAlertPanelTitleFont(this.title);
		fontModel.SetAlertPanelDescriptionFont(this.description);
		fontModel.SetFundingPanelBuyButtonFont(this.cheapestBuyString);
		fontModel.SetFundingPanelCheapestBuyDescriptionFont(this.cheapestDescription);
		fontModel.SetFundingPanelBuyButtonFont(this.valueBuyString);
		fontModel.SetFundingPanelValueBuyDescriptionFont(this.valueDescription);
		fontModel.SetFundingPanelFreeFont(this.freeDescription);
		// Uses isDiamond, so a language change before InitPanel shows the coin title.
		if (this.isDiamond)
		{
			this.title.Text = Localization.GetLocalizedString(62);
		}
		else
		{
			this.title.Text = Localization.GetLocalizedString(58);
		}
		this.description.Text = descriptionText;
		this.cheapestBuyString.Text = Localization.GetLocalizedString(192);
		this.cheapestDescription.Text = Localization.GetLocalizedString(60);
		this.valueBuyString.Text = Localization.GetLocalizedString(192);
		this.valueDescription.Text = Localization.GetLocalizedString(61);
		this.freeDescription.Text = Localization.GetLocalizedString(126);
	}
}
