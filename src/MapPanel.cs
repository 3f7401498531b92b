/*
 * A serializable panel with no members beyond those of BasePanel.
 */
using UnityEngine;
using System;

[Serializable]
public class MapPanel : BasePanel {
}
