/*
 * Shows one labelled property row in one of three modes: a plain number (SetNumField), a value
 * with bars and an optional upgrade preview (SetValueField), or wrapped text (SetTextField). Each
 * mode turns on the widgets it needs, hides the others it touches, and SetNumField and both full
 * SetValueField overloads reset the background to LINE_HEIGHT. The bars show fractions of an
 * overall maximum, so a caller passes the largest possible value as _allMaxPoint. Update pulses
 * the point sprites that fall inside the upgrade range.
 */
using UnityEngine;

[System.Serializable]
public class PropertyBlock : MonoBehaviour {
	public exSprite[] points;
	private int point;
	private int upgradePoint;
	private int maxPoint;
	public exSpriteFont tPropertyName;
	public exSpriteFont tPoint;
	public exSpriteFont tUpgrade;
	/// <summary>
	/// Upgrade amount last shown; set to 0 by SetNumField.
	/// </summary>
	public float pUpgrade;
	public UIValue valueBar;
	public UIValue valueMaxBar;
	public UIValue valueNextBar;
	public UICount catNum;
	public exSpriteFont propertyText;
	public exSprite propertyBG;
	public float LINE_HEIGHT = 20;

	public virtual void SetPropertyName(string _name){
		if (tPropertyName != null)
			tPropertyName.text = _name;
	}

	public virtual void SetNumField(string _name, int _num){
		SetPropertyName(_name);
		if (propertyText != null)
			propertyText.gameObject.SetActive(false);

		string format = "(+{0})";

		tPoint.text = _num.ToString();
		tUpgrade.text = string.Empty;
		pUpgrade = 0;
		if (catNum != null)
			catNum.ShowGameObejct(_num);

		if (propertyBG != null){
			propertyBG.scale = new Vector2(propertyBG.scale.x, LINE_HEIGHT);
		}
	}

	/// <summary>
	/// Bar fractions divide by _allMaxPoint, so it must be nonzero. With point 30, upgrade 10, max
	/// 80 and allMax 100, valueBar gets 0.3, valueMaxBar 0.8 and valueNextBar 0.4; in upgrade mode
	/// tPoint reads "40" and tUpgrade "(+10)".
	/// </summary>
	public virtual void SetValueField(
		string _name ,
		int _point ,
		int _upgradePoint ,
		int _maxPoint,
		int _allMaxPoint,
		bool _isUpgradeObj){

		SetPropertyName(_name);
		string format = "(+{0})";
		
		tPoint.gameObject.SetActive(true);
		
		// In upgrade mode the number already includes the upgrade, while the "(+n)" text shows how
		// much of it is new.
		if (_isUpgradeObj == false)
			tPoint.text = _point.ToString();
		else
			tPoint.text = (_point + _upgradePoint).ToString();
		
		
		
		tUpgrade.text = string.Format(format, _upgradePoint.ToString());
		pUpgrade = _upgradePoint;
		
		float tempNum = 0;
		if(valueBar != null){
			valueBar.gameObject.SetActive(true);
			tempNum = _point / System.Convert.ToSingle(_allMaxPoint);
			valueBar.SetValue(tempNum);
		}

		if (valueMaxBar != null){
			valueMaxBar.gameObject.SetActive(true);
			tempNum = _maxPoint / System.Convert.ToSingle(_allMaxPoint);
			valueMaxBar.SetValue(tempNum);
		}
		
		if(valueNextBar != null){
			tempNum = (_point + _upgradePoint) / System.Convert.ToSingle(_allMaxPoint);
			valueNextBar.SetValue(tempNum);
		}
		
		
		// The upgrade text and next-level bar are hidden unless this row is an upgrade preview,
		// even though their values were set above.
		if (_isUpgradeObj){
			tUpgrade.gameObject.SetActive(true);
			if (valueNextBar != null)
				valueNextBar.gameObject.SetActive(true);
		}else{
			tUpgrade.gameObject.SetActive(false);
			if (valueNextBar != null)
				valueNextBar.gameObject.SetActive(false);
		}

		if (propertyBG != null)
			propertyBG.scale = new Vector2(propertyBG.scale.x, LINE_HEIGHT);
	}

		                 

