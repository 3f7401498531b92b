/*
 * One shop tile. It reads its reward and price from the shop configuration, shows them, and either
 * starts a store purchase or spends the player's fish locally. ShopPanel drives it:
 * ReceiveProductInfoCallback records store prices, then UpdateMenu calls LoadConfig and then
 * CheckDiscount on each pack. CheckDiscount may rewrite amounts, price labels and even the product
 * id for a discount, and RecoverFromDiscount puts the store values back. Buy then charges payFish
 * or requests the purchase for the current product, so its result depends on which of those calls
 * ran last.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class ShopPack : MonoBehaviour {

    public int coins = 0;
    public int fish = 0;
    public int stamina = 0;

    //payment
    public int payFish = 0;   // price in fish
    /// <summary>
    /// Read in this file only through the store price fields. The local fish price is payFish.
    /// </summary>
    public float payMoney = 0;
    public exSprite iconGet;
    public exSprite iconPay;
    public exSpriteFont textPay;
    public exSpriteFont textGet;

    public CustomButton btn;

    /// <summary>
    /// Source of the player's fish, coins and stamina, and of the atlas entries used for the reward
    /// icons.
    /// </summary>
    public Database data;

    //iap pack properites
    public string product;
    public float price;
    public string priceString;
    /// <summary>
    /// With iap true, discounts swap in a special store product. With iap false, discounts change
    /// the fish price and reward instead.
    /// </summary>
    public bool iap;  // true if an iap item, false if local
    public exSpriteFont tSave = null;
    public exSpriteFont tDiscount = null;
    public exSprite graphics = null;
    /// <summary>
    /// Discount label text taken from ShopManager's special fish price.
    /// </summary>
    public string discountPrice;
    public string discountProductId;
    public int discountAmount;
    /// <summary>
    /// These three are filled by ShopPanel.ReceiveProductInfoCallback from the store's product list
    /// and restored by RecoverFromDiscount.
    /// </summary>
    public string originalProductId;
    public int originalAmount;
    public string originalPrice;

    public string cnProduct;
    public string cnProductName;

    /// <summary>
    /// Set by LoadConfig from the matching config entry. Buy and RequestDeal read it, so LoadConfig
    /// must run before the button is pressed.
    /// </summary>
    public ShopIAPItem detail;

    public virtual void Start() {
        if (btn != null)
            btn.releaseFunc = new CallableAction(Buy);
    }

    /// <summary>
    /// The n0 format adds group separators with no decimals under the current culture, e.g. 12500
    /// shows as 12,500 in an English culture.
    /// </summary>
    public virtual void SetCoins(int _coins) {

        coins = _coins;
        textGet.text = _coins.ToString("n0");
        iconGet.SetSprite(data.ui_Coins.atlas, data.ui_Coins.index, true);
    }

    public virtual void SetCookies(int _cookies) {
        stamina = _cookies;
        textGet.text = _cookies.ToString("n0");
        iconGet.SetSprite(data.ui_Stamina.atlas, data.ui_Stamina.index, true);
    }

    /// <summary>
    /// Shown as x plus the count, e.g. 30 becomes x30. Unlike the coin and cookie setters, it
    /// leaves the icon unchanged.
    /// </summary>
    public virtual void SetFish(int _fish) {
        fish = _fish;
        textGet.text = string.Format("x{0}", _fish);
    }

    /// <summary>
    /// Shows the fish-cost icon, which only local fish purchases use.
    /// </summary>
    public virtual void SetPayFish(int _payFish) {

        payFish = _payFish;
        iconPay.gameObject.SetActive(true);
        textPay.text = _payFish.ToString();
    }

    /// <summary>
    /// Overwrites the price Buy charges and writes it to the discount label, so after a discount
    /// the player pays the discounted amount.
    /// </summary>
    public virtual void SetDiscountFish(int _payFish) {
        payFish = _payFish;
        tDiscount.text = _payFish.ToString();
    }

    /// <summary>
    /// Resets the layout a discount may have changed, then fills the tile from the config entry
    /// whose product matches. The loop does not stop at a match, so if ids repeat, the last
    /// matching entry wins. An unknown type still sets detail but changes no text.
    /// </summary>
    public virtual void LoadConfig() {
        tDiscount.gameObject.SetActive(false);

        // Moves the price back to the centre, undoing the -70 or -50 offset CheckDiscount applies.
        Vector3 tempPos = textPay.transform.localPosition;
        tempPos.x = 0;
        textPay.transform.localPosition = tempPos;

        int i = 0;
        ConfigHelper config = ConfigHelper.Instance();
        for (i = 0; i < config.shopConfig.configData.Length; i++) {
            if (config.shopConfig.configData[i].product == product) {
                detail = config.shopConfig.configData[i].detail;

                Hashtable iapItemDetail = detail.GetProduct();
                if (object.Equals(iapItemDetail["type"], "iapfish")) {
                    SetFish(Convert.ToInt32(iapItemDetail["fish"]));

                    // save is a fraction shown as a whole percent, e.g. 0.25 shows as a plus sign
                    // and 25 percent. With zero or less, the badge's parent object is hidden.
                    float _save = Convert.ToSingle(iapItemDetail["save"]);
                    if (_save > 0) {
                        tSave.transform.parent.gameObject.SetActive(true);
                        tSave.text = string.Format("+{0}", _save.ToString("P0"));
                    } else {
                        tSave.transform.parent.gameObject.SetActive(false);
                    }
                }
                else if (object.Equals(iapItemDetail["type"], "fishbuycoins")) {
                    SetCoins(Convert.ToInt32(iapItemDetail["coins"]));
                    SetPayFish(Convert.ToInt32(iapItemDetail["payFish"]));
                } else if (object.Equals(iapItemDetail["type"], "fishbuycookies")) {
                    SetCookies(Convert.ToInt32(iapItemDetail["cookies"]));
                    SetPayFish(Convert.ToInt32(iapItemDetail["payFish"]));
                }
                
            }
        }
    }

    /// <summary>
    /// Undoes CheckDiscount. For store items it only acts when prices have arrived and the product
    /// was switched to the special pack id. It then restores the id, amount and price recorded from
    /// the store. For local items it only hides the discount label and recenters the price, and
    /// LoadConfig resets the amounts.
    /// </summary>
    public virtual void RecoverFromDiscount() {
        if (iap) {
            ShopPanel panel = MenuSystem.Instance().shopPanel;

            if (!panel.gotPrice || product != "com.nk.fishpackSpecial") {
                return;
            }

            product = originalProductId;
            fish = originalAmount;
            textGet.text = "x" + fish;
            textPay.text = originalPrice;
            tDiscount.gameObject.SetActive(false);
        } else {
            tDiscount.gameObject.SetActive(false);

            Vector3 tempPos = textPay.transform.localPosition;
            tempPos.x = 0;
            textPay.transform.localPosition = tempPos;
        }
        
    }

    /// <summary>
    /// Applies only the first discount the profile holds. Its productCategory names the product it
    /// targets.
    /// </summary>
    public virtual void CheckDiscount() {
        MenuSystem menu = MenuSystem.Instance();
        ProfileManager profileManager = ProfileManager.Instance();
        if (profileManager.getDiscountCount() > 0) {
            Hashtable discountInfo = profileManager.getDiscountInfoByIndex(0);
            Debug.Log("discount: " + discountInfo);

            if (discountInfo == null) {
                return;
            }

            string productCategory = (string)discountInfo["productCategory"];
            Debug.Log("productCategory: " + productCategory);
            Debug.Log("product: " + product);

            if (productCategory == null)
                return;

            ShopPanel panel = null;
            ShopManager shopManager = null;

            float discountPriceFloat = 0.0f;
            float discountOldPriceFloat = 0.0f;
            float discountAmountFloat = 0.0f;

            // A pack already switched to the special id on an earlier call is refreshed here even
            // though its product no longer equals productCategory.
            if (product == "com.nk.fishpackSpecial") {
                panel = MenuSystem.Instance().shopPanel as ShopPanel;

                if (panel.gotPrice) {
                    discountPriceFloat = Convert.ToSingle(discountInfo["newPrice"]);
                    discountOldPriceFloat = Convert.ToSingle(discountInfo["oldPrice"]);
                    discountAmountFloat = Convert.ToSingle(discountInfo["amount"]);
                    shopManager = ShopManager.Instance();
                    discountPrice = shopManager.specialFishPrice;
                    tDiscount.text = discountPrice;

                    // The float amount is truncated toward zero, e.g. 49.9 gives 49 fish.
                    discountAmount = (int)discountAmountFloat;

                    fish = discountAmount;
                    textGet.text = "x" + fish;
                    textPay.text = originalPrice;
                    tDiscount.gameObject.SetActive(true);

                    Vector3 tempPos = textPay.transform.localPosition;
                    // Shifts the store price left so the discount label can sit beside it.
                    tempPos.x = -70;
                    textPay.transform.localPosition = tempPos;
                }
            }

            if (product == productCategory) {
                discountPriceFloat = Convert.ToSingle(discountInfo["newPrice"]);
                discountOldPriceFloat = Convert.ToSingle(discountInfo["oldPrice"]);
                discountAmountFloat = Convert.ToSingle(discountInfo["amount"]);

                Debug.Log("newPrice: " + discountPriceFloat);
                Debug.Log("oldPrice: " + discountOldPriceFloat);              

                if (iap) {
                    panel = MenuSystem.Instance().shopPanel as ShopPanel;
                    shopManager = ShopManager.Instance();

                    if (panel.gotPrice) {
                        Debug.Log("discountPrice: " + shopManager.specialFishPrice);
                        Debug.Log("fish: " + discountAmountFloat);

                        shopManager = ShopManager.Instance();

                        discountPrice = shopManager.specialFishPrice;
                        tDiscount.text = discountPrice;
                        // Switching the id makes RequestDeal buy the special product, and it lets
                        // RecoverFromDiscount find this pack later.
                        product = "com.nk.fishpackSpecial";

                        discountAmount = (int)discountAmountFloat;

                        fish = discountAmount;
                        textGet.text = "x" + fish;
                        textPay.text = originalPrice;
                        tDiscount.gameObject.SetActive(true);

                        Vector3 tempPos = textPay.transform.localPosition;
                        tempPos.x = -70;
                        textPay.transform.localPosition = tempPos;
                    }
                } else {
                    tDiscount.gameObject.SetActive(true);

                    Vector3 tempPos = textPay.transform.localPosition;
                    // Local items use a smaller offset (-50) than store items (-70).
                    tempPos.x = -50;
                    textPay.transform.localPosition = tempPos;

                    // Each of the last two setters writes textGet (the coin and cookie setters
                    // also set the icon), so the targeted reward is set last. For coins,
                    // SetFish(0) and SetCookies(0) run first, then SetCoins leaves the coin icon
                    // and amount showing, and SetDiscountFish sets the fish price Buy will charge.
                    if (product.Contains("coins")) {
                        SetFish(0);
                        SetCookies(0);
                        SetCoins((int)discountAmountFloat);
                        SetDiscountFish((int)discountPriceFloat);
                    } else if (product.Contains("stamina")) {
                        SetCoins(0);
                        SetFish(0);
                        SetCookies((int)discountAmountFloat);
                        SetDiscountFish((int)discountPriceFloat);
                    }
                }

                // The discount panel receives this pack along with the new and old prices for both
                // store and local discounts. Packs whose product does not match are not passed to
                // it.
                MenuSystem.Instance().discountPanel.SetShopPack(this);
                MenuSystem.Instance().discountPanel.SetDiscount(discountPriceFloat, discountOldPriceFloat);
            }
        }
    }

    /// <summary>
    /// Starts a store purchase only when Google Play billing is available. Otherwise it just logs.
    /// The waiting panel is shown before the request, and ShopPanel's transaction callbacks hide
    /// it. The item name is built from the current fish count, and the price comes from the config
    /// entry's sdkPrice, so LoadConfig must have set detail.
    /// </summary>
    public virtual void RequestDeal() {
        MenuSystem menu = MenuSystem.Instance();
        string hashPass = null;
        string dealId = null;

        if (ShopManager.Instance().GooglePlayIABIsAvailable()) {
            dealId = "1234567890";
            menu.waitingPanel.ShowMenu();

            ShopIAPItem item = new ShopIAPItem();
            string itemName = string.Format("{0}条鱼", fish);
            Debug.Log(itemName);
            item.SetProduct(new Hash() {
                {"type", "iapfish"},
                {"fish", fish},
                {"productid", product},
                {"productname", itemName},
                {"price", detail.GetProduct()["sdkPrice"].ToString()}
            });
            TransactionRecord trans = item.RequestDeal(dealId);
        } else {
            Debug.Log("can't make store purchases");
        }
    }

    /// <summary>
    /// Store fish packs go through RequestDeal. Everything else is paid from the player's fish
    /// balance.
    /// </summary>
    public virtual void Buy() {
        AudioManager am = AudioManager.Instance();
        Hashtable iapItemDetail = detail.GetProduct();
        if (object.Equals(iapItemDetail["type"], "iapfish")) {
            RequestDeal();
        } else {
            string msg = Language.Get("BuySucessTip", "Tip");
            string content = null;

            // On too few fish, the player sees a message whose callback reopens the shop, an error
            // sound plays, and the method returns before any balance changes.
            if (data.player.GetFish() < payFish) {
                MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"),
                            Language.Get("Insufficient fish.", "Menu"),
                            MenuSystem.Instance().shopPanel.ShowMenu);
                MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));

                am.PlaySound(am.errorClip);

                return;
            }
            if (object.Equals(iapItemDetail["type"], "fishbuycoins")) {
                content = Language.Get("coins", "Menu");
                // The tip text takes the amount as its first argument and the localized reward
                // name as its second.
                MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(msg, coins, content));
                data.AddCoins(coins);
                Stats.Analytics.LogEventCount("SpendFish", (float)payFish, "Item", "Coins");
                DataAnalytics dataAna = DataAnalytics.Instance();
                dataAna.AddEvent(new Hash() {
                                            {"Event", "IAPItem"},
                                            {"Coins", coins}
                });
            }
            else if (object.Equals(iapItemDetail["type"], "fishbuycookies")) {
                content = Language.Get("cookies", "Menu");
                MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(msg, stamina, content));
                data.AddStamina(stamina);
                Stats.Analytics.LogEventCount("SpendFish", (float)payFish, "Item", "Coins");
                DataAnalytics dataAna = DataAnalytics.Instance();
                dataAna.AddEvent(new Hash() {
                                            {"Event", "IAPItem"},
                                            {"Cookies", stamina}
                });
            }
            // payFish is taken off after the reward is granted, and Save then writes the new
            // balances.
            data.AddFish(-payFish);
            am.PlaySound(am.upgradeClip);

            data.Save();
        }
    }

}
