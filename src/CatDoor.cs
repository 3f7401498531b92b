/*
 * Animates a door made of two leaves. The up and down leaves are tweened along local y, and
 * LateUpdate resizes each border sprite every frame from a transform's height, so the leaves
 * stretch as they move. Close slides both leaves to y -20 and turns the light on. Open slides them
 * apart to 60 and -70, and AfterOpen then hides the leaves and the light. CloseOpen closes the
 * door and then calls Open through the up tween's oncomplete; Open first runs and clears any
 * stored actionFunc, so that action fires while the door is shut.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CatDoor : MonoBehaviour
{
    public exSpriteBorder up;
    public exSpriteBorder down;
    public Transform upTransform;
    public Transform downTransform;
    public Boo.Lang.ICallable actionFunc;
    public AudioClip doorOpenClip;
    public GameObject lightObj;

    public virtual void Open()
    {
        // actionFunc is cleared after its call, so a stored action runs once even if Open is
        // called again.
        if (!RuntimeServices.EqualityOperator(actionFunc, null))
        {
            actionFunc.Call(new object[]{});
            actionFunc = null;
        }
        // Only the up tween reports completion; both tweens last 0.15 s, so AfterOpen runs once
        // both leaves have reached their open positions.
        iTween.MoveTo(up.gameObject, iTween.Hash(new object[]
        {
            "y",
            60,
            "islocal",
            true,
            "time",
            0.15f,
            "easetype",
            iTween.EaseType.linear,
            "oncompletetarget",
            gameObject,
            "oncomplete",
            "AfterOpen"
        }));
        iTween.MoveTo(down.gameObject, iTween.Hash(new object[]
        {
            "y",
            -70,
            "islocal",
            true,
            "time",
            0.15f,
            "easetype",
            iTween.EaseType.linear
        }));
        if ((bool)(doorOpenClip != null))
        {
            AudioManager.Instance().PlaySFX(doorOpenClip);
        }
    }

    public virtual void AfterOpen()
    {
        if ((bool)((UnityEngine.Object)lightObj != (UnityEngine.Object)null))
        {
            lightObj.SetActive(false);
        }
        // Hidden leaves cost nothing while open; Close and CloseOpen reactivate them before
        // tweening.
        up.gameObject.SetActive(false);
        down.gameObject.SetActive(false);
    }

    public virtual void Close()
    {
        // Reactivation comes first because AfterOpen left both leaves inactive.
        up.gameObject.SetActive(true);
        down.gameObject.SetActive(true);
        if ((bool)((UnityEngine.Object)lightObj != (UnityEngine.Object)null))
        {
            lightObj.SetActive(true);
        }
        iTween.MoveTo(up.gameObject, iTween.Hash(new object[]
        {
            "y",
            -20,
            "islocal",
            true,
            "time",
            0.15f,
            "easetype",
            iTween.EaseType.linear
        }));
        iTween.MoveTo(down.gameObject, iTween.Hash(new object[]
        {
            "y",
            -20,
            "islocal",
            true,
            "time",
            0.15f,
            "easetype",
            iTween.EaseType.linear
        }));
    }

    public virtual void CloseOpen(Boo.Lang.ICallable _action)
    {
        up.gameObject.SetActive(true);
        down.gameObject.SetActive(true);
        // The callback is stored before the close tween, whose completion calls Open, which runs
        // it.
        actionFunc = _action;
        iTween.MoveTo(up.gameObject, iTween.Hash(new object[]
        {
            "y",
            -20,
            "islocal",
            true,
            "time",
            0.15f,
            "oncompletetarget",
            gameObject,
            "oncomplete",
            "Open",
            "easetype",
            iTween.EaseType.linear
        }));
        iTween.MoveTo(down.gameObject, iTween.Hash(new object[]
        {
            "y",
            -20,
            "islocal",
            true,
            "time",
            0.15f,
            "easetype",
            iTween.EaseType.linear
        }));
    }

    /// <summary>
    /// This overload leaves actionFunc untouched, so an action stored earlier still runs when Open
    /// is reached.
    /// </summary>
    public virtual void CloseOpen()
    {
        up.gameObject.SetActive(true);
        down.gameObject.SetActive(true);
        iTween.MoveTo(up.gameObject, iTween.Hash(new object[]
        {
            "y",
            -20,
            "islocal",
            true,
            "time",
            0.15f,
            "oncompletetarget",
            gameObject,
            "oncomplete",
            "Open",
            "easetype",
            iTween.EaseType.linear
        }));
        iTween.MoveTo(down.gameObject, iTween.Hash(new object[]
        {
            "y",
            -20,
            "islocal",
            true,
            "time",
            0.15f,
            "easetype",
            iTween.EaseType.linear
        }));
    }

    public virtual void LateUpdate()
    {
        // Heights track position: up gets 80 minus its y, so 100 at y -20 and 20 at y 60; down
        // gets y plus 90, so 70 at -20 and 20 at -70.
        up.height = -(upTransform.localPosition.y) + 80;
        down.height = downTransform.localPosition.y + 90;
    }

    public virtual void Main()
    {
    }
}
