/*
 * Covers screen transitions with iTween's full-screen fade or a sliding black mask, all ignoring
 * time scale. FadeTo fades to black and passes a target and method name through oncompleteparams
 * to FadeIn. FadeIn sends that message while the screen is covered, then fades back. SlideTo
 * slides the mask in, and SlideIn sends the message, waits, then slides the mask out. The fading
 * flag makes FadeTo and SlideTo ignore calls until the covering phase ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraFade : MonoBehaviour {
	public Texture2D whiteTexture;
	public Texture2D blackTexture;

	public GameObject blackMask;

	private bool fading = false;
	
	private static CameraFade instance = null;
	
	public static CameraFade Instance()
	{
		if(instance == null)
			instance = FindObjectOfType (typeof(CameraFade)) as CameraFade;
		
		return instance;
	}
	public bool fadeStart;
	
	public CameraFade (){
		overTime = 1;
	}
	
	public void Awake ()
	{
		// Creates the fade overlay with the black texture; the later swap and fade calls act on
		// this overlay.
		iTween.CameraFadeAdd(blackTexture);	
		if(fadeStart == true)
			iTween.CameraFadeFrom(1,1);
	}
	
	public float overTime;
	
	/// <summary>
	/// Flashes to white over _time; LighteningOver takes no parameter, so the duration is kept in
	/// overTime for fading back.
	/// </summary>
	public void Lightening (float _time)
	{
		iTween.CameraFadeSwap(whiteTexture);
		overTime = _time;
		iTween.CameraFadeTo(iTween.Hash("amount", 1,
										"time", _time,
										"ignoretimescale", true,
										"oncompletetarget", base.gameObject,
										"oncomplete", "LighteningOver"));
	}
	
	public void LighteningOver ()
	{
		fading = false;
		iTween.CameraFadeTo(iTween.Hash("amount", 0,
										"time", overTime,
										"ignoretimescale", true));
	}
	
	/// <summary>
	/// Covers with black and stays covered, with no callback and no change to fading.
	/// </summary>
	public void FadeOut (){
		iTween.CameraFadeSwap(blackTexture);
		iTween.CameraFadeTo(iTween.Hash("amount", 1,
										"time", 0.5f,
										"ignoretimescale", true));
	}
	
	public void FadeTo (GameObject _completeTarget, string _function){
		// A call made while fading is dropped, so its target never receives the message.
		if(fading == true) return;
		fading = true;
		iTween.CameraFadeSwap(blackTexture);
		iTween.CameraFadeTo(iTween.Hash("amount", 1,
										"time", 0.5f,
										"ignoretimescale", true,
										"oncompletetarget", base.gameObject,
		                                "oncomplete", "FadeIn",
		                                 "oncompleteparams", iTween.Hash("target", _completeTarget, "function", _function)));
	}
	
	public void FadeTo (GameObject _completeTarget, string _function, float _time){
		if(fading == true) return;
		fading = true;
		iTween.CameraFadeSwap(blackTexture);
		iTween.CameraFadeTo(iTween.Hash("amount", 1,
										"time", _time,
										"ignoretimescale", true,
										"oncompletetarget", base.gameObject,
		                                "oncomplete", "FadeIn",
		                                 "oncompleteparams", iTween.Hash("target", _completeTarget, "function", _function)));
	}
	
	/// <summary>
	/// Uncovers and clears fading without sending any message.
	/// </summary>
	public void FadeInforVideoAd (){
		fading = false;
		iTween.CameraFadeSwap(blackTexture);
		iTween.CameraFadeTo(iTween.Hash("amount", 0,
										"time", 0.5f,
										"ignoretimescale", true));
	}
	
	public void FadeIn (Hashtable _params)
	{
		fading = false;
		GameObject _completeTarget = null;
		string _function = null;
		// _params is the table built in FadeTo; the target's method runs while the screen is fully
		// black.
		_completeTarget = (GameObject)_params["target"];
		_function = (string)_params["function"];
		_completeTarget.SendMessage(_function);
		iTween.CameraFadeTo(iTween.Hash("amount", 0,
										"time", 0.5f,
										"ignoretimescale", true));
	}
	
	public IEnumerator SlideIn (Hashtable _params)
	{
		blackMask.gameObject.SetActive(true);
		fading = false;
		GameObject _completeTarget = null;
		string _function = null;
		float _time = 1;
		_completeTarget = (GameObject)_params["target"];
		_function = (string)_params["function"];
		// Unboxing needs a boxed float, which is why the SlideTo calls store 1f or a float _time.
		_time = (float)_params["time"];
		
		_completeTarget.SendMessage(_function);
		yield return new WaitForSeconds(0.5f);	
		
		// Slides the mask on to x of -3000, off screen, and leaves it active.
		iTween.MoveTo(blackMask, iTween.Hash("islocal", true,
		                                     "time", _time, 
		                                     "x", -3000,
		                                     "ignoretimescale", true));
	}
	
	public void SlideTo (GameObject _completeTarget, string _function)
	{
		blackMask.gameObject.SetActive(true);
		if(fading == true) return;
		blackMask.gameObject.SetActive(true);
		fading = true;
		// Stopping first cancels any tween still moving the mask, then it jumps to x 3000 so every
		// slide starts from the same side.
		iTween.Stop(blackMask);
		blackMask.transform.localPosition = new Vector3(3000, 
		                                                blackMask.transform.localPosition.y,
		                                                blackMask.transform.localPosition.z);
		iTween.MoveTo(blackMask, iTween.Hash("islocal", true,
		                                     "time", 1, 
		                                     "x", 0,
		                                     "ignoretimescale", true,
		                                     "oncompletetarget", base.gameObject,
		                                     "oncomplete", "SlideIn",
		                                     "oncompleteparams", iTween.Hash("target", _completeTarget, "function", _function, "time", 1f)));		
	}
	
	/// <summary>
	/// Same as the other SlideTo, but _time is also passed on to SlideIn for the slide out.
	/// </summary>
	public void SlideTo (GameObject _completeTarget, string _function, float _time)
	{
		if(fading == true) return;
		blackMask.gameObject.SetActive(true);
		fading = true;
		iTween.Stop(blackMask);
		blackMask.transform.localPosition = new Vector3(3000, 
		                                                blackMask.transform.localPosition.y,
		                                                blackMask.transform.localPosition.z);
		iTween.MoveTo(blackMask, iTween.Hash("islocal", true,
		                                     "time", _time, 
		                                     "x", 0,
		                                     "ignoretimescale", true,
		                                     "oncompletetarget", base.gameObject,
		                                     "oncomplete", "SlideIn",
		                                     "oncompleteparams", iTween.Hash("target", _completeTarget, "function", _function, "time", _time)));		
	}
	
	public bool IsFading (){
		return fading;
	}
	
	public void Main ()
	{
	}
}
