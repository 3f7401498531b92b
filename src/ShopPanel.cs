/*
 * Shop screen that owns the ShopPack tiles and shows the store's loading or error state. It relays
 * store product info into the packs and refreshes every pack when opened. It subscribes to the
 * payment SDK's login and user events only while enabled. Closing the shop asks ShopManager to
 * validate pending transactions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ShopPanel : BasePanel {

    Database data;
    /// <summary>
    /// Each pack's product id is matched against store SKU ids in ReceiveProductInfoCallback.
    /// </summary>
    public ShopPack[] shopItems;
    public ShipBoard shipBoard;

    public bool canBuy;

    public GameObject userPanel;
    public CustomButton loginBtn;
    public CustomButton logoutBtn;
    public CustomButton userBtn;
    public exSpriteFont textUsername;

    ////loading wheel
    public GameObject loadingWheel;
    public GameObject errorObj;  // show when network failed

    public GameObject removeAdsObj;

    public GameObject removeAdsObj2;

    public exSpriteFont tCountDown;
    public exSpriteFont tFirstPurchase;
    public exSpriteFont tFirstPurchaseReward;

    public CustomButton redeemBtn;
    public RedeemPanel redeemPanel;

    public string specialFishPrice;
    public int specialFishAmount;
    /// <summary>
    /// ShopPack checks this flag before applying or undoing store-item discounts.
    /// </summary>
    public bool gotPrice;

    public GameObject titleObj;

    /// <summary>
    /// State values other than the three handled leave the wheel and error object as they are.
    /// </summary>
    public virtual void SetLoadingState(ShopNetworkState _networkState) {
        if (_networkState == ShopNetworkState.Loading) {
            loadingWheel.SetActive(true);
            errorObj.SetActive(false);
        } else if (_networkState == ShopNetworkState.Success){
            loadingWheel.SetActive(false);
            errorObj.SetActive(false);
        } else if (_networkState == ShopNetworkState.Failed) {
            loadingWheel.SetActive(false);
            errorObj.SetActive(true);
        }
    }

    /// <summary>
    /// The back button calls the overridden HideMenu, so closing the shop also validates
    /// transactions.
    /// </summary>
    public override void Start() {
        titleObj.SetActive(false);
        backBtn.releaseFunc = new CallableAction(HideMenu);

        redeemBtn.releaseFunc = new CallableAction(redeemPanel.ShowMenu);
    }

    public virtual void Restore() {

    }

    public virtual void GetUserName(string _name)
    {
        textUsername.text = _name;
    }

    /// <summary>
    /// Hides the user panel and login button whatever the login result.
    /// </summary>
    public virtual void UpdateLoginState() {
        userPanel.SetActive(false);
        loginBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// The SDK events are static, so handlers are added on enable and removed in OnDisable. This
    /// keeps a disabled panel from receiving them and keeps handlers from stacking on each
    /// re-enable.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        PaySDKManager.loginEvent += LoginCallback;
        PaySDKManager.logoutEvent += UpdateLoginState;
        PaySDKManager.currentUserNameEvent += GetUserName;
    }

    public virtual void OnDisable()
    {
        PaySDKManager.loginEvent -= LoginCallback;
        PaySDKManager.logoutEvent -= UpdateLoginState;
        PaySDKManager.currentUserNameEvent -= GetUserName;
    }

    public virtual void TranactionCanceled() {
        MenuSystem menu = MenuSystem.Instance();
        menu.waitingPanel.HideMenu();
    }

    public virtual void TransactionPurchasing() {
        MenuSystem menu = MenuSystem.Instance();
        menu.waitingPanel.ShowMenu();
    }

	public virtual void LoadStoreEvent (string _msg)
	{
	
	}

    /// <summary>
    /// For each SKU whose id matches a pack's product, the store's price string replaces the pack's
    /// price. The price, the pack's current fish count and the id are also saved as the originals
    /// that CheckDiscount and RecoverFromDiscount use. Packs with no matching SKU keep their text.
    /// Loading is marked successful whatever matched.
    /// </summary>
    public virtual void ReceiveProductInfoCallback(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {

        for (int i = 0; i < skus.Count; i++) {
            for (int j = 0; j < shopItems.Length; j++) {
                if (skus[i].productId == shopItems[j].product) {
                    shopItems[j].textPay.text = skus[i].price;
                    shopItems[j].originalPrice = skus[i].price;
                    shopItems[j].originalAmount = shopItems[j].fish;
                    shopItems[j].originalProductId = skus[i].productId;
                }
            }
        }

        DebugMgr.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        SetLoadingState(ShopNetworkState.Success);
    }

    public virtual void ReceiveProductInfoCallbackSuccess() {
        SetLoadingState(ShopNetworkState.Success);
    }

    public virtual void ReceiveProductInfoCallbackFailed() {
        SetLoadingState(ShopNetworkState.Failed);
    }

    public virtual void ReceiveProductInfoCallback(string _info) {
        SetLoadingState(ShopNetworkState.Success);
    }

    public virtual void LoginCallback(string _params) {
        UpdateLoginState();
    }

    public virtual void Logout() {
        UpdateLoginState();
    }

    public override void HideMenu() {
        ShopManager.Instance().ValidateAllTransactions();
        base.HideMenu();
    }

    /// <summary>
    /// Both branches reload every pack's config before checking discounts, because LoadConfig
    /// resets the label and position that CheckDiscount then changes. Only the remove-ads objects
    /// differ between the branches.
    /// </summary>
    public virtual void UpdateMenu() {
        if (ShopManager.Instance().FirstBuy()) {
            removeAdsObj.SetActive(true);
            removeAdsObj2.SetActive(false);

            for (int i = 0; i < shopItems.Length; i++) {
                shopItems[i].LoadConfig();
                shopItems[i].CheckDiscount();
            }

            if (Stats.Analytics.DEBUG)
                Debug.Log("First Buy");
        } else {
            removeAdsObj.SetActive(false);
            removeAdsObj2.SetActive(false);

            if (Stats.Analytics.DEBUG)
                Debug.Log("Not First Buy");

            for (int i = 0; i < shopItems.Length; i++) {
                shopItems[i].LoadConfig();
                shopItems[i].CheckDiscount();
            }
        }
    }

    /// <summary>
    /// Character-based languages join the two words without a space. The reward tip takes the
    /// amount 30 and the localized cookies name.
    /// </summary>
    public override void ShowMenu() {
        base.ShowMenu();
        ConfigHelper.Instance().CheckOnline();

        UpdateLoginState();
        
        if (Language.IsCharacterBasedLanguage()) {
            tFirstPurchase.text = Language.Get("FirstPurchase", "Menu") + Language.Get("Reward", "Menu");
            tFirstPurchaseReward.text = string.Format(Language.Get("ShopFirstPurchaseTip", "Tip"), "30", Language.Get("cookies", "Menu"));
        } else {
            tFirstPurchase.text = Language.Get("FirstPurchase", "Menu") + " " + Language.Get("Reward", "Menu");
            tFirstPurchaseReward.text = string.Format(Language.Get("ShopFirstPurchaseTip", "Tip"), "30", Language.Get("cookies", "Menu"));
        }

        UpdateMenu();
    }

}
