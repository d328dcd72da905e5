/*
 * Drives one purchasable tile in the bank menu: it shows the reward amount and price for its
 * BankItemID, forwards taps to a listener, and can pulse an attached hot icon. InitScript must run
 * first; it stores the id, fills the labels with default prices, hooks the button and subscribes
 * to IAPModel's loaded event. When that event fires, the labels are refilled with the store's
 * server price. OnDestroy drops the static subscription. Pulsing runs as a coroutine started and
 * stopped by name.
 */
using UnityEngine;
using System.Collections;


public class BankMenuItemScript : MonoBehaviour 
{
	private const float REGULAR_REWARD_CHAR_SIZE = 0.11f;
	private const float CROSSOUT_REWARD_CHAR_SIZE = 0.076f;
    public SpriteText itemPrice;
    public SpriteText itemReward;
    public UIButton clickArea;
    private SpriteText bonusItemReward;
    private tk2dSprite crossoutLine;
	
    public BankItemID bankItemID = BankItemID.None;
    public delegate void BankMenuItemClickedDelegate(BankItemID iBankItemID);
    public BankMenuItemClickedDelegate bankMenuItemClickedDelegate;

	/// <summary>
	/// Local positions for the reward label; RemoveBonusAmount moves it back to REGULAR_REWARD_POS,
	/// which sits 0.055 lower than the bonus slot (0.086 - 0.031).
	/// </summary>
	private Vector3 BONUS_REWARD_POS = new Vector3(0.0628f, 0.086f, -0.05f);
	private Vector3 REGULAR_REWARD_POS = new Vector3(0.0628f, 0.031f, -0.05f);
	
    private Color COLOR_RED = new Color(1.0f, 0.0f, 0.0f, 1.0f);

    private GameObject hotIcon;
    /// <summary>
    /// Local offset applied after AddHotIcon parents the icon to this tile.
    /// </summary>
    private Vector3 HOT_ICON_POS = new Vector3(-0.19f, -0.08f, -0.05f);

    /// <summary>
    /// Call once per tile before use. The price starts from IAPModel's default formatting because
    /// store data may not be loaded yet, and IAPLoadedHandler replaces it later. Each call adds the
    /// listener again with +=.
    /// </summary>
    public void InitScript(BankItemID iBankItemID, 
            BankMenuItemClickedDelegate iBankMenuItemClickedDelegate)
	{
        bankItemID = iBankItemID;
        bool useServerPrice = false;
        UpdatePrice(useServerPrice);

        clickArea.AddInputDelegate(BankMenuItemHandler);
        bankMenuItemClickedDelegate += iBankMenuItemClickedDelegate;
        // A static event, so each tile stays referenced by IAPModel until OnDestroy removes it.
        IAPModel.iAPLoadedDelegate += IAPLoadedHandler;
    }

    private void OnDestroy()
    {
        IAPModel.iAPLoadedDelegate -= IAPLoadedHandler;
    }
    
    /// <summary>
    /// The reward reads as "x" plus the amount, so 500 becomes "x500". False shows the default
    /// price string and true asks the loaded store instance. Free ids then overwrite both labels:
    /// the reward is cleared and the price becomes the localized FREE text at size 0.12.
    /// </summary>
    public void UpdatePrice(bool iUseServerPrice)
    {
        IAPItem iapItem = ConvertToIAPItem(bankItemID);
        itemReward.Text = "x" + IAPModel.GetIAPAmount(iapItem);
        if (iUseServerPrice)
        {
            itemPrice.Text = IAPModel.instance.GetIAPFormattedPrice(iapItem);
        }
        else
        {
            itemPrice.Text = IAPModel.GetDefaultFormattedPrice(iapItem);
        }
		
		//Free items: no money is charged for them.
        if (bankItemID == BankItemID.FreeCoin)
        {
            GameModel.instance.fontModel.SetHUDStoreIconFont(itemPrice);
            itemReward.Text = "";
            itemPrice.Text = Localization.GetLocalizedString("FREE");
            itemPrice.SetCharacterSize(0.12f);
        }
        else if (bankItemID == BankItemID.FreeDiamond)
        {
            GameModel.instance.fontModel.SetHUDStoreIconFont(itemPrice);
            itemReward.Text = "";
            itemPrice.Text = Localization.GetLocalizedString("FREE");
            itemPrice.SetCharacterSize(0.12f);
        }
    }

