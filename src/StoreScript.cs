/*
 * Drives the store panel: it shows the selected upgrade's name, description, price and progress,
 * lets the player buy a point of it with saved coins, and credits coins bought through Android
 * in-app billing. Start only looks up the UI objects and registers itself with GameManager;
 * layout, the price labels and the billing handlers are set up on the first Update after
 * GameManager.ItemsManager exists, since they read item data. Each Select method goes through
 * SetItem, which records _selectedItemType, so Buy and RefreshValues act on the item selected
 * last. The coin balance lives in PlayerPrefs and is read again on each refresh.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class StoreScript : MonoBehaviour
{
    private UIPanelManager _panelManager;
    private SpriteText _coinsLabel;
    private SpriteText _itemDescLabel;
    private SpriteText _itemNameLabel;
    private SpriteText _priceLabel;
    private PackedSprite _itemImage;
    private UIProgressBar _progressBar;
    private PackedSprite _coin;
    private UISlider _slider;
    private UIButton _buyButton;
    private UIButton _backButton;
    private UIButton _getCoinsButton;
    private UIScrollList _scrollList;

    /// <summary>
    /// Stays true until the one-time setup in Update has run; OnEnable checks it so prices are not
    /// refreshed before _prices is filled.
    /// </summary>
    private bool _firstUpdate = true;
    /// <summary>
    /// These two flags are set by GoToBabyMode and GoToHardMode and consumed on the next Update,
    /// which then applies the selection.
    /// </summary>
    private bool _selectBabyModeNextUpdate = false;
    private bool _selectHardModeNextUpdate = false;
    private PackedSprite _info;
    /// <summary>
    /// Makes the scroll-list intro run only on the first enable after setup.
    /// </summary>
    private bool _doneAutoScroll = false;

    /// <summary>
    /// While true, Update slides the scroll list from 1 toward 0 by 0.01 per frame.
    /// </summary>
    private bool AutoScroll
    {
        get;
        set;
    }

    /// <summary>
    /// The item shown in the info panel; Buy and RefreshValues use it.
    /// </summary>
    private ItemType _selectedItemType = ItemType.OneMoreLive;
    /// <summary>
    /// Price label for each item type in the scroll list; stays empty until the first-update setup
    /// fills it.
    /// </summary>
    private IDictionary<ItemType, SpriteText> _prices = new Dictionary<ItemType, SpriteText>();

    void Start()
    {
        // Objects are found by name under the parent transform and under the Info child, so a
        // renamed or missing object leaves a null here that throws on GetComponent or later use.
        _panelManager = GameObject.Find("PanelManager").GetComponent<UIPanelManager>();
        _info = transform.parent.FindChild("Info").GetComponent<PackedSprite>();
        _coinsLabel = transform.parent.FindChild("CoinsLabel").GetComponent<SpriteText>();
        _itemDescLabel = _info.transform.FindChild("ItemDescLabel").GetComponent<SpriteText>();
        _itemNameLabel = _info.transform.FindChild("ItemNameLabel").GetComponent<SpriteText>();
        _priceLabel = _info.transform.FindChild("PriceLabel").GetComponent<SpriteText>();
        _itemImage = _info.transform.FindChild("ItemImage").GetComponent<PackedSprite>();
        _progressBar = _info.transform.FindChild("ProgressBar").GetComponent<UIProgressBar>();
        _coin = _info.transform.FindChild("Coin").GetComponent<PackedSprite>();
        _buyButton = _info.transform.FindChild("BuyButton").GetComponent<UIButton>();
        _slider = transform.parent.FindChild("Slider").GetComponent<UISlider>();
        _scrollList = transform.parent.FindChild("ScrollList").GetComponent<UIScrollList>();
        _backButton = transform.parent.FindChild("BackButton").GetComponent<UIButton>();
        _getCoinsButton = transform.parent.FindChild("GetCoinsButton").GetComponent<UIButton>();

        GameManager.StoreScript = this;
    }

    void Update()
    {
        // Escape is the Android back key in Unity; the back sound plays even when Back does
        // nothing because GameManager.CanBack is false.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
            GameManager.FX_ButtonBack.Play();
        }

        // Setup waits for GameManager.ItemsManager, since SelectOneMoreLive and RefreshPrices read
        // items from it.
        if(_firstUpdate && GameManager.ItemsManager != null)
        {
            _firstUpdate = false;

            // X positions come from the screen width; with ScreenWidth 800 the back button sits at
            // (-400 + 60) / 2 - 60 = -230, the info panel at (60 + 400) / 2 - 60 = 170 and the
            // get-coins button at (-22 + 400) / 2 + 22 = 211.
            _backButton.transform.localPosition = new Vector3((-(GameManager.ScreenWidth / 2) + 60) / 2 - 60, _backButton.transform.localPosition.y, _backButton.transform.localPosition.z);
            _info.transform.localPosition = new Vector3((60 + GameManager.ScreenWidth / 2) / 2 - 60, _info.transform.localPosition.y, _info.transform.localPosition.z);
            _getCoinsButton.transform.localPosition = new Vector3((-22 + GameManager.ScreenWidth / 2) / 2 + 22, _getCoinsButton.transform.localPosition.y, _getCoinsButton.transform.localPosition.z);
            // The slider goes to the right edge: this object's x plus half the screen width,
            // pulled in by 40% of the slider's height.
            _slider.transform.position = new Vector3(transform.position.x + GameManager.ScreenWidth / 2 - _slider.height * 0.4f, _slider.transform.position.y, 0);

            SelectOneMoreLive();

            _prices[ItemType.OneMoreLive] = GameObject.Find("OneMoreLivePrice").GetComponent<SpriteText>();
            _prices[ItemType.MoreTong] = GameObject.Find("MoreTongPrice").GetComponent<SpriteText>();
            _prices[ItemType.MoreInvincibleProbability] = GameObject.Find("MoreInvincibleProbabilityPrice").GetComponent<SpriteText>();
            _prices[ItemType.MoreInvincibleTime] = GameObject.Find("MoreInvincibleTimePrice").GetComponent<SpriteText>();
            _prices[ItemType.MoreHourglassProbability] = GameObject.Find("MoreHourglassProbabilityPrice").GetComponent<SpriteText>();
            _prices[ItemType.MoreHourglassTime] = GameObject.Find("MoreHourglassTimePrice").GetComponent<SpriteText>();
            _prices[ItemType.BabyMode] = GameObject.Find("BabyModePrice").GetComponent<SpriteText>();
            _prices[ItemType.HardMode] = GameObject.Find("HardModePrice").GetComponent<SpriteText>();

            RefreshPrices();

            // The billing handlers are added inside the one-time block, so this instance
            // subscribes once and each purchase event is handled once.
            IABAndroidManager.purchaseSucceededEvent += CoinsPurchaseSucceeded;
            IABAndroidManager.purchaseFailedEvent += CoinsPurchaseFailed;
        }

        // A mode requested through GoToBabyMode or GoToHardMode is applied here: the list jumps to
        // position 1, then the mode is selected.
        if(_selectBabyModeNextUpdate)
        {
            _selectBabyModeNextUpdate = false;
            _scrollList.ScrollPosition = 1;
            SelectBabyMode();
        }

        if (_selectHardModeNextUpdate)
        {
            _selectHardModeNextUpdate = false;
            _scrollList.ScrollPosition = 1;
            SelectHardMode();
        }

        // Starting from 1, the auto-scroll reaches 0 after 100 frames.
        if (AutoScroll)
        {
            _scrollList.ScrollPosition -= 0.01f;
            if(_scrollList.ScrollPosition <= 0)
            {
                AutoScroll = false;
            }
        }
    }

    /// <summary>
    /// Coins are refreshed on each enable; prices and the one-time auto-scroll only after the
    /// first-update setup, because _prices is empty before it.
    /// </summary>
    private void OnEnable()
    {
        RefreshCoins();

        if (!_firstUpdate)
        {
            RefreshPrices();
            if(!_doneAutoScroll)
            {
                _doneAutoScroll = true;
                AutoScroll = true;

                if(_scrollList == null)
                {
                    _scrollList = transform.parent.FindChild("ScrollList").GetComponent<UIScrollList>();
                }
                _scrollList.ScrollPosition = 1;
            }
        }
    }


    /// <summary>
    /// Billing callback: maps the product ID to a coin amount and logs the purchase, sets the
    /// no-ads flag, adds the coins to the saved balance and saves, refreshes the labels, then
    /// queues a success popup with the amount and plays the coin sound.
    /// </summary>
    public void CoinsPurchaseSucceeded(string productId)
    {
        // add coins
        int coins;
        switch (productId)
        {
            case "coinspackage01":
                coins = 5000;
                Google.analytics.logEvent("Store", "Coins", "Buy", "CoinsPackage01", 1);
                break;
            case "coinspackage02":
                coins = 26000;
                Google.analytics.logEvent("Store", "Coins", "Buy", "CoinsPackage02", 1);
                break;
            case "coinspackage03":
                coins = 105000;
                Google.analytics.logEvent("Store", "Coins", "Buy", "CoinsPackage03", 1);
                break;
            // An unknown product ID is logged and credited 1 coin; the no-ads flag below is still
            // set.
            default:
                UnityEngine.Debug.Log("produto nÃ£o cadastrado:" + productId);
                coins = 1;
                break;
        }

        // no more ads
        PlayerPrefs.SetInt(PlayerPrefsKeys.HasNoAds.ToString(), 1);


        // For example, a saved balance of 1200 plus coinspackage01 gives 6200.
        var actual = PlayerPrefs.GetInt(PlayerPrefsKeys.Coins.ToString(), 0);
        actual = actual + coins;
        PlayerPrefs.SetInt(PlayerPrefsKeys.Coins.ToString(), actual);
        PlayerPrefs.Save();
        RefreshCoins();
        RefreshPrices();

        // The popup text is a format string that receives the credited coin amount.
        var content = String.Format(Strings.Get(StringsKeys.PurchaseSuccededContent), coins);
        GameManager.PopupScript.EnqueueShow(new PopupItem(Strings.Get(StringsKeys.PurchaseSuccededTitle), content, null));

        GameManager.FX_CoinsOk.PlayFX();
    }

    /// <summary>
    /// Only shows a failure popup; the product ID is not used and nothing is saved.
    /// </summary>
    public void CoinsPurchaseFailed(string productId)
    {
        GameManager.PopupScript.EnqueueShow(new PopupItem(Strings.Get(StringsKeys.PurchaseFailedTitle),  Strings.Get(StringsKeys.PurchaseFailedContent), null));
    }

    public void GoToBabyMode()
    {
        // The selection itself waits for the next Update, through the flag, after BringIn has been
        // called for the store panel.
        _selectBabyModeNextUpdate = true;
        _panelManager.BringIn("StorePanel", UIPanelManager.MENU_DIRECTION.MENU_LEFT);
    }

    public void GoToHardMode()
    {
        _selectHardModeNextUpdate = true;
        _panelManager.BringIn("StorePanel", UIPanelManager.MENU_DIRECTION.MENU_LEFT);
    }

    /// <summary>
    /// Returns to the panel name saved under BackFromStore by the screen that opened the store, or
    /// TitlePanel if none was saved; nothing happens while GameManager.CanBack is false.
    /// </summary>
    public void Back()
    {
        if (GameManager.CanBack)
        {
            var fromScreen = PlayerPrefs.GetString(PlayerPrefsKeys.BackFromStore.ToString(), "TitlePanel");
            _panelManager.BringIn(fromScreen, UIPanelManager.MENU_DIRECTION.MENU_RIGHT);
        }
    }

    public void RefreshCoins()
    {
        // Unity calls OnEnable before Start, so the label can still be unset when RefreshCoins
        // runs.
        if (_coinsLabel != null)
        {
            _coinsLabel.Text = PlayerPrefs.GetInt(PlayerPrefsKeys.Coins.ToString(), 0).ToString();
        }
    }

    /// <summary>
    /// Each Select method follows the same steps: play the item's picture animation, load the item
    /// into the info panel through SetItem, move the light effect onto the item's button if the
    /// effect exists, then move the scroll position up by 0.01 and back down.
    /// </summary>
    public void SelectBabyMode()
    {
        _itemImage.PlayAnim("baby");

        var item = GameManager.ItemsManager.Items[ItemType.BabyMode];
        SetItem(item);

        var lightEffect = GameObject.Find("LightEffect");
        if(lightEffect != null)
        {
            lightEffect.transform.position = GameObject.Find("BabyModeButton").transform.position;
            lightEffect.GetComponent<PackedSprite>().PlayAnim("idle");
        }

        _scrollList.ScrollPosition += 0.01f;
        _scrollList.ScrollPosition -= 0.01f;
    }

    public void SelectHardMode()
    {
        _itemImage.PlayAnim("hard");

        var item = GameManager.ItemsManager.Items[ItemType.HardMode];
        SetItem(item);

        var lightEffect = GameObject.Find("LightEffect");
        if (lightEffect != null)
        {
            lightEffect.transform.position = GameObject.Find("HardModeButton").transform.position;
            lightEffect.GetComponent<PackedSprite>().PlayAnim("idle");
        }

        _scrollList.ScrollPosition += 0.01f;
        _scrollList.ScrollPosition -= 0.01f;
    }

    public void SelectCoins0()
    {

    }
    public void SelectCoins1()
    {

    }
    public void SelectCoins2()
    {

    }

    public void SelectMoreHourglassProbability()
    {
        _itemImage.PlayAnim("hourglassprob");

        var item = GameManager.ItemsManager.Items[ItemType.MoreHourglassProbability];
        SetItem(item);

        var lightEffect = GameObject.Find("LightEffect");
        if (lightEffect != null)
        {
            lightEffect.transform.position = GameObject.Find("MoreHourglassProbabilityButton").transform.position;
            lightEffect.GetComponent<PackedSprite>().PlayAnim("idle");
        }

        _scrollList.ScrollPosition += 0.01f;
        _scrollList.ScrollPosition -= 0.01f;
    }

    public void SelectMoreHourglassTime()
    {
        _itemImage.PlayAnim("hourglasstime");

        var item = GameManager.ItemsManager.Items[ItemType.MoreHourglassTime];
        SetItem(item);

        var lightEffect = GameObject.Find("LightEffect");
        if (lightEffect != null)
        {
            lightEffect.transform.position = GameObject.Find("MoreHourglassTimeButton").transform.position;
            lightEffect.GetComponent<PackedSprite>().PlayAnim("idle");
        }

        _scrollList.ScrollPosition += 0.01f;
        _scrollList.ScrollPosition -= 0.01f;
    }

    public void SelectMoreInvincibleProbability()
    {
        _itemImage.PlayAnim("starprob");

        var item = GameManager.ItemsManager.Items[ItemType.MoreInvincibleProbability];
        SetItem(item);

        var lightEffect = GameObject.Find("LightEffect");
        if (lightEffect != null)
        {
            lightEffect.transform.position = GameObject.Find("MoreInvincibleProbabilityButton").transform.position;
            lightEffect.GetComponent<PackedSprite>().PlayAnim("idle");
        }

        _scrollList.ScrollPosition += 0.01f;
        _scrollList.ScrollPosition -= 0.01f;
    }
    public void SelectMoreInvincibleTime()
    {
        _itemImage.PlayAnim("startime");

        var item = GameManager.ItemsManager.Items[ItemType.MoreInvincibleTime];
        SetItem(item);

        var lightEffect = GameObject.Find("LightEffect");
        if (lightEffect != null)
        {
            lightEffect.transform.position = GameObject.Find("MoreInvincibleTimeButton").transform.position;
            lightEffect.GetComponent<PackedSprite>().PlayAnim("idle");
        }

        _scrollList.ScrollPosition += 0.01f;
        _scrollList.ScrollPosition -= 0.01f;
    }

    public void SelectMoreTong()
    {
        _itemImage.PlayAnim("tongue");

        var item = GameManager.ItemsManager.Items[ItemType.MoreTong];
        SetItem(item);

        var lightEffect = GameObject.Find("LightEffect");
        if (lightEffect != null)
        {
            lightEffect.transform.position = GameObject.Find("MoreTongButton").transform.position;
            lightEffect.GetComponent<PackedSprite>().PlayAnim("idle");
        }

        _scrollList.ScrollPosition += 0.01f;
        _scrollList.ScrollPosition -= 0.01f;
    }

    public void SelectOneMoreLive()
    {
        _itemImage.PlayAnim("life");

        var item = GameManager.ItemsManager.Items[ItemType.OneMoreLive];
        SetItem(item);

        var lightEffect = GameObject.Find("LightEffect");
        if(lightEffect != null)
        {
            lightEffect.transform.position = GameObject.Find("OneMoreLiveButton").transform.position;
            lightEffect.GetComponent<PackedSprite>().PlayAnim("idle");
        }

        _scrollList.ScrollPosition += 0.01f;
        _scrollList.ScrollPosition -= 0.01f;
    }

    /// <summary>
    /// Fills the info panel from an item and makes it the selected one.
    /// </summary>
    private void SetItem(Item item)
    {
        // The float cast avoids integer division: 2 of 5 points gives 0.4 rather than 0.
        _progressBar.Value = (float)item.Points / item.MaxPoints; 
        _itemDescLabel.Text = item.Description;
        _itemNameLabel.Text = item.Name;
        _priceLabel.Text = item.Price.ToString();
        _selectedItemType = item.ItemType;

        // A fully upgraded item disables the coin sprite and the buy button; otherwise both are
        // enabled again, since a previous selection may have disabled them.
        if(item.Points == item.MaxPoints)
        {
            _coin.enabled = false;
            _buyButton.enabled = false;
        }
        else
        {
            _coin.enabled = true;
            _buyButton.enabled = true;
        }
    }

    public void PayToMaximize()
    {
    }

    /// <summary>
    /// Buys one point of the selected item. Items without a price are skipped. If the saved balance
    /// covers the price, it is deducted and written back, the item gains a point, the labels
    /// refresh, and the purchase is sounded, reported to achievements and logged; otherwise a popup
    /// offers to open the coins popup.
    /// </summary>
    public void Buy()
    {
        var item = GameManager.ItemsManager.Items[_selectedItemType];

        if (!item.Price.HasValue)
            return;

        var coins = PlayerPrefs.GetInt(PlayerPrefsKeys.Coins.ToString(), 0);

        // The balance may equal the price: 250 coins for a price of 250 is accepted and leaves 0,
        // while 249 coins shows the popup.
        if (coins >= item.Price.Value)
        {
            coins -= item.Price.Value;
            PlayerPrefs.SetInt(PlayerPrefsKeys.Coins.ToString(), coins);
            item.AddPoints(1);

            RefreshCoins();
            // Re-runs the current Select method so the progress bar and buy button show the new
            // points.
            RefreshValues();
            RefreshPrices();

            GameManager.FX_BuyItem.PlayFX();
            _scrollList.ScrollPosition += 0.01f;
            _scrollList.ScrollPosition -= 0.01f;

            GameManager.AchievementManager.BoughtAnything();

            Google.analytics.logEvent("Store", "Itens", "Buy", _selectedItemType.ToString(), 1);
        }
        else
        {
            // The popup is handed an action that opens the coins popup.
            Action call = () => { GameManager.CoinsPopupScript.Show(); };
            GameManager.PopupScript.Show(Strings.Get(StringsKeys.InsufficientCoinsTitle), Strings.Get(StringsKeys.InsufficientCoinsContent), call, null);
        }
    }

    /// <summary>
    /// Redisplays the selected item by calling its Select method.
    /// </summary>
    public void RefreshValues()
    {
        switch (_selectedItemType)
        {
            case ItemType.BabyMode:
                SelectBabyMode();
                break;
            case ItemType.HardMode:
                SelectHardMode();
                break;
            case ItemType.MoreHourglassProbability:
                SelectMoreHourglassProbability();
                break;
            case ItemType.MoreHourglassTime:
                SelectMoreHourglassTime();
                break;
            case ItemType.MoreInvincibleProbability:
                SelectMoreInvincibleProbability();
                break;
            case ItemType.MoreInvincibleTime:
                SelectMoreInvincibleTime();
                break;
            case ItemType.MoreTong:
                SelectMoreTong();
                break;
            case ItemType.OneMoreLive:
                SelectOneMoreLive();
                break;
            default:
                // Any ItemType without a case above throws here.
                throw new Exception("need implementation");
        }
    }

    /// <summary>
    /// PlayerPrefs.DeleteAll removes every saved key, not only store data, before coins and the
    /// selected item are redrawn from the default values.
    /// </summary>
    public void ClearAll()
    {
        PlayerPrefs.DeleteAll();
        RefreshCoins();
        RefreshValues();
    }

    /// <summary>
    /// Writes each price label and colours it by affordability against the saved balance.
    /// </summary>
    public void RefreshPrices()
    {
        var coins = PlayerPrefs.GetInt(PlayerPrefsKeys.Coins.ToString(), 0);

        foreach (var price in _prices)
        {
            var itemPrice = GameManager.ItemsManager.Items[price.Key];

            price.Value.Text = itemPrice.Price.ToString();

            // With 100 coins a price of 150 turns red and a price of 100 green; an item without a
            // price compares false under lifted nullable comparison and shows green.
            if (itemPrice.Price > coins)
            {
                price.Value.Color = new Color(239f / 255, 112f / 255, 112f / 255);
            }
            else
            {
                price.Value.Color = new Color(137f / 255, 220f / 255, 123f / 255);
            }
        }
    }

    public void GetCoinsClick()
    {
        GameManager.CoinsPopupScript.Show();
    }
}
