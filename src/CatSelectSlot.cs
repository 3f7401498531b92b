/*
 * One choosable cat in the selection bar. SetCat shows the avatar from the weapon prefab's
 * CatController and, when cat moods are on, the mood frame. A button release calls Select, which
 * finishes the new-cat tutorial if it is active. It then reports the weapon through setCatFunc
 * when that is set, or else to the team bar's teamSlot, and closes the bar.
 */
using Boo.Lang.Runtime;
using CompilerGenerated;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CatSelectSlot : MonoBehaviour
{
    public WeaponType weapon;
    public CustomButton btn;
    public exSprite graphics;
    public CatSelectBar catSelectBar;
    public exSpriteAnimation face;
    public Boo.Lang.ICallable setCatFunc;

    public virtual void SetCat(WeaponType _type)
    {
        WeaponManager wm = WeaponManager.Instance();
        weapon = _type;
        // wm.weapons is indexed by the enum's integer value, so its order must match WeaponType.
        CatController cc = (CatController)(wm.weapons[(int)weapon].prefab.GetComponent(typeof(CatController)) as CatController);
        graphics.SetSprite(cc.avatar.atlas, cc.avatar.index, true);
        if (WeaponManager.Instance().catsMoodOn)
        {
            face.gameObject.SetActive(true);
            // The mood value picks the frame of the CatFace animation.
            face.SetFrame("CatFace", WeaponManager.Instance().weapons[(int)weapon].mood);
        }
        else
        {
            face.gameObject.SetActive(false);
        }
    }

    public virtual void Select()
    {
        if (TutorialManager.Instance().InTutorial(TutorialStage.SelectNewCat))
        {
            TutorialSelectNewCat selectNewCat = TutorialManager.Instance().curTutorial as TutorialSelectNewCat;
            selectNewCat.FinishTutorial();
            // The tutorial is finished and saved before the choice is applied, so picking a cat
            // ends it.
            selectNewCat.SaveFinish();
        }
        if (!RuntimeServices.EqualityOperator(setCatFunc, null))
        {
            // The weapon is the only argument; CatSelectBar points this callback at its SetCat.
            setCatFunc.Call(new object[]{weapon});
        }
        else if ((bool)((UnityEngine.Object)catSelectBar.catTeamBar != (UnityEngine.Object)null))
        {
            catSelectBar.catTeamBar.teamSlot.SetCat(weapon);
        }
        // The bar closes after either path, which also runs its afterHideFunc.
        catSelectBar.HideBar();
    }

    public virtual void Start()
    {
        btn.releaseFunc = new fr(this.Select);
    }

    public virtual void Main()
    {
    }
}