    /// <summary>
    /// Reads the bankItemID field to pick the matching store product. Any other id, including None,
    /// FreeCoin and FreeDiamond, falls back to coins1.
    /// </summary>
    private IAPItem ConvertToIAPItem(BankItemID iBankItemID)
    {
        IAPItem iapItem = IAPItem.coins1;
        if (bankItemID == BankItemID.Coins1)
        {
            iapItem = IAPItem.coins1;
        }
        else if (bankItemID == BankItemID.Coins2)
        {
            iapItem = IAPItem.coins2;
        }
        else if (bankItemID == BankItemID.Coins3)
        {
            iapItem = IAPItem.coins3;
        }
        else if (bankItemID == BankItemID.Coins4)
        {
            iapItem = IAPItem.coins4;
        }
        else if (bankItemID == BankItemID.Coins5)
        {
            iapItem = IAPItem.coins5;
        }
        else if (bankItemID == BankItemID.Coins6)
        {
            iapItem = IAPItem.coins6;
        }
        else if (bankItemID == BankItemID.Diamonds1)
        {
            iapItem = IAPItem.diamonds1;
        }
        else if (bankItemID == BankItemID.Diamonds2)
        {
            iapItem = IAPItem.diamonds2;
        }
        else if (bankItemID == BankItemID.Diamonds3)
        {
            iapItem = IAPItem.diamonds3;
        }
        else if (bankItemID == BankItemID.Diamonds4)
        {
            iapItem = IAPItem.diamonds4;
        }
        else if (bankItemID == BankItemID.Diamonds5)
        {
            iapItem = IAPItem.diamonds5;
        }
        else if (bankItemID == BankItemID.Diamonds6)
        {
            iapItem = IAPItem.diamonds6;
        }
        return iapItem;
    }

    /// <summary>
    /// Only paid coin and diamond tiles are touched. The bonus label and the crossout line are
    /// destroyed together, with only the bonus label checked for null, and then the reward label
    /// returns to its regular position and size.
    /// </summary>
    public void RemoveBonusAmount()
    {
        if (bankItemID == BankItemID.Coins1 ||
        bankItemID == BankItemID.Coins2 ||
        bankItemID == BankItemID.Coins3 ||
        bankItemID == BankItemID.Coins4 ||
        bankItemID == BankItemID.Coins5 ||
        bankItemID == BankItemID.Coins6 ||
        bankItemID == BankItemID.Diamonds1 ||
        bankItemID == BankItemID.Diamonds2 ||
        bankItemID == BankItemID.Diamonds3 ||
        bankItemID == BankItemID.Diamonds4 ||
        bankItemID == BankItemID.Diamonds5 ||
        bankItemID == BankItemID.Diamonds6)
        {

            //Destroy bonus reward and crossout line
            if (bonusItemReward != null)
            {
                Destroy(bonusItemReward.gameObject);
                Destroy(crossoutLine.gameObject);
            }

            //Restore reward amount's original position
            itemReward.transform.localPosition = REGULAR_REWARD_POS;
            itemReward.SetCharacterSize(REGULAR_REWARD_CHAR_SIZE);
        }
    }
    
    public void AddBonusAmount()
    {
    }

    /// <summary>
    /// Null is ignored. The icon is reparented under this tile so it moves with it, then placed at
    /// HOT_ICON_POS in the tile's local space.
    /// </summary>
    public void AddHotIcon(GameObject iHotIcon)
    {
        if (iHotIcon != null)
        {
            hotIcon = iHotIcon;
            hotIcon.transform.parent = transform;
            hotIcon.transform.localPosition = HOT_ICON_POS;
        }
    }

