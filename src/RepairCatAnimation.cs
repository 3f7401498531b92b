/*
 * Relays Ready, SelectTool and PlaySound calls to the RepairCatController in repairCat, which must
 * be assigned before any of them runs.
 */
using System;
using UnityEngine;

[Serializable]
public class RepairCatAnimation : MonoBehaviour
{
	public RepairCatController repairCat;

	public RepairCatAnimation()
	{
	}

	public virtual void Ready()
	{
		this.repairCat.Ready();
	}

	public virtual void SelectTool()
	{
		this.repairCat.SelectTool();
	}

	public virtual void PlaySound()
	{
		this.repairCat.PlaySound();
	}

	public virtual void Main()
	{
	}

}
