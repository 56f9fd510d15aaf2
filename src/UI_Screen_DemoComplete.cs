/*
 * Builds the end-of-demo congratulations screen. It shows a heading with a grey bar and logo, a
 * large and a small message block on the left, a privileges column on the right, and a single
 * CONTINUE button that opens UI_Screen_DemoScreen. All layout happens once in
 * createScreenArrangement, placed mostly relative to the heading and to rightEdge. Update waits
 * just over a second before playing the closing voice line once.
 */
using UnityEngine;

public class UI_Screen_DemoComplete : UI_Screen_DeathSquared_Base
{
	private MGUIObject _logoSprite;

	private MGTextField _heading;

	private MGUIObject _headingBar;

	private string bigTextCopy = "YOU HAVE QUALIFIED\nAS A LEVEL 01 JUNIOR\nTESTING TECHNICIAN.";

	private string smallTextCopy = "Soon you'll be moving through the ranks\nto one of many divisions of Omnicorp.";

	private string privTextCopy = "//  Desk\n//  Chair\n//  Stapler\n//  1x Toilet Break\n//  AI Co-worker";

	private UIO_SelectorStack _options;

	/// <summary>
	/// voTimer adds up scaled frame time until the voice line fires; playedVO then stops both the
	/// counting and any replay.
	/// </summary>
	private float voTimer;

	private bool playedVO;

	public UI_Screen_DemoComplete()
	{
	}

	protected override void createScreenArrangement()
	{
		// The name is assigned before the base arrangement and createTitle run.
		screenName = "SUCCESS";
		base.createScreenArrangement();
		createSelectionBar();
		_selectionBar.z = 1000f;
		UI_MenuSystem.instance.ToggleUIPlayersVisible(visible: false);
		UI_MenuSystem.instance.showVignette();
		UI_MenuSystem.ButtonPrompts.HideButtonPrompts();
		createTitle(DSColors.UIDarkGrey, DSColors.UIMediumGrey, blinkAnimation: false);
		// rightEdge mirrors the left margin: the right border pulled in by the same padding used
		// on the left. The heading bar, privileges column and logo are all aligned to it.
		float rightEdge = MGUIScreenBase.rightBorder - MGUIScreenBase.leftPadding;
		float textLeft = -940.4661f;
		_heading = createText("CONGRATULATIONS!", DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIMediumGrey, DSAssets.FontLink.BlenderMedium);
		_heading.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding;
		_heading.y = _screenTitleBar.y - MGUIScreenBase.GetScaled(130f);
		_headingBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		_headingBar.setColor(DSColors.UIMediumGrey);
		_headingBar.sx = 1050f;
		_headingBar.sy = 65f;
		_headingBar.sz = 1f;
		_headingBar.y = _heading.y;
		_headingBar.z = 390f;
		// Putting the centre half a width inside rightEdge makes the bar's right end sit exactly
		// on rightEdge.
		_headingBar.x = rightEdge - _headingBar.w2;
		MGTextField bigText = createText(bigTextCopy, DSAssets.FS_H2, MGTextField.hAlign.left, MGTextField.vAlign.bottom, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium, MGUIScreenBase.GetScaled(50f));
		bigText.x = textLeft;
		// Both message blocks hang below the heading's bottom edge (y minus half height), 100 and
		// 375 scaled units down, so moving the heading moves them too.
		bigText.y = _heading.y - _heading.h2 - MGUIScreenBase.GetScaled(100f);
		MGTextField smallText = createText(smallTextCopy, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.bottom, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium, MGUIScreenBase.GetScaled(50f));
		smallText.x = textLeft;
		smallText.y = _heading.y - _heading.h2 - MGUIScreenBase.GetScaled(375f);
		MGTextField privilegesHeading = createText("PRIVILEGES INCLUDE", DSAssets.FS_H5, MGTextField.hAlign.left, MGTextField.vAlign.bottom, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
		privilegesHeading.y = bigText.y;
		// The privileges column starts 400 scaled units left of rightEdge, and the 400-unit bar
		// below it starts at the same x, so the column and its underline share one width.
		privilegesHeading.x = rightEdge - MGUIScreenBase.GetScaled(400f);
		MGUIObject privilegesBar = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		privilegesBar.setColor(DSColors.UIMediumGrey);
		privilegesBar.sx = MGUIScreenBase.GetScaled(400f);
		privilegesBar.sy = 7f;
		privilegesBar.sz = 1f;
		privilegesBar.x = privilegesHeading.x + privilegesBar.w2;
		privilegesBar.y = privilegesHeading.y - privilegesHeading.h - MGUIScreenBase.GetScaled(30f);
		MGTextField privilegesText = createText(privTextCopy, DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.bottom, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
		privilegesText.y = privilegesBar.y - MGUIScreenBase.GetScaled(30f);
		privilegesText.x = privilegesHeading.x;
		_logoSprite = createSprite("gOCLogo");
		_logoSprite.s = 0.35f;
		// The logo sits 76 units in from the heading bar's right end, with its top lined up with
		// the screen title's top.
		_logoSprite.x = _headingBar.x + _headingBar.w2 - 76f;
		_logoSprite.y = _screenTitle.y + _screenTitle.h2 - _logoSprite.h2;
		_logoSprite.z = _headingBar.z;
		_options = createObj<UIO_SelectorStack>("STACK");
		_options.lineHeight = MGUIScreenBase.GetScaled(400f);
		_options.fontOverride = DSAssets.FontLink.BlenderHeavy;
		_options.fontSizeOverride = DSAssets.FS_H02;
		_options.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0f, 0f), DSAssets.DSAnimationValues.G_EaseDuration_C, 0f, DSAssets.DSCurves.easeOutLong);
		UIO_SelectorStackItem continueItem = _options.addToSelectionList("CONTINUE", "continue", new string[1] { string.Empty }, UIO_SelectorStackItem.StackItemType.Button, handleContinue);
		continueItem.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(200f);
		continueItem._stringField.x = textLeft;
		// Stores the CONTINUE item as _currentControllerObj; it is the only item in the stack.
		_currentControllerObj = _options.getItemByName("CONTINUE");
		continueItem._stringField.z = 950f;
	}

	private void handleContinue(MGUIInteraction obj)
	{
		UI_MenuSystem.instance.openUIScreen<UI_Screen_DemoScreen>();
	}

	public override void Update()
	{
		base.Update();
		if (!playedVO)
		{
			voTimer += Time.deltaTime;
			// Fires on the first frame the scaled timer passes one second. For example, frames of
			// 0.016 s reach 1.008 s on the 63rd frame.
			if (voTimer > 1f)
			{
				MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DEMO_end.id);
				playedVO = true;
			}
		}
	}
}
