 
/*
 * An empty MonoBehaviour whose Main method does nothing when called.
 */
using UnityEngine;

public class OnPlayHavenPurchase : MonoBehaviour
{
    public void Main() { }
}
