/*
 * Moves this object's world X and/or Y to a point given as a main-camera viewport fraction plus a
 * world offset, recomputed on enable and every frame.
 */
using UnityEngine;

[System.Serializable]
public class UILayout : MonoBehaviour 
{
    public bool layoutX;
    public bool layoutY;

    public float screenX;
    public float screenY;
    public float screenFlatX;
    public float screenFlatY;

    public Transform target;
    
    public void OnEnable(){ UIAdjust(); }
    public void Update(){ UIAdjust(); }

    public void UIAdjust()
    {
        // Viewport (0,0) is the bottom-left and (1,1) the top-right, at near-plane depth. For
        // example, screenX 0.5 with screenFlatX 1 gives one unit right of the view's centre.
        Vector3 screen = Camera.main.ViewportToWorldPoint(new Vector3(screenX,screenY,Camera.main.nearClipPlane)) 
                       + new Vector3(screenFlatX, screenFlatY, 0);

        if(layoutX)
            if(target!=null)
            {
                Vector3 pos = transform.position;
                // With a target, the point is treated as local to target and converted to world
                // space before its X is taken.
                pos.x = target.TransformPoint(screen).x;
                transform.position = pos;
            }
            else
            {
                Vector3 pos = transform.position;
                pos.x = screen.x;
                transform.position = pos;
            }
        
        if(layoutY)
            if(target!=null)
            {
                Vector3 pos = transform.position;
                pos.y = target.TransformPoint(screen).y;
                transform.position = pos;
            }
            else
            {
                Vector3 pos = transform.position;
                pos.y = screen.y;
                transform.position = pos;
            }
    }
}
