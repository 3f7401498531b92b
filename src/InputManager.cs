/*
 * Reads the mouse or single touch and the Escape key each frame, and tracks cats in equip slots by
 * weapon type. A tap casts a sphere into the scene, sorts the hits nearest the camera first, and
 * hands them to enemies, custom buttons and drag items. Escape runs the most recently added entry
 * of backAction, a list GameManager fills to register what back should do. CheckCombine compares
 * the count of same-type cats before and after a change to power cats up or down and update the
 * combo score.
 */
using UnityEngine;
using System.Collections.Generic;
using ICallable = Boo.Lang.ICallable;

[System.Serializable]
public class InputManager : MonoBehaviour {
	[System.NonSerialized]
	static InputManager instance;
	
	Ray ray;
	RaycastHit hit;
	int layerMask;
	
	ScoreManager sm;
	Database data;
	AIManager AI;
	TutorialManager tm;
		
	public EquipSlot[] equipSlots;
	/// <summary>
	/// Indexed by (int)WeaponType; holds how many equip slots carry each weapon type, zeroed in
	/// GameStart.
	/// </summary>
	public int[] weaponCount;
	
	public Aim aim;
	
	public Entity target;
	public Vector2 mousePos;
	public bool mouseDown;
	public bool AIOn;
	
	/// <summary>
	/// Used as a stack: Update calls only the last entry on Escape.
	/// </summary>
	public List<ICallable> backAction;
	/// <summary>
	/// When true, Escape is ignored.
	/// </summary>
	public bool lockBackAction;
	public static InputManager Instance(){
		if(instance == null) instance = FindObjectOfType(typeof(InputManager)) as InputManager; 
		return instance;
	}
		
	public virtual void Awake(){
		sm = ScoreManager.Instance();
		data = Database.Instance();
		AI = AIManager.Instance();
		tm = TutorialManager.Instance();
		
		backAction = new List<ICallable>();
		
		// Single touch only, so a tap maps to one pointer position.
		Input.multiTouchEnabled = false;
	}
	
	public virtual void Start () {
		mousePos = Input.mousePosition;
	}

	public virtual void GameStart(){
		
		// Rebuilt each run from every EquipSlot in the scene; the slot methods below depend on
		// this array.
		equipSlots = (EquipSlot[])FindObjectsOfType (typeof(EquipSlot));
		for(int i = 0; i<weaponCount.Length; i++){
			weaponCount[i] = 0;
		}
		
		if(AIOn){
			AI.GameStart();
		}
		
	}
	
	public virtual void ShowAllEquipSlots(){
		for(int i = 0; i<equipSlots.Length; i++){
			if(equipSlots[i]!=null){
				equipSlots[i].Show();
			}
		}
	}
	public virtual void HideAllEquipSlots(){
		for(int i = 0; i<equipSlots.Length; i++){
			// Empty slots stay shown.
			if(equipSlots[i]!=null && !equipSlots[i].IsEmpty()){
				equipSlots[i].Hide();
			}
		}
	}
	
	public virtual void UpdateCount(WeaponType _type, int count){
		// Adds count as a delta, which may be negative, to the running total for _type.
		weaponCount[(int)_type] += count;
	}
	
	public virtual void GetCount(WeaponType _type){
		
		int _count = 0;
		// Recounts from scratch: a slot counts when it has a weapon object and a weapon of _type.
		for(int i = 0; i<equipSlots.Length; i++){
			if(equipSlots[i].weaponObj != null && equipSlots[i].weapon != null && equipSlots[i].weapon.type == _type){
				_count ++;
			}
		}
		weaponCount[(int)_type] = _count;
		
	}
	
	/// <summary>
	/// Three or more cats of one type form a combo. Example: 3 before and 2 after drops below 3
	/// with _isCombo true, so the combo resets and those cats power down; 2 before and 3 after is
	/// an increase reaching 3, so the combo grows and cats power up; 4 before and 3 after stays a
	/// combo without increase, so nothing happens.
	/// </summary>
	public virtual void CheckCombine(WeaponType _type){
			
		bool _isCombo = false;
		
		int _lastCount = weaponCount[(int)_type];
		
		if(weaponCount[(int)_type] >= 3){
			_isCombo = true;
		}
	
		GetCount(_type);
		
			
		bool _isIncreased;
		
		if(weaponCount[(int)_type] >= _lastCount){
			_isIncreased = true;
		}else{
			_isIncreased = false;
		}
		
		
	
		if(weaponCount[(int)_type] < 3 && _isCombo != false){
			
				sm.ResetCombo();
        sm.AddComboCount();
			
				PowerDown(_type);
				ComboReinforcementMgr.Instance().Reset();
			
		}else if(weaponCount[(int)_type] >= 3){
			if(_isIncreased){
				sm.AddCombo();
				PowerUp(_type);
				ComboReinforcementMgr.Instance().Check(_type);
			}
		}
		
		
		
	}
	
	public virtual void PowerDown(WeaponType _type){
		for(int i = 0; i<equipSlots.Length; i++){
			if(equipSlots[i].weaponObj != null && equipSlots[i].weapon != null && equipSlots[i].weapon.type == _type){
				equipSlots[i].cat.PowerDown();
			}
		}
	}
	
	public virtual void PowerUp(WeaponType _type){
		for(int i = 0; i<equipSlots.Length; i++){
			if(equipSlots[i].weaponObj != null && equipSlots[i].weapon != null && equipSlots[i].weapon.type == _type){
				equipSlots[i].cat.PowerUp();
			}
		}
		// Every power-up also starts PlayerController's TakeScreenShot coroutine with 2f.
		StartCoroutine(PlayerController.Instance().TakeScreenShot(2f));
	}
	