    public void StartPulsateHotIcon()
    {
        // Stopping by name first keeps at most one pulse loop running when this is called
        // repeatedly. StopCoroutine with a string only reaches coroutines started by that name,
        // which is how both calls here start them.
        StopCoroutine("PulsateHotIconHelper");
        StartCoroutine("PulsateHotIconHelper");
    }

    public void StopPulsateHotIcon()
    {
        StopCoroutine("PulsateHotIconHelper");
    }

    /// <summary>
    /// Loops while the main menu is open. Each round scales the icon up, down and back three times
    /// at 0.25 + 0.06 + 0.01 = 0.32 s each, so 0.96 s, then waits 0.4 s, about 1.36 s per round.
    /// Closing the menu ends the coroutine, and it must be started again.
    /// </summary>
    private IEnumerator PulsateHotIconHelper()
    {
        Vector3 SCALE_UP = new Vector3(1.1f, 1.1f, 1.1f);
        Vector3 SCALE_DOWN = new Vector3(0.93f, 0.93f, 0.93f);
        Vector3 SCALE_ORIGINAL = new Vector3(1.00f, 1.00f, 1.00f);
        float DUR_UP = 0.25f;
        float DUR_DOWN = 0.06f;
        float DUR_ORIGINAL = 0.01f;
        float WAIT_NEXT_OSCIL = 0.4f;
        int OSCIL = 3;

        while (HUD.isMainMenuOpen)
        {
            if (hotIcon != null)
            {
                //Do pulsate for a few oscilation
                for (int i = 0; i < OSCIL; i++)
                {
                    GHTool.ScaleTo(hotIcon, SCALE_UP, DUR_UP);
                    // Waiting the tween's own duration lets each scale step finish before the next
                    // one begins.
                    yield return new WaitForSeconds(DUR_UP);

                    GHTool.ScaleTo(hotIcon, SCALE_DOWN, DUR_DOWN);
                    yield return new WaitForSeconds(DUR_DOWN);

                    GHTool.ScaleTo(hotIcon, SCALE_ORIGINAL, DUR_ORIGINAL);
                    yield return new WaitForSeconds(DUR_ORIGINAL);
                }

                //wait until next oscilation
                yield return new WaitForSeconds(WAIT_NEXT_OSCIL);
            }
            else
            {
                // With no icon yet it waits one frame and checks again, so an icon added later is
                // picked up.
                yield return null;
            }
        }
    }

    /// <summary>
    /// Only taps are handled, and only when a listener is registered; then the click sound plays.
    /// With internet the listener receives this tile's id. Without it an alert opens instead,
    /// titled from Localization entry 46, with body text only when the language is English.
    /// </summary>
    private void BankMenuItemHandler(ref POINTER_INFO ptr)
    {
        GameObject currObj = ptr.targetObj.gameObject;
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (bankMenuItemClickedDelegate != null)
            {
                SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);

                if (GameModel.instance.HasInternet())
                {
                    //iAP only
                    bankMenuItemClickedDelegate(bankItemID);
                }
                else
                {
                    if (GameModel.language == Language.English)
                    {
                        //Internet is required for this action.
                        HUD.instance
                            .panelModel.CreateAlertPanel(Localization.GetLocalizedString(46),
                            "Internet is requred for this action.");
                    }
                    else
                    {
                        HUD.instance
                            .panelModel.CreateAlertPanel(Localization.GetLocalizedString(46),
                            "");
                    }
                }
            }
        }
    }
     
    /// <summary>
    /// Fired by IAPModel once store data loads; swaps the default price for the server price.
    /// </summary>
    private void IAPLoadedHandler()
    {
        UpdatePrice(true);
    }
}
