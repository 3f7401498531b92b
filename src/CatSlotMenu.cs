/*
 * Runs the cat draw screen, where the player spends fish, watches a video or buys a draw, and can
 * win either a cat or ship skill uses. Each button first shows a confirmation message, and only
 * its callback spends anything. That callback fills slotWeapons with the candidate cats, spins the
 * slot machine for the current language, and sets slotType and stage. GetCat settles the result: a
 * weighted pick from slotWeapons, or a ship skill instead, then stage returns to 0.
 * UpdateAdvanceSlot recalculates the advance price from config and the cats owned, and runs on
 * each menu open and after each result.
 */
using UnityEngine;
using System.Collections.Generic;
using UniParseJSON;
using Hash = Boo.Lang.Hash;

[System.Serializable]
public class CatSlotMenu : GameMenu
{
    public CustomButton backBtn;
    public CustomButton normalSlotBtn;
    public CustomButton advanceSlotBtn;
    public CustomButton crazySlotBtn;
    public CustomButton freeBtn;
    public CustomButton freeSlotBtn;
    /// <summary>
    /// Default prices only; UpdateAdvanceSlot overwrites both from config before they are shown or
    /// charged.
    /// </summary>
    public int normalFish = 2;
    public int advanceFish = 10;
    public exSpriteFont tNormalFish;
    public exSpriteFont tAdvanceFish;
    /// <summary>
    /// Candidate pool for the current spin, refilled by ConfirmNormalSlot and PerformAdvanceSlot
    /// and read by GetCat's weighted pick.
    /// </summary>
    private List<Weapon> slotWeapons;
    private AudioManager am;
    public SlotPanel slotPanel;
    /// <summary>
    /// 0 when idle and 1 while a spin is unresolved; GetCat resets it, and SlideToLastMenu refuses
    /// to leave while it is 1.
    /// </summary>
    private int stage = 0;

    public CatSlotMachine slotMachine;
    public CatSlotMachineChina slotMachineChina;
    /// <summary>
    /// 0 for a normal draw, 1 for an advance draw; only type 0 can roll a ship skill before picking
    /// a cat.
    /// </summary>
    public int slotType = 0;
    public GameObject advanceFX;
    public exSpriteFont textFree;
    /// <summary>
    /// Level given to a cat won in GetCat, set by whichever button handler started the draw.
    /// </summary>
    public int catLevel = 3;
    Database data;

    public virtual void Awake()
    {
        // Cached here for the error sounds played by the draw handlers.
        am = AudioManager.Instance();
    }

    public virtual void Start()
    {
        crazySlotBtn.gameObject.SetActive(false);
        backBtn.releaseFunc = new CallableAction(SlideToLastMenu);
        normalSlotBtn.releaseFunc = new CallableAction(NormalSlot);
        advanceSlotBtn.releaseFunc = new CallableAction(AdvanceSlot);
        crazySlotBtn.releaseFunc = new CallableAction(CrazySlot);
        freeBtn.releaseFunc = new CallableAction(ShopManager.Instance().PresentJoy);
        // Must exist before any draw, since both slot paths call Clear on it.
        slotWeapons = new List<Weapon>();
    }

    public override void ShowMenu()
    {
        // Runs before the base show so the price labels and advance button state are current when
        // the menu appears.
        UpdateAdvanceSlot();

        base.ShowMenu();
        
        // Clearing first leaves exactly one back handler registered.
        InputManager.Instance().ClearBackFunction();
        InputManager.Instance().AddBackFunction(new CallableAction(SlideToLastMenu));

        // The same language check decides which machine spins in ConfirmNormalSlot and
        // PerformAdvanceSlot.
        if (Language.CurrentLanguage() == LanguageCode.ZHCN)
        {
            slotMachine.gameObject.SetActive(false);
            slotMachineChina.gameObject.SetActive(true);
        }
        else
        {
            slotMachine.gameObject.SetActive(true);
            slotMachineChina.gameObject.SetActive(false);
        }

        freeSlotBtn.gameObject.SetActive(false);
        freeSlotBtn.releaseFunc = new CallableAction(FreeSlot);

        // A value of 1 in tutorials[2] hides the free button; otherwise it is blue and active when
        // a video can be shown, or gray and only informative.
        if (Database.Instance().tutorials[2] != 1)
        {
            if (WatchVideoManager.Instance().GetFreeButtonStatus(Placement.catSlot) == FreeButtonStatus.show)
            {
                ShowFreeButton();
            }
            else
            {
                GrayFreeButton();
            }
        }
        else
        {
            HideFreeButton();
        }
    }

