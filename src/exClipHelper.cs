/*
 * On editor reset, fetches this object's exClipping and registers every exPlane found on this
 * object or its children with it.
 */
using UnityEngine;

[System.Serializable]
public class exClipHelper : MonoBehaviour 
{
    public exClipping clip;

    public void Reset()
    {
        clip = GetComponent(typeof(exClipping)) as exClipping;
        Component[] clips = GetComponentsInChildren(typeof(exPlane));
        for(int i=0;i<clips.Length;i++)
        {
            exPlane p = clips[i] as exPlane;    
            clip.AddPlane(p);
        }
    }

    public void Start()
    {
    }
}
