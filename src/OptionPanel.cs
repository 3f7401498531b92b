/*
 * Start binds each check box's on and off actions to the setters, which write volume or 0 and save
 * at once; ShowMenu sets both boxes from the current volumes every time the panel opens.
 */
using UnityEngine;

// Sound and music switches; the volumes are AudioManager's and are kept by ProfileManager.SaveOption.
[System.Serializable]
public class OptionPanel : BasePanel
{
	public CheckBox soundBox;
	public CheckBox musicBox;
	public float volume = 0.3f;

	public override void Start()
	{
		base.Start();
		soundBox.onFunc = new CallableAction(delegate { SetSound(volume); });
		soundBox.offFunc = new CallableAction(delegate { SetSound(0); });
		musicBox.onFunc = new CallableAction(delegate { SetMusic(volume); });
		musicBox.offFunc = new CallableAction(delegate { SetMusic(0); });
	}

	public override void ShowMenu()
	{
		base.ShowMenu();
		AudioManager am = AudioManager.Instance();
		soundBox.on = am.fxVol > 0;
		soundBox.UpdateState();
		musicBox.on = am.bgmVol > 0;
		musicBox.UpdateState();
	}

	public virtual void SetSound(float _vol)
	{
		AudioManager am = AudioManager.Instance();
		am.fxVol = _vol;
		// One sound switch drives the effects, menu and voice volumes together.
		am.menuVol = _vol;
		am.voiceVol = _vol;
		ProfileManager.Instance().SaveOption();
	}

	public virtual void SetMusic(float _vol)
	{
		AudioManager am = AudioManager.Instance();
		am.bgmVol = _vol;
		// The music source's own volume is set as well as bgmVol, so the playing music changes at
		// once.
		am.bgm.volume = _vol;
		ProfileManager.Instance().SaveOption();
	}
}
