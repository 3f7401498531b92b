 
/*
 * An empty MonoBehaviour whose Main method does nothing when called.
 */
using UnityEngine;

public class OnPlayHavenRewards : MonoBehaviour
{
    public void Main() { }
}
