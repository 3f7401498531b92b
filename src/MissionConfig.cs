using System;

/// <summary>
/// Serializable, so Unity can save and edit it when used as a field.
/// </summary>
[System.Serializable]
public class MissionConfig
{
	public int version;

	public MissionDetail[] configData;
}