	public virtual void AddBackFunction(ICallable _func){
		backAction.Add(_func);
	}
	
	public virtual void RemoveBackFunction(ICallable _func){
		// Stops at the first match, since removing from the list mid-foreach would make the
		// enumerator throw on its next step.
		foreach(object _item in backAction){
			if(_item is ICallable && Equals(_item, _func)){
				backAction.Remove((ICallable)_item);
				break;
			}
		}
	}
	
	public virtual void ClearBackFunction(){
		backAction.Clear();
	}
	
	public virtual void QuitApp(){
		Application.Quit();
	}
	
	public virtual void ShowQuit(){
		MessageManager.Instance().AddMessage(Language.Get("Message","Menu"),Language.Get("Quit_Tip","Menu"),new CallableAction(QuitApp));
	}
	
	public virtual void Update () {
		
		/////////////////mouse///////////////////////

		#region
		bool _tap = false;
		
		if ( Input.GetMouseButtonDown(0) ){
			mouseDown = true;
			_tap = true;
		}
		if ( Input.GetMouseButtonUp(0) ){
			mouseDown = false;
		}
		
		
        mousePos = Input.mousePosition;
		
		if ((Input.GetKeyDown (KeyCode.Escape) && !lockBackAction)){
			// Escape does nothing during the tutorial or while the waiting panel is shown.
			if(tm.InTutorial() || MenuSystem.Instance().waitingPanel.gameObject.activeInHierarchy){

			}else{
				if(backAction.Count>0){
					ICallable _func = backAction[backAction.Count-1];
					_func.Call(new object[0]);
				}
				
			}
			
			
			
		}
		#endregion
		
		if(!CameraFade.Instance().IsFading()){

			// _tap is true only on the frame the button went down, and taps are ignored while a
			// camera fade runs.
			if(_tap){
				
					ray = Camera.main.ScreenPointToRay (mousePos);
					
					// Only colliders on layer 8 are hit.
					layerMask = 1 << 8;
					
					RaycastHit[] _hits;

					// The sphere, radius 50, starts 500 units behind the ray origin on z and
					// travels 2500 units along +z, spanning from origin z-500 to origin z+2000.
					_hits = Physics.SphereCastAll(ray.origin + new Vector3 (0, 0, -500), 50, new Vector3 (0, 0, 1), 2500, layerMask);

					// Nearest to the camera first, so a blocking custom button or a drag item cuts
					// off hits behind it.
					SortByDistance(_hits);
					for(int i = 0; i<_hits.Length; i++){
						hit = _hits[i];
						
						if(hit.collider.CompareTag("Enemy")){
							for(int k = 0; k<equipSlots.Length; k++){
								if(equipSlots[k].weaponObj != null){
									// Every slot with a weapon object has its cat target the
									// tapped enemy.
									equipSlots[k].cat.SetTarget(hit.collider.GetComponent(typeof(Entity)) as Entity);
								}
							}
						
							// Preview enemies get cat targets but never the aim marker.
							if(hit.collider.GetComponent(typeof(PreviewEnemy)) as PreviewEnemy == null){
								aim.SetTarget(hit.collider.transform);
							}
			
							
						}
						
						if(hit.collider.CompareTag("CustomButton")){
							
							CustomButton _customBtn = hit.collider.GetComponent(typeof(CustomButton)) as CustomButton;
							_customBtn.Tap();
							// A blocking button ends tap handling for this frame.
							if(_customBtn.block){
								return;
							}
							
						}
						
						if(hit.collider.CompareTag("DragItem")){
							DragItem _dragItem = hit.collider.gameObject.GetComponent(typeof(DragItem)) as DragItem;
							_dragItem.Tap();

							break;//不是碰到最近的一个就退出循环，谁知道for循环里面的下一个交换按钮是谁。可能是这次点击想交换的原定按钮的上一次交换结果
						}
						
					}
					
				}
			
		}
		
	}
	
	
	/// <summary>
	/// Bubble sort in place, ascending by z distance from the camera; _finished is set when a pass
	/// swapped something, and passes repeat until one makes no swap. Example: offsets 30,10,20
	/// become 10,20,30 in one swapping pass, then a clean pass ends it. Zero or one hit ends after
	/// a single empty pass.
	/// </summary>
	public virtual void SortByDistance(RaycastHit[] _hits){
		
		CameraController _cameraController = CameraController.Instance();
		
		bool _finished;
		
		while(true){
			_finished = false;
			
			for(int i =0; i < _hits.Length - 1; i++){
				if( _hits[i].collider.transform.position.z - _cameraController.transform.position.z > _hits[i+1].collider.transform.position.z - _cameraController.transform.position.z){
			
					RaycastHit _temp = _hits[i];
					_hits[i] = _hits[i+1];
					_hits[i+1] = _temp;
					_finished = true;
				}
			}
			
			if(!_finished){
				break;
			}
		}
		
		
	}
	
	
	/// <summary>
	/// Picks uniformly among slots whose weapon object exists and is active; the int Random.Range
	/// excludes its upper bound, so the index stays within 0..Count-1. Returns null when none
	/// qualify.
	/// </summary>
	public virtual EquipSlot GetCatSlot(){
		
		List<EquipSlot> _list = null;
		_list = new List<EquipSlot>();
		
		for(int i = 0; i<equipSlots.Length; i++){
			
			if(equipSlots[i].weaponObj != null && equipSlots[i].weaponObj.activeInHierarchy){
	
				_list.Add(equipSlots[i] as EquipSlot);
			}
			
		}
		
		if(_list.Count>0){
			return _list[Random.Range(0,_list.Count)];
		}else{
			return null;
		}
		
	}

}