    public virtual void CrazySlot()
    {
        WeaponManager m = WeaponManager.Instance();
        int cat = m.GetCatCount();
        // Unowned cats are total weapons minus owned ones; 0 means every cat is owned, so no
        // purchase is offered.
        int available = m.weapons.Length - cat;
        if (available == 0)
        {
            am.PlaySound(am.errorClip);
            MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("AllCat", "Tip"));
        }
        else
        {
            string s = Language.Get("CrazySlotTip", "Tip");
            // The tip template receives the literal 4; confirming the message starts the purchase
            // request.
            MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), string.Format(s, 4.ToString()), RequestCrazySlot);
        }
    }

    public virtual void FreeSlot()
    {
        MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("VideoAdAskSlot", "Tip"), PlayVideoToNormalSlot);
        // Runs as soon as the prompt opens, so a video draw gives its cat level 0.
        catLevel = 0;
    }


    public virtual void PlayVideoToNormalSlot()
    {
        // Only the second and fourth callbacks act: the second shows a success message whose OK
        // starts ConfirmNormalSlot without charging fish, and the fourth repeats ShowMenu's free
        // button check.
        WatchVideoManager.Instance().Play(new CallableAction(() => { }), new CallableAction(() => {
            MessageManager.Instance().AddOKMessage(Language.Get("Message", "Menu"), Language.Get("VideoAdSlotSuccess", "Tip"), () => ConfirmNormalSlot());
        }), new CallableAction(() => { }), new CallableAction(() => {

            if (Database.Instance().tutorials[2] != 1)
            {
                if (WatchVideoManager.Instance().GetFreeButtonStatus(Placement.catSlot) == FreeButtonStatus.show)
                {
                    ShowFreeButton();
                }
                else
                {
                    GrayFreeButton();
                }
            }
            else
            {
                HideFreeButton();
            }
        
        }),
        Placement.catSlot);
    }

    public virtual void ShowFreeButton()
    {
        Database data = Database.Instance();
        freeSlotBtn.gameObject.SetActive(true);
        // Reassigned because GrayFreeButton points the same button at NoVideo.
        freeSlotBtn.releaseFunc = new CallableAction(FreeSlot);
        ((exSpriteBorder)freeSlotBtn.GetComponent(typeof(exSpriteBorder))).SetBorder(data.blueBorder.guiBorder, data.blueBorder.atlas, data.blueBorder.index);
    }

    public virtual void HideFreeButton()
    {
        freeSlotBtn.gameObject.SetActive(false);
    }

    public virtual void GrayFreeButton()
    {
        Database data = Database.Instance();
        freeSlotBtn.gameObject.SetActive(true);
        // In the gray state the button stays visible, but pressing it only explains that no video
        // is available.
        freeSlotBtn.releaseFunc = new CallableAction(NoVideo);
        ((exSpriteBorder)freeSlotBtn.GetComponent(typeof(exSpriteBorder))).SetBorder(data.grayBorder.guiBorder, data.grayBorder.atlas, data.grayBorder.index);
    }

    public virtual void NoVideo()
    {
        MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("VideoAdNoVideo", "Tip"));
    }

    public virtual void RequestCrazySlot()
    {
        ShopIAPItem requester = new ShopIAPItem();
        Hash Productid = new Hash();
        // The product id entry is itself a JSON string built from this table and nested in the
        // product description.
        Productid.Add("cm", "003");
        Productid.Add("unicom", "140403031179");
        Productid.Add("telcom", "136472");
        Productid.Add("telcomAlter", "137371");
        string s = JSONHelper.JsonEncode(Productid);

        requester.SetProduct(new Hash { { "type", "iapslotcat" }, { "productname", "疯狂抽" }, { "price", "5" }, { "productid", s } });
        // Only starts the purchase; this method neither spins nor grants a cat.
        requester.RequestDeal();

        // Paid draws give new cats at level 3; the fish and video slots set catLevel to 0 before confirming.
        catLevel = 3;
    }

    public virtual void NormalSlot()
    {
        string s = string.Format(Language.Get("NormalSlotTip", "Tip"), normalFish);
        // Fish are checked and taken only after confirmation, in UseFishesToNormalSlot.
        MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), s, UseFishesToNormalSlot);
        catLevel = 0;
    }

    public virtual void AdvanceSlot()
    {
        WeaponManager m = WeaponManager.Instance();
        int cat = m.GetCatCount();
        int available = m.weapons.Length - cat;
        if (available == 0)
        {
            am.PlaySound(am.errorClip);
            MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("AllCat", "Tip"));
        }
        else
        {
            string s = string.Format(Language.Get("AdvanceSlotTip", "Tip"), advanceFish);
            // ConfirmAdcanceSlot charges advanceFish as it stands when the player confirms.
            MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), s, ConfirmAdcanceSlot);
            
			catLevel = 0;
        }
    }

    public virtual void UpdateAdvanceSlot()
    {
        WeaponManager m = WeaponManager.Instance();
        int cat = m.GetCatCount();
        int available = m.weapons.Length - cat;

        advanceFish = ConfigHelper.Instance().catConfig.advanceFish;
        normalFish = ConfigHelper.Instance().catConfig.normalFish;

        tAdvanceFish.gameObject.SetActive(true);
        textFree.gameObject.SetActive(false);
        // Owning exactly three cats makes the advance draw free and shows the free label in place
        // of the price.
        if (cat == 3)
        {
            advanceFish = 0;
            tAdvanceFish.gameObject.SetActive(false);
            textFree.gameObject.SetActive(true);
            advanceFX.SetActive(true);
            advanceSlotBtn.gameObject.SetActive(true);
        }
        else
        {
            // With no unowned cats the advance button is hidden; its price label still reads x0.
            if (available == 0)
            {
                advanceFish = 0;
                advanceFX.SetActive(false);
                advanceSlotBtn.gameObject.SetActive(false);
            }
            else
            {
                // Integer division: a config price of 100 with 7 unowned cats gives 100 / 4 = 25,
                // and 5 unowned gives 50. With 3 or fewer unowned the price is a flat 50. The
                // guard also keeps the divisor above zero.
                if (available > 3)
                    advanceFish = ConfigHelper.Instance().catConfig.advanceFish / (available - 3);
                else
                    advanceFish = 50;
                advanceFX.SetActive(true);
                advanceSlotBtn.gameObject.SetActive(true);
            }
            tAdvanceFish.text = string.Format("x{0}", advanceFish.ToString());
        }
        tNormalFish.text = string.Format("x{0}", normalFish.ToString());
    }

    public virtual void UseFishesToNormalSlot()
    {
        if (Database.Instance().player.GetFish() < normalFish)
        {
            am.PlaySound(am.errorClip);
            // The yes action opens the shop panel, and the next call relabels that message's two
            // buttons.
            MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient fish.", "Menu"), (MenuSystem.Instance().shopPanel as ShopPanel).ShowMenu);
            MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));

        }
        else
        {

            // Fish are deducted before the spin starts.
            Database.Instance().AddFish(-normalFish);

            ConfirmNormalSlot();
        }
    }

    public virtual void ConfirmNormalSlot()
    {
        Stats.Analytics.LogEventCount("SpendFish", normalFish, "Item", "SlotNormal");

        DataAnalytics.Instance().AddEvent(new Hash { { "Event", "SlotCat" }, { "Item", "SlotNormal" }});

        WeaponManager m = WeaponManager.Instance();
        // The normal pool is every weapon, owned or not; GetCat turns an owned result into a ship
        // skill reward.
        slotWeapons.Clear();
        for (int i = 0; i < m.weapons.Length; i++)
            slotWeapons.Add(m.weapons[i]);
        if (Language.CurrentLanguage() == LanguageCode.ZHCN)
            slotMachineChina.SlotCat(0);
        else
            slotMachine.SlotCat(0);

        slotType = 0;
        stage = 1;
    }

    public virtual void PerformAdvanceSlot()
    {
        // Refreshes price and button state before the pool is built; the caller has already taken
        // the fish.
        UpdateAdvanceSlot();
        WeaponManager m = WeaponManager.Instance();
        int cat = m.GetCatCount();
        slotWeapons.Clear();
        // With exactly three cats owned the pool is these four fixed weapon slots. Otherwise it
        // holds every weapon not yet Bought.
        if (cat == 3)
        {
            slotWeapons.Add(m.weapons[0]);
            slotWeapons.Add(m.weapons[2]);
            slotWeapons.Add(m.weapons[7]);
            slotWeapons.Add(m.weapons[8]);
        }
        else
        {
            for (int i = 0; i < m.weapons.Length; i++)
            {
                if (m.weapons[i].itemState != ItemState.Bought)
                    slotWeapons.Add(m.weapons[i]);
            }
        }

        // An empty pool stops before any spin, so stage stays 0 and the menu can still be left.
        if (slotWeapons.Count == 0)
        {
            am.PlaySound(am.errorClip);
            MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("AllCat", "Tip"));
            return;
        }
            
        if (Language.CurrentLanguage() == LanguageCode.ZHCN)
            slotMachineChina.SlotCat(1);
        else
            slotMachine.SlotCat(1);
        slotType = 1;
        stage = 1;

        // A successful advance spin also completes the cat draw tutorial step and saves it.
        if (TutorialManager.Instance().InTutorial(TutorialStage.SlotCat))
        {
            TutorialManager.Instance().curTutorial.NextStage();
            TutorialManager.Instance().curTutorial.SaveFinish();
        }
    }

    public virtual void ConfirmAdcanceSlot()
    {
        // When UpdateAdvanceSlot set the price to 0, this check always passes and nothing is
        // deducted.
        if (Database.Instance().player.GetFish() < advanceFish)
        {
            am.PlaySound(am.errorClip);
            MessageManager.Instance().AddMessage(Language.Get("Message", "Menu"), Language.Get("Insufficient fish.", "Menu"), (MenuSystem.Instance().shopPanel as ShopPanel).ShowMenu);
            MessageManager.Instance().SetYNDisplay(Language.Get("GET NOW", "Menu"), Language.Get("I SEE", "Menu"));
        }
        else
        {

            Database.Instance().AddFish(-advanceFish);
            Stats.Analytics.LogEventCount("SpendFish", advanceFish, "Item", "SlotAdvance");

            DataAnalytics.Instance().AddEvent(new Hash { { "Event", "SlotCat" }, { "Item", "SlotAdvance" }});

            // Order is charge, log, then spin.
            PerformAdvanceSlot();
        }
        
    }

    public virtual void GetCat()
    {
        stage = 0;
        WeaponManager m = WeaponManager.Instance();

        bool weaponGened = false;
        if (slotType == 0)
        {
            // Random.value lies in [0, 1], so an itemRate of 0.2 gives a skill instead of a cat
            // about 20% of the time.
            if (Random.value <= ConfigHelper.Instance().catConfig.itemRate) weaponGened = true;
        }

        int type = 0;
        if (!weaponGened)
        {
            int totalWeight = 0;
            for (int i = 0; i < slotWeapons.Count; i++)
                totalWeight += slotWeapons[i].weight;
            // Both arguments are ints, so the roll is an integer in [0, totalWeight). With weights
            // 5, 3, 2 and a roll of 6, the running sums 5 then 8 select the second cat. If nothing
            // exceeds the roll, for example with an empty pool, type stays 0.
            float percentage = Random.Range(0, totalWeight);
            int pWeight = 0;
            for (int i = 0; i < slotWeapons.Count; i++)
            {
                pWeight += slotWeapons[i].weight;
                if (pWeight > percentage)
                {
                    // The weapon's type value is reused as its index into WeaponManager.weapons.
                    type = (int)slotWeapons[i].type;
                    break;
                }
            }
        }

        if (!weaponGened)
        {
            // A cat the player already owns falls through to the skill reward.
            if (WeaponManager.Instance().weapons[type].itemState != ItemState.Bought)
            {
                slotPanel.ShowNewCat((WeaponType)type);
                // The new cat gets catLevel, is marked Bought, is selected in the cats menu, and
                // is saved.
                WeaponManager.Instance().weapons[type].SetLevel(catLevel);
                WeaponManager.Instance().weapons[type].itemState = ItemState.Bought;
                MenuSystem.Instance().catsMenu.SetCat((WeaponType)type);

                Database.Instance().Save();
            }
            else weaponGened = true;
        }

        if (weaponGened)
        {
            // Uniform pick over all ship skills, with the upper bound excluded; the reward is two
            // uses.
            int skillId = Random.Range(0, Database.Instance().shipSkills.Length);
            slotPanel.ShowNewItem((ShipSkillType)skillId);
            ShipSkillData skillData = Database.Instance().shipSkills[skillId];
            skillData.count += 2;
            Database.Instance().Save();
        }

        // Ownership may have changed, which changes the advance price.
        UpdateAdvanceSlot();
    }

    public virtual void SlideToLastMenu()
    {
        if (stage == 0)
        {
            // Leaves only when no spin is pending.
            SlideTo(MenuSystem.Instance().lastMenu);
        }
        else
        {
            // During a spin the back press is used up, so the handler is registered again for the
            // next press.
            InputManager.Instance().ClearBackFunction();
            InputManager.Instance().AddBackFunction(new CallableAction(SlideToLastMenu));
        }
    }
}
