/*
 * Shows a fraction from 0 to 1 by stretching a sprite's x scale against fullScale. Health bars,
 * where isNotHP is false, also change color. Show and Hide switch the parent object on and off.
 */
using UnityEngine;

public class HPbar : UIValue
{
		public exSprite graphics;
		public float fullScale=100;
		public bool isNotHP;

		public virtual void Reset ()
		{
				graphics = GetComponent (typeof(exSprite)) as exSprite;
				// Uses the sprite's current x scale as full width, so call Reset while the bar is
				// drawn at full size.
				fullScale = graphics.scale.x;
		}

		public virtual void SetFullScale (float _fullScale)
		{
				fullScale = _fullScale;
		}

		public virtual void Show ()
		{
				transform.parent.gameObject.SetActive (true);
		}

		public virtual void Hide ()
		{
				transform.parent.gameObject.SetActive (false);
		}

		public override void SetValue (float _percentage)
		{
				base.SetValue (_percentage);
				if (!isNotHP) {
						// With fullScale 100, a value of 0.5 gives width 50 and turns yellow.
						// Values of 0.75 and above are green, 0.25 up to 0.75 yellow, and below
						// 0.25 red. Negative widths are clamped to zero, but values above 1 are
						// not capped.
						graphics.scale = new Vector2 (_percentage * fullScale, graphics.scale.y);
						if (graphics.scale.x < 0) {
								graphics.scale = new Vector2 (0, graphics.scale.y);
						}
						if (_percentage >= 0.75f)
								graphics.color = Color.green;
						if (_percentage < 0.75f)
								graphics.color = Color.yellow;
						if (_percentage < 0.25f)
								graphics.color = Color.red;
				} else {
						graphics.scale = new Vector2 (_percentage * fullScale, graphics.scale.y);
						if (graphics.scale.x < 0) {
								graphics.scale = new Vector2 (0, graphics.scale.y);
						}
				}
		}
}
