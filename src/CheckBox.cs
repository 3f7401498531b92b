/*
 * Toggles a state with a CustomButton, where the cross is shown when off. ToggleButton and SetOn
 * update the cross and call onFunc or offFunc, while UpdateState only updates the visual. Both
 * callbacks must be assigned before either is used.
 */
using UnityEngine;

[System.Serializable]
public class CheckBox : MonoBehaviour
{
	public exSprite box;
	public CustomButton btn;
	public Color onColor = Color.green;
	public Color offColor = Color.red;
	public bool on;
	public Boo.Lang.ICallable onFunc;
	public Boo.Lang.ICallable offFunc;
	public GameObject cross;
	
	public virtual void Awake (){
		btn = GetComponent(typeof(CustomButton)) as CustomButton;
	}
	
	public virtual void Start (){
		btn.releaseFunc = new CallableAction(this.ToggleButton);
		UpdateState();
	}
	
	public virtual void UpdateState (){
		if(on)
			cross.SetActive(false);
		else
			cross.SetActive(true);
	}
	
	public virtual void ToggleButton (){
		on = !on;
		
		if(on){
			cross.SetActive(false);
			onFunc.Call(new object[0]);
		}else{
			cross.SetActive(true);
			offFunc.Call(new object[0]);	
		}
	}
	
	/// <summary>
	/// Unlike UpdateState, this runs the callback even when the state is unchanged.
	/// </summary>
	public virtual void SetOn (bool _on){
		on = _on;
		if(on){
			cross.SetActive(false);
			onFunc.Call(new object[0]);
		}else{
			cross.SetActive(true);
			offFunc.Call(new object[0]);	
		}
	}
}
