/*
 * Base behaviour for pop-up menus. ShowMenu activates the panel and puts a fade backdrop from the
 * camera controller four units behind it as its child. It then plays the pull sound, springs the
 * scale from 0.8 to 1 while ignoring time scale, and registers HideMenu as the input manager's
 * back action. HideMenu reverses this: it plays the push sound, hides the fade, unregisters and
 * deactivates. ShowMenuOnly and HideMenuOnly handle only the fade and the sound, leaving
 * activation and back handling to the caller.
 */
using CompilerGenerated;
using UnityEngine;

[System.Serializable]
public class BasePanel : MonoBehaviour
{
    protected AudioManager am;
    protected CameraController cc;
    protected BGFade bgFade;
    public CustomButton backBtn;

    /// <summary>
    /// am and cc are filled here, so cc is only available once the panel has been enabled at least
    /// once.
    /// </summary>
    public virtual void OnEnable()
    {
        am = AudioManager.Instance();
        cc = CameraController.Instance();
    }

    public virtual void Start()
    {
        if ((bool)((UnityEngine.Object)backBtn != (UnityEngine.Object)null))
        {
            // The back button closes the panel through the same HideMenu path as the back action.
            backBtn.releaseFunc = new fr(HideMenu);
        }
    }

    public virtual void ShowMenu()
    {
        // An earlier fade is hidden first so repeated opens do not stack backdrops.
        if ((bool)((UnityEngine.Object)bgFade != (UnityEngine.Object)null))
        {
            bgFade.Hide();
        }
        // Activating before ShowFade runs OnEnable, which sets cc for the next line.
        gameObject.SetActive(true);
        bgFade = cc.ShowFade(transform.position.z + 4);
        bgFade.transform.parent = transform;
        bgFade.transform.localPosition = new Vector3(0, 0, 4);
        am = AudioManager.Instance();
        am.PlaySound(am.menuPull);
        Vector3 tempScale1 = transform.localScale;
        float tempFloat1;
        tempScale1.x = tempFloat1 = 0.8f;
        Vector3 tempVect1;
        transform.localScale = tempVect1 = tempScale1;
        Vector3 tempScale2 = transform.localScale;
        float tempFloat2;
        tempScale2.y = tempFloat2 = 0.8f;
        Vector3 tempVect2;
        transform.localScale = tempVect2 = tempScale2;
        iTween.ScaleTo(gameObject, iTween.Hash(new object[]
        {
            "x",
            1,
            "y",
            1,
            "time",
            0.2f,
            "easetype",
            iTween.EaseType.spring,
            "ignoretimescale",
            true
        }));
        // HideMenu removes this entry, so each ShowMenu should be paired with one HideMenu.
        InputManager.Instance().AddBackFunction(new fr(this.HideMenu));
    }

    public virtual void ShowMenuOnly()
    {
        if ((bool)((UnityEngine.Object)bgFade != (UnityEngine.Object)null))
        {
            bgFade.Hide();
        }
        // Unlike ShowMenu, the fade is not parented to the panel, and cc must already be set by an
        // earlier enable.
        bgFade = cc.ShowFade(transform.position.z + 4);
        am = AudioManager.Instance();
        am.PlaySound(am.menuPull);
    }

    public virtual void HideMenuOnly()
    {
        am = AudioManager.Instance();
        am.PlaySound(am.menuPush);
        if ((bool)((UnityEngine.Object)bgFade != (UnityEngine.Object)null))
        {
            bgFade.Hide();
        }
    }

    public virtual void HideMenu()
    {
        am = AudioManager.Instance();
        am.PlaySound(am.menuPush);
        if ((bool)((UnityEngine.Object)bgFade != (UnityEngine.Object)null))
        {
            bgFade.Hide();
        }
        InputManager.Instance().RemoveBackFunction(new fr(this.HideMenu));
        gameObject.SetActive(false);
    }

    public virtual void Main()
    {
    }
}
