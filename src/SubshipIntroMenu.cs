/// <summary>
/// Pop-up describing one kind of subship: SetType stores the kind and ShowMenu fills the shared
/// sprite and the three text fields for it. The picture is copied from the matching template
/// sprite, and the texts come from the Menu language table. A type not handled by the switch leaves
/// the previous contents in place.
/// </summary>
public class SubshipIntroMenu : BasePanel {
	
	private SubshipType		type;
	public exSprite 		sprite;
	public exSpriteFont 	catName;
	public exSpriteFont 	description;
	public exSpriteFont 	background;
	public exSprite 		spriteWeapon;
	public exSprite 		spriteRepair;
	public exSprite 		spriteGold;

	
	/// <summary>
	/// Has no visible effect until the next ShowMenu, which reads the stored type.
	/// </summary>
	public virtual void SetType(SubshipType _type)
	{
		type = _type;
	}
	
	public override void ShowMenu () {
		base.ShowMenu();
		
		UpdateSubshipIntro();
	}
	
	public override void HideMenu () 
	{
		base.HideMenu();
	}
	
	private void UpdateSubshipIntro()
	{
		switch(type)
		{
			case SubshipType.Weapon:
			sprite.SetSprite(spriteWeapon.atlas, spriteWeapon.index, true);
			catName.text = Language.Get("ATTACKSHIP_NAME", "Menu");
			description.text = Language.Get("ATTACKSHIP_DESCRIPTION", "Menu");
			background.text = Language.Get("ATTACKSHIP_BACKGROUND", "Menu");
			break;
			
			case SubshipType.Repair:
			sprite.SetSprite(spriteRepair.atlas, spriteRepair.index, true);
			catName.text = Language.Get("REPAIRSHIP_NAME", "Menu");
			description.text = Language.Get("REPAIRSHIP_DESCRIPTION", "Menu");
			background.text = Language.Get("REPAIRSHIP_BACKGROUND", "Menu");
			break;
			
			case SubshipType.Gold:
			sprite.SetSprite(spriteGold.atlas, spriteGold.index, true);
			catName.text = Language.Get("GOLDSHIP_NAME", "Menu");
			description.text = Language.Get("GOLDSHIP_DESCRIPTION", "Menu");
			background.text = Language.Get("GOLDSHIP_BACKGROUND", "Menu");
			break;
		}
	}
}
