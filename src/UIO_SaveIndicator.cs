/*
 * Shows a looping loader sprite and a saving caption near the bottom-right corner for two seconds
 * after each save. Initialise builds both hidden and must run before ShowSaveIndicator. Each
 * ShowSaveIndicator call restarts the two-second window, and Update hides both once that window
 * has passed.
 */
using UnityEngine;

public class UIO_SaveIndicator : MGObjectContainer
{
	public MGBaseObject widget;
	public MGTextField text;
	public bool isActive;

	float lastActiveTime;
	const float indicatorShowTime = 2f;

	public void Initialise()
	{
		widget = createSprite("Loader");
		widget.GetComponent<MGSpriteComponent>().framerate = 0.5f;
		widget.GetComponent<MGSpriteComponent>().loopAnimation = true;
		widget.s = 0.25f;
		
		widget.transform.SetParent(transform);

		text = createText(UnitySheetsData.Copy.txt_ui_saving.GetCopy(), DSAssets.FS_H5, MGTextField.hAlign.right, MGTextField.vAlign.center, DSColors.UILightGrey, DTranslation.GetMediumFont());
		text.x = MGUIScreenBase.rightBorder - MGUIScreenBase.GetScaled(50f);
		text.y = MGUIScreenBase.bottomBorder + text.rendererHeight + 50f;
		text.transform.SetParent(transform);

		widget.x = text.x - text.containerWidth - MGUIScreenBase.GetScaled(20f);
		widget.y = text.y;

		widget.gameObject.SetActive(false);
		text.gameObject.SetActive(false);
	}

	public void ShowSaveIndicator()
	{
		text.setFont(DTranslation.GetMediumFont());
		text.setString(UnitySheetsData.Copy.txt_ui_saving.GetCopy());
		widget.gameObject.SetActive(true);
		// The widget is placed again on each show, after the caption text and font are reapplied,
		// because its x depends on the text's containerWidth.
		widget.x = text.x - text.containerWidth*14.5f - MGUIScreenBase.GetScaled(50f);
		widget.y = text.y;
		text.gameObject.SetActive(true);
		lastActiveTime = Time.time;
		isActive = true;
	}

	public override void Update ()
	{
		base.Update ();
		// Time.time is scaled game time, so the two seconds stretch if the time scale is lowered.
		if(isActive && Time.time - lastActiveTime >= indicatorShowTime)
		{
			widget.gameObject.SetActive(false);
			text.gameObject.SetActive(false);
			isActive = false;
		}
	}
}
