/*
 * A bar that slides up to choose which cat fills one position of a team. SelectCat checks the
 * index, stores the team and index, shows the bar and points each slot's setCatFunc at SetCat,
 * which writes the chosen weapon into team.weapons and then notifies setCatComplete and shipBoard.
 * ShowBar rebuilds the row of slots from the weapon manager, moves the bar up from y -800 to -550,
 * shows the fade and back area, advances the departure or new-cat tutorial and registers HideBar
 * as the back action. HideBar reverses these steps and then calls afterHideFunc.
 */
using Boo.Lang.Runtime;
using CompilerGenerated;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CatSelectBar : MonoBehaviour
{
    private WeaponManager wm;
    private Database data;
    private AudioManager am;
    private BGFade bgFade;
    private CameraController cc;
    private TutorialManager tm;
    public CatSelectSlot selectSlotObj;
    public List<CatSelectSlot> selectSlots;
    private CatTeam team;
    private int catIndex;
    public CatTeamBar catTeamBar;
    public CustomButton backArea;
    public ShipBoard shipBoard;
    public ScrollingList list;
    public Boo.Lang.ICallable setCatFunc;
    public Boo.Lang.ICallable setCatComplete;
    public Boo.Lang.ICallable afterHideFunc;

    /// <summary>
    /// Singletons are cached in Awake so they are ready before Start and before any SelectCat call.
    /// </summary>
    public virtual void Awake()
    {
        wm = WeaponManager.Instance();
        data = Database.Instance();
        am = AudioManager.Instance();
        cc = CameraController.Instance();
        tm = TutorialManager.Instance();
    }

    public virtual void Start()
    {
        backArea.releaseFunc = new fr(this.HideBar);
        // The back area, which closes the bar when released, is shown only while the bar is open.
        backArea.gameObject.SetActive(false);
    }

    public virtual void SetTeam(CatTeam _team)
    {
        team = _team;
    }

    public virtual void SelectCat(CatTeam _team, int _catIndex)
    {
        CatSelectBar obj = this;
        // An out-of-range index returns before team or catIndex change, so SetCat only writes
        // inside the array.
        if (_catIndex < 0 || _catIndex >= _team.weapons.Length)
        {
            return;
        }
        team = _team;
        catIndex = _catIndex;
        ShowBar();
        // Wiring runs after ShowBar because UpdateBar destroys and recreates every slot; callbacks
        // set earlier would be lost with the old slots.
        obj.UpdateFunction();
    }

    public virtual void UpdateBar()
    {
        // Every rebuild destroys the old slot objects and clears the list before new ones are
        // made.
        int i = 0;
        int j = 0;
        for (; i < selectSlots.Count; i++)
        {
            UnityEngine.Object.Destroy(selectSlots[i].gameObject);
        }
        selectSlots.Clear();
        i = 0;
        for (; i < wm.weapons.Length; i++)
        {
            bool found = false;
            j = 0;
            for (; j < team.weapons.Length; j++)
            {
                // A weapon is skipped when it is already in the team or not bought, so only bought
                // weapons that are absent from the team get a slot.
                if (wm.weapons[i].type == team.weapons[j] || wm.weapons[i].itemState != ItemState.Bought)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                CatSelectSlot selectSlotInfo = (CatSelectSlot)(((CatSelectSlot)UnityEngine.Object.Instantiate(selectSlotObj, transform.position, Quaternion.identity)).GetComponent(typeof(CatSelectSlot)) as CatSelectSlot);
                selectSlotInfo.gameObject.transform.parent = list.target;
                // Count is read before Add, so slots sit at x 0, 210, 420 and so on in local
                // space.
                float xPos = 210 * selectSlots.Count;
                Vector3 tempScale1 = selectSlotInfo.gameObject.transform.localPosition;
                tempScale1.x = xPos;
                selectSlotInfo.gameObject.transform.localPosition = tempScale1;
                Vector3 tempScale2 = selectSlotInfo.gameObject.transform.localPosition;
                tempScale2.y = 0;
                selectSlotInfo.gameObject.transform.localPosition = tempScale2;
                Vector3 tempScale3 = selectSlotInfo.gameObject.transform.localPosition;
                tempScale3.z = 0;
                selectSlotInfo.gameObject.transform.localPosition = tempScale3;
                selectSlotInfo.catSelectBar = this;
                selectSlotInfo.SetCat(wm.weapons[i].type);
                selectSlots.Add(selectSlotInfo);
            }
        }
        // World x at 6% and 94% of the viewport width marks the visible span of the row.
        Vector3 screenPos1 = Camera.main.ViewportToWorldPoint(new Vector3(0.06f, 1, Camera.main.nearClipPlane));
        Vector3 screenPos2 = Camera.main.ViewportToWorldPoint(new Vector3(0.94f, 1, Camera.main.nearClipPlane));
        float screenWidth = screenPos2.x - screenPos1.x;
        // Example: 5 slots span 840 from the first slot's origin, so with a visible width of 700
        // the list scrolls 140; a row that fits clamps this to 0.
        float distToMove = 210 * (selectSlots.Count - 1) - screenWidth;
        if (!((float)distToMove >= 0))
        {
            distToMove = (float)0;
        }
        float startOffset = screenPos1.x;
        Vector3 tempScale = list.target.localPosition;
        tempScale.x = startOffset;
        list.target.localPosition = tempScale;
        list.end = screenPos2.x;
        list.UpdateSize(distToMove);
    }

    public virtual void ShowBar()
    {
        backArea.gameObject.SetActive(true);
        bgFade = cc.ShowFade(transform.position.z + 5);
        am.PlaySound(am.menuPull);
        TutorialDeparture tutorial;
        TutorialSelectNewCat selectNewCatTutorial;
        // Despite its name, this value sets y, placing the bar below its shown height of -550
        // before it slides up.
        int xPos = -800;
        Vector3 localPos1 = transform.localPosition;
        localPos1.y = xPos;
        transform.localPosition = localPos1;
        UpdateBar();
        iTween.MoveTo(gameObject, iTween.Hash(new object[]
        {
            "islocal",
            true,
            "y",
            -550,
            "time",
            0.5f
        }));
        if (TutorialManager.Instance().InTutorial(TutorialStage.Departure))
        {
            tutorial = TutorialManager.Instance().curTutorial as TutorialDeparture;
            tutorial.SelectCat();
        }
        if (TutorialManager.Instance().InTutorial(TutorialStage.SelectNewCat))
        {
            selectNewCatTutorial = TutorialManager.Instance().curTutorial as TutorialSelectNewCat;
            selectNewCatTutorial.SelectCat();
        }
        InputManager.Instance().AddBackFunction(new fr(this.HideBar));
    }

    public virtual void HideBar()
    {
        // Any open select box on the team bar is closed together with the bar.
        if ((bool)((UnityEngine.Object)catTeamBar != (UnityEngine.Object)null) && catTeamBar.selectBox.gameObject.activeInHierarchy)
        {
            catTeamBar.selectBox.gameObject.SetActive(false);
        }
        backArea.gameObject.SetActive(false);
        if ((bool)((UnityEngine.Object)bgFade != (UnityEngine.Object)null))
        {
            bgFade.Hide();
        }
        am.PlaySound(am.menuPush);
        iTween.MoveTo(gameObject, iTween.Hash(new object[]
        {
            "islocal",
            true,
            "y",
            -1000,
            "time",
            0.5f
        }));
        // Matches the AddBackFunction in ShowBar, so the back action stops targeting the hidden
        // bar.
        InputManager.Instance().RemoveBackFunction(new fr(this.HideBar));
        if (!RuntimeServices.EqualityOperator(afterHideFunc, null))
        {
            afterHideFunc.Call(new object[]{});
        }
    }

    /// <summary>
    /// Does nothing until a team is set; catIndex is the one checked in SelectCat, which SetTeam
    /// does not change.
    /// </summary>
    private void SetCat(WeaponType _weoponType)
    {
        if (RuntimeServices.EqualityOperator(team, null))
        {
            return;
        }
        team.weapons[catIndex] = _weoponType;
        if (!RuntimeServices.EqualityOperator(setCatComplete, null))
        {
            setCatComplete.Call(new object[]{});
        }
        if ((bool)((UnityEngine.Object)shipBoard != (UnityEngine.Object)null))
        {
            shipBoard.RefreshShip();
        }
    }

    private void UpdateFunction()
    {
        int i;
        i = default(int);
        // Guards against a missing or empty slot list when no cat is available to choose.
        if (RuntimeServices.EqualityOperator(selectSlots, null) || selectSlots.Count == 0)
        {
            return;
        }
        i = 0;
        for (; i < selectSlots.Count; i++)
        {
            selectSlots[i].setCatFunc = new fu(this.SetCat);
        }
    }

    public virtual void Main()
    {
    }
}
