/*
 * Lays out every ship on the board and selects the player's current one. Choosing a ship writes
 * its id back as the player's current ship.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ShipSelectBoard : ShipBoard {

	public CatTeamBar catTeamBar;
	public CatSelectBar catSelectBar;
	public ShipInfo[] allShips;
	public ShipSkillSelectSlot skillSlot;

	public override void Awake() {
		base.Awake();
	}
	
	public override void SelectShip() {
		base.SelectShip();

		data.player.curShip = ships[ shipIndex ].id;
	}

	public override void GetShip() {
		base.GetShip();
		int i = 0;

		System.Collections.Generic.List<ShipInfo> tmpList = null;
		tmpList = new System.Collections.Generic.List<ShipInfo>();

		for( i=0; i<allShips.Length; i++ ) {
			allShips[i].UpdateInfo();
			tmpList.Add( allShips[i] );
			allShips[i].gameObject.SetActive(true);
		}
		
		ships = new ShipInfo[ tmpList.Count ];
		for( i=0; i<ships.Length; i++ ) {
			ships[i] = tmpList[i];
			// Ships sit 600 apart in x, so the third ship (i = 2) goes to x 1200.
			int tmpVal = i*600;
			Vector3 tmpPos = ships[i].transform.localPosition;
			float tmpX;
			
			tmpX = tmpVal;
			tmpPos.x = tmpX;
			ships[i].transform.localPosition = tmpPos;

			if( ships[i].id == data.player.curShip ) {
				shipIndex = i;
				SelectShip();

				float x;
				Vector3 tmpPos1;

				// Moves target by the negative of the chosen ship's x, for example -1200 for the
				// third ship.
				x = -ships[ shipIndex ].transform.localPosition.x;
				tmpPos1 = target.transform.localPosition;
				tmpX = x;
				tmpPos1.x = tmpX;

				target.transform.localPosition = tmpPos1;
			}
		}
	}
}
