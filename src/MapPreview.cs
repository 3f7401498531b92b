using UnityEngine;

// The ready menu's stage preview.
[System.Serializable]
public class MapPreview : MonoBehaviour
{
}