	/// <summary>
	/// Converts to the float overload with no upgrade and the current value also used as the
	/// maximum, so the max bar matches the value bar.
	/// </summary>
	public virtual void SetValueField(string _name, float _point, float _allMaxPoint){
		SetValueField(
			_name,
			_point,
			0,
			_point,
			_allMaxPoint,
			false);
	}
	
	public virtual void SetValueField(
		string _name ,
		float _point ,
		float _upgradePoint ,
		float _maxPoint,
		float _allMaxPoint,
		bool _isUpgradeObj){
		                 
		SetPropertyName(_name);
		string format = "(+{0})";
		
		tPoint.gameObject.SetActive(true);
		
		// "f0" rounds to a whole number, so 12.6 is shown as "13".
		if (_isUpgradeObj == false)
			tPoint.text = _point.ToString("f0");
		else
			tPoint.text = (_point + _upgradePoint).ToString("f0");

		// A zero upgrade leaves the text empty instead of showing "(+0)".
		if (_upgradePoint == 0)
			tUpgrade.text = string.Empty;
		else
			tUpgrade.text = string.Format(format, _upgradePoint.ToString("f0"));
		pUpgrade = _upgradePoint;
		
		float tempNum = 0;
		if (valueBar != null){
			valueBar.gameObject.SetActive(true);
			tempNum = _point / _allMaxPoint;
			valueBar.SetValue(tempNum);
		}

		if (valueMaxBar != null){
			valueMaxBar.gameObject.SetActive(true);
			tempNum = _maxPoint / _allMaxPoint;
			valueMaxBar.SetValue(tempNum);
		}
		                 
		if(valueNextBar != null){
			tempNum = (_point + _upgradePoint) / _allMaxPoint;
			valueNextBar.SetValue(tempNum);
		}
		

		if (_isUpgradeObj){
			tUpgrade.gameObject.SetActive(true);
			if (valueNextBar != null)
				valueNextBar.gameObject.SetActive(true);
		}else{
			tUpgrade.gameObject.SetActive(false);
			if (valueNextBar != null)
				valueNextBar.gameObject.SetActive(false);
		}

		if (propertyText != null)
			propertyText.gameObject.SetActive(false);

		if (propertyBG != null)
			propertyBG.scale = new Vector2(propertyBG.scale.x, LINE_HEIGHT);
	}

	/// <summary>
	/// Does nothing when no text widget is assigned; otherwise valueBar, valueMaxBar, tUpgrade and
	/// tPoint must all be assigned, because they are hidden without null checks.
	/// </summary>
	public virtual void SetTextField(string _name, string _text){
		if (propertyText == null)
			return;

		valueBar.gameObject.SetActive(false);
		valueMaxBar.gameObject.SetActive(false);
		tUpgrade.gameObject.SetActive(false);
		tPoint.gameObject.SetActive(false);
		if (valueNextBar != null)
			valueNextBar.gameObject.SetActive(false);

		SetPropertyName(_name);
		propertyText.gameObject.SetActive(true);
		propertyText.text = _text;

		// The optional WrapText component re-flows the text after it has been set.
		WrapText wt = propertyText.GetComponent(typeof(WrapText)) as WrapText;
		if (wt != null)
			wt.Wrap();

		if (propertyBG != null){
		}
	}
	
	public virtual void Update(){
		for (int i = 0; i < maxPoint; ++i){
			// Only indices from point+1 through point+upgradePoint are pulsed; PingPong moves
			// between 0 and 1 over time, so those sprites fade between green and black.
			if (i > point && i <= point + upgradePoint){
				points[i].color = Color.Lerp(
					Color.green,
					Color.black,
					Mathf.PingPong(Time.time, 1));
			}
		}
	}
}
