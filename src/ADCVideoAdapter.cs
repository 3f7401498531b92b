/*
 * Connects the AdColony SDK to the VideoAdapter interface. While enabled, it points the SDK's
 * static callbacks at its own handlers, and Start configures the SDK with an app id and two zones.
 * The "catSlot" placement uses the rewarded V4VC zone and every other placement uses the ordinary
 * video zone. When a video ends, the outcome goes to the success or failure callable held by the
 * base adapter.
 */
using UnityEngine;
 
public class ADCVideoAdapter:VideoAdapter{
    //parameters
    string ADCAppId;
    /// <summary>
    /// Ordinary video zone, used for every placement except "catSlot".
    /// </summary>
    string ADCZoneId;
    /// <summary>
    /// Rewarded zone, used only for the "catSlot" placement.
    /// </summary>
    string ADCV4VCZoneId;
    
    public override void OnEnable(){
        base.OnEnable();
        // The SDK callbacks are static, so the last adapter enabled receives them; OnDisable nulls
        // them so a disabled adapter gets no events.
        AdColony.OnVideoFinished = OnVideoFinished;
        AdColony.OnVideoStarted = OnVideoStarted;
        AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
        AdColony.OnV4VCResult = OnV4VCResult; 
    }
    
    public override void OnDisable(){
        base.OnDisable();
        AdColony.OnVideoFinished = null;
        AdColony.OnVideoStarted = null;
        AdColony.OnAdAvailabilityChange = null;
        AdColony.OnV4VCResult = null;
    }
    
    override public void Start(){
        base.Start();
        ADCAppId = "ADCOLONY_APP_ID";
        ADCZoneId = "ADCOLONY_ZONE_ID";
        ADCV4VCZoneId = "ADCOLONY_V4VC_ZONE_ID";
        // Registers both zones that HasVideo and ShowVideo later query, after the id fields are
        // filled in.
        AdColony.Configure( "319", ADCAppId, new string[]{ADCZoneId,ADCV4VCZoneId} );
    }
        
    /// <summary>
    /// Left empty, so no explicit caching request is made for either zone.
    /// </summary>
    override public void CacheVideo(string placement){
    }
    
    override public bool HasVideo(string placement){
        if(placement == "catSlot"){
            DebugMgr.Log("AdColony V4VC Available: " + AdColony.IsV4VCAvailable(ADCV4VCZoneId));
            return AdColony.IsV4VCAvailable(ADCV4VCZoneId);
        }else{
            DebugMgr.Log("AdColony Video Available: " + AdColony.IsVideoAvailable(ADCZoneId));
            return AdColony.IsVideoAvailable(ADCZoneId);
        }
    }
    
    override public void ShowVideo(string placement){
        if(placement == "catSlot"){
            const bool DISPLAY_GET_IT_FREE_MESSAGE = false;
            AdColony.ShowV4VC( DISPLAY_GET_IT_FREE_MESSAGE, ADCV4VCZoneId );
        }else{
            AdColony.ShowVideoAd(ADCZoneId);
        }
    }
    
    void OnVideoStarted(){
        DebugMgr.Log("On ADC Video Started");
    }
    
    void OnVideoFinished( bool ad_was_shown ){
        DebugMgr.Log("On ADC Video Finished");
        // A video that was not shown goes to the failure callable; each callable is invoked only
        // if set, with an empty argument array.
        if( ad_was_shown ){
            if(finishVideoWithSuccess != null){
                DebugMgr.Log("On ADC Video Successed");
                finishVideoWithSuccess.Call(new object[0]);
            }
        }else if(finishVideoWithFailure != null){
            DebugMgr.Log("On ADC Video Failed");
            finishVideoWithFailure.Call(new object[0]);
        }
    }
    
    void OnAdAvailabilityChange( bool available, string zone_id ){
        DebugMgr.Log( "AdAvailabilityChange available: " + available.ToString() + " zone_id: " + zone_id );
    }
    
    void OnV4VCResult( bool success, string name, int amount ){
        if( success ) DebugMgr.Log( "V4VC SUCCESS: name = " + name + ", amount = " + amount );
        else  DebugMgr.Log( "V4VC FAILED!" );
    }
}
