/*
 * Plays scene-wide audio as one-shots on this object's AudioSource, using clips assigned in the
 * inspector, with a separate volume for menu sounds, effects and voices. Voice arrays are played
 * in rotation through one shared index.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AudioManager : MonoBehaviour
{
    static AudioManager instance;
	
	// for battle frame use
	public AudioClip[]	explosion;
	public AudioClip 	upgradeClip;
	public AudioClip 	upgradeMaxClip;
	
	// for menu use
	public AudioClip	menuPull;
	public AudioClip	menuPush;
	public AudioClip	depart;
	public AudioClip	depart2;
	public AudioClip 	dong;
	
	public AudioClip	button;
	
	public AudioClip	liftUp;
	public AudioClip	liftDown;
	
	public AudioClip	switchClip;
	public AudioClip	errorClip;
	public AudioClip	alertClip;
	
	public AudioClip[]		moneyClip;
	public AudioClip[]	catNormal;
	public AudioClip[] 	catSad;
	public AudioClip[] 	catAngry;
	
	public AudioClip 	rankUp;
	public AudioClip	lockonClip;
	public AudioClip	beatClip;
	
	public AudioSource	bgm;
	public AudioSource	sound;

	public AudioClip	selectClip;
	
	public float		fxVol = 0.3f;
	public float		bgmVol = 0.3f;
	public float		menuVol = 0.3f;
	public float		voiceVol = 0.3f;
	
	// voice methods;
	public int			randomIndex = 0;
	public AudioClip[] catDragClip;
	public AudioClip[] catDropClip;

    public static AudioManager Instance()
    {
        if ( instance == null )
        {
            instance = FindObjectOfType( typeof( AudioManager ) ) as AudioManager;
        }
        return instance;
    }

    public virtual void Awake()
    {
    	// Uses the AudioSource on this object, replacing any value assigned to sound.
    	sound = GetComponent<AudioSource>();
    }

    public virtual void PlaySound(AudioClip _clip)
    {
    	sound.PlayOneShot(_clip, menuVol);
    }
    
    public virtual void PlaySFX(AudioClip _clip)
    {
    	sound.PlayOneShot(_clip, fxVol);
    }
    
    public virtual void PlayExplosion()
    {
    	// Integer Random.Range excludes its maximum, so any index from 0 to Length-1 can be
    	// picked.
    	sound.PlayOneShot(explosion[UnityEngine.Random.Range(0, explosion.Length)], fxVol);
    }
    
    public virtual void PlayVoice(AudioClip _clip)
    {
    	sound.PlayOneShot(_clip, voiceVol);
    }
   
    /// <summary>
    /// Plays clips in order across calls, using one randomIndex shared by every array passed in,
    /// and wraps to 0 at the end. For example, with length 3 and index 2 it plays entry 2 and the
    /// index wraps to 0. An index left over from a longer array is wrapped first.
    /// </summary>
    public virtual void PlayVoiceClips(AudioClip[] _clips)
    {
		// check index
		if(randomIndex < _clips.Length)
		{}
		else
		{
			randomIndex = 0;
		}
		
		// check if null
		if(_clips[randomIndex] != null)
		{
			sound.PlayOneShot(_clips[randomIndex], voiceVol);
			randomIndex++;
			
			if(randomIndex < _clips.Length)
			{}
			else
			{
				randomIndex = 0;
			}
		}
		else
		{
			// A null entry plays nothing and restarts the rotation at 0.
			randomIndex = 0;
			return;
		}
	}
	
}
