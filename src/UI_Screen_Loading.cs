/*
 * Covers the view with a large white square for two seconds, then opens the main menu.
 */
using UnityEngine;


public class UI_Screen_Loading : UI_Screen_DeathSquared_Base {

	MGBaseObject _calvavexLogo;
	float timeToExit = 2.0f;

	public UI_Screen_Loading() {
	}

	public override void init() {
		screenName = "LOADING...";
		base.init();
	}

	protected override void createScreenArrangement() {
		base.createScreenArrangement();

		//sort of overkill!
		MGUIObject bgObj = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		bgObj.s = 10000;
		bgObj.z = 100;
		bgObj.setColor(Color.white);
	}

	public override void Update() {
		base.Update();

		// Clamping to 0 makes the outer check fail afterwards, so the main menu opens only once.
		if (timeToExit > 0) {
			timeToExit -= MGTime.deltaTime;
			if (timeToExit <= 0) {
				timeToExit = 0;
				UI_MenuSystem.instance.openUIScreen<UI_Screen_MainMenu>();
			}
		}
	}
}
