/*
 * Shows a flashing alert board. NormalAlert and Alert activate the object, play the alert sound
 * and make each cat in the input manager's equip slots show a short text. Update then pulses the
 * background sprite's alpha until interval seconds have passed. Alert also plays the warning
 * animation and stops the background music while swapping in the boss clip, which Update starts
 * again when that alert ends. OnDisable and the end of Update both clear isAlerting and zero the
 * alpha, so a later alert can start fresh.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AlertBoard : MonoBehaviour
{
    public exSprite alertBG;
    private int stage;
    private float toggle;
    public float interval;
    public bool isAlerting;
    public Animator anim;
    public int alertType;

    public AlertBoard()
    {
        // Length of one alert in TimerController seconds, counted by toggle in Update.
        interval = 3;
    }

    public virtual void NormalAlert()
    {
        gameObject.SetActive(true);
        // A call during a running alert only re-activates the object and returns, so toggle is not
        // reset and the alert is not lengthened.
        if (!isAlerting)
        {
            isAlerting = true;
        }
        else
        {
            return;
        }
        alertType = 0;
        toggle = 0;
        AudioManager.Instance().PlaySFX(AudioManager.Instance().alertClip);
        InputManager im = InputManager.Instance();
        int i = 0;
        for (; i < (im.equipSlots.Length); i++)
        {
            if (((UnityEngine.Object)im.equipSlots[i].cat != (UnityEngine.Object)null))
            {
                im.equipSlots[i].cat.ShowText(">.<", 5f, true);
            }
        }
    }

    public virtual void Alert()
    {
        // alertType is set before the guard, so even a repeated call switches the ending to the
        // branch that restarts the music, and the animation replays.
        alertType = 1;
        gameObject.SetActive(true);
        anim.Play("WarningBoard");
        if (!isAlerting)
        {
            isAlerting = true;
        }
        else
        {
            return;
        }
        toggle = 0;
        AudioManager.Instance().PlaySFX(AudioManager.Instance().alertClip);
        InputManager im = InputManager.Instance();
        int i = 0;
        for (; i < (im.equipSlots.Length); i++)
        {
            if (((UnityEngine.Object)im.equipSlots[i].cat != (UnityEngine.Object)null))
            {
                im.equipSlots[i].cat.ShowText(">.<", 5f, true);
            }
        }
        GameManager.Instance().bgm.Stop();
        // The clip is only swapped here; Update's alertType 1 branch calls Play once the board has
        // finished.
        GameManager.Instance().bgm.clip = GameManager.Instance().bossBGM;
    }

    public virtual void OnDisable()
    {
        isAlerting = false;
        int num = 0;
        Color val = alertBG.color;
        float num2;
        val.a = (float)(num2 = (float)num);
        Color color;
        alertBG.color = color = val;
    }

    public virtual void Update()
    {
        float temp;
        Color val;
        int num;
        Color color;
        if (isAlerting)
        {
            if ((float)toggle < (float)interval)
            {
                toggle += TimerController.deltaTime;
                // PingPong with length 0.5 rises from 0 to 0.5 and back each second, e.g. toggle
                // 0.7 gives alpha 0.3, so the default 3 second interval gives three flashes that
                // never pass half opacity.
                temp = Mathf.PingPong((float)toggle, 0.5f);
                val = alertBG.color;
                float a;
                val.a = a = temp;
                Color color2;
                alertBG.color = color2 = val;
            }
            else
            {
                num = 0;
                color = alertBG.color;
                float a2;
                color.a = a2 = (float)num;
                Color color3;
                alertBG.color = color3 = color;
                isAlerting = false;
                // Deactivating fires OnDisable, which repeats the alpha and flag reset, so both
                // exits leave the same state.
                gameObject.SetActive(false);
                if (alertType == 0)
                {
                    return;
                }
                else if (alertType == 1)
                {
                    GameManager.Instance().bgm.Play();
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
