 
/*
 * Instance finds an UpsightManager in the scene and caches it; Main does nothing.
 */
using UnityEngine;

public class UpsightManager : MonoBehaviour
{
    private static UpsightManager instance;

    public static UpsightManager Instance()
    {
        // Returns null if none exists, and the search repeats on each call until one is found.
        if(instance == null)
            instance = FindObjectOfType(typeof(UpsightManager)) as UpsightManager;

        return instance;
    }

    public void Main() { }
}
