/*
 * Holds one group of objects that CameraController switches on and off together.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Background {
	public GameObject[] bg;
}
