/*
 * Holds a SponsorPayPlugin reference and configuration strings set in the constructor. Every
 * VideoAdapter override and every SDK callback handler has an empty body, and HasVideo always
 * returns false, so this adapter never reports a video as ready.
 */
using System;
using SponsorPay;

[Serializable]
public class SPVideoAdapter : VideoAdapter
{
	public SponsorPayPlugin sponsorPayPlugin;
	
	private Boolean sponsorPayVideoLoaded;
	
	private Boolean sponsorPayVideoPlaying;
	
	private String SPAppId;
	
	private String SPSecurityToken;
	
	private String SPUserId;
	
	private String customCurrencyName;
	
	private Boolean mbeVCSshowNotification;
	
	public SPVideoAdapter()
	{
		this.SPAppId = "YOUR_SPONSORPAY_APP_ID";
		this.SPSecurityToken = "YOUR_SPONSORPAY_SECURITY_TOKEN";
		this.SPUserId = "test_user_id_1";
		this.customCurrencyName = "fish";
	}
	
	public override void Start()
	{
	}
	
	public override void CacheVideo(String placement)
	{
	}
	
	public override bool HasVideo(String placement)
	{
		return false;
	}
	
	public override void ShowVideo(String placement)
	{
	}
	
	public virtual void OnNativeExceptionReceivedFromSDK(String message)
	{
	}
	
	public virtual void OnSPBrandEngageErrorReceived(String message)
	{
	}
	
	public virtual void OnSPBrandEngageResponseReceived(Boolean offersAvailable)
	{
	}
	
	public virtual void OnMBEResultReceived(String message)
	{
	}
	
	public virtual void OnOFWResultReceived(String message)
	{
	}
	
	public virtual void OnSPInterstitialStatusCloseReceived(String closeReason)
	{
	}
	
	public virtual void OnSPInterstitialStatusErrorReceived(String message)
	{
	}
	
	public virtual void OnSPDeltaOfCoinsReceived(Double deltaOfCoins, String lastTransactionId)
	{
	}
	
	public virtual void OnSPDeltaOfCoinsRequestFailed(RequestError error)
	{
	}
	
	public virtual void OnSPInterstitialResponseReceived(Boolean adsAvailable)
	{
	}
	
	public virtual void OnSPInterstitialErrorReceived(String message)
	{
	}
}
