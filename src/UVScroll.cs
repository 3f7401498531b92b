/*
 * Scrolls the main texture of this object's material each frame by subtracting a speed-scaled time
 * step from its offset, then wraps each axis into the 0 to 1 range.
 */
using UnityEngine;

[System.Serializable]
public class UVScroll : MonoBehaviour {
    
    public float scrollSpeedX = 5.0f;
    public float scrollSpeedY = 0.0f;
    public Material scrollMaterial;

    private float secretSpeedScale = 0.01f;

    public void Awake()
    {
        if(renderer==null)
        {
            if(Stats.Analytics.DEBUG) Debug.LogWarning("No renderer found on this object");
        }
        
        scrollMaterial = renderer.material;
        if(scrollMaterial==null)
        {
            if(Stats.Analytics.DEBUG) Debug.LogError("No material found on this object");
        }
    }

    public void Update()
    {
        // With scrollSpeedX 5 and a 0.02 step, X falls by 5 × 0.02 × 0.01 = 0.001 per frame.
        float xOffset = scrollMaterial.mainTextureOffset.x - TimerController.deltaTime * scrollSpeedX * secretSpeedScale;
        float yOffset = scrollMaterial.mainTextureOffset.y - TimerController.deltaTime * scrollSpeedY * secretSpeedScale;
        
        Vector2 offset = scrollMaterial.mainTextureOffset;
        offset.x = xOffset;
        offset.y = yOffset;
        scrollMaterial.mainTextureOffset = offset;
        
        // Offsets at or below zero jump to 1 and those above 1 jump to 0. The negated test also
        // sends NaN to 1.
        if(!(offset.x > 0))
            offset.x = 1f;
        
        if(!(offset.y > 0))
            offset.y = 1f;
        
        if(!(offset.x <= 1f))
            offset.x = 0;
        
        if(!(offset.y <= 1f))
            offset.y = 0;
        
        scrollMaterial.mainTextureOffset = offset;
    }
}
