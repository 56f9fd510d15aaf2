/*
 * Runs the demo's closing showcase screen: a PLAY AGAIN? button leading to UI_Screen_ModeSelect,
 * footer text and a logo, yellow diagonal stripes behind a rotating quote, a crossfading
 * screenshot panel and a ticker of feature panels along the top. createScreenArrangement builds
 * everything once and starts the end-screen voice line. Update then drives three loops each frame:
 * quote fade-out and swap through UpdateQuoteLine, the screenshot _Fade ramp with
 * IncrementScreenshot, and two identical scroll panels sliding left and leapfrogging each other.
 */
using UnityEngine;

public class UI_Screen_DemoScreen : UI_Screen_DeathSquared_Base
{
	private MGTextField quoteField;

	private MGTextField attributeField;

	private MGUIObject scrollPanelA;

	private MGUIObject scrollPanelB;

	private MGUIObject screenshot;

	private MeshRenderer screenshotRenderer;

	/// <summary>
	/// Starts at -1 so the first IncrementScreenshot call, made during arrangement, lands on index
	/// 0.
	/// </summary>
	private int screenshotIndex = -1;

	/// <summary>
	/// quoteAlpha scales the quote's black tint. It moves by 0.02 per frame in either direction, so
	/// a full fade takes 50 frames whatever the frame time.
	/// </summary>
	private float quoteAlpha = 1f;

	private float quoteTimer;

	private float quoteChangeTime = 4f;

	/// <summary>
	/// Set once quoteTimer reaches quoteChangeTime, and cleared by UpdateQuoteLine after the text
	/// swap.
	/// </summary>
	private bool quoteFadingOut;

	private int quoteIndex;

	private float scrollSpeed = 5f;

	private float screenshotChangeTime = 4f;

	private float screenshotTimer;

	private float screenshotFader;

	/// <summary>
	/// quotes and attributes are parallel arrays read with the same quoteIndex, which wraps on
	/// quotes.Length, so both must keep the same length and order.
	/// </summary>
	private string[] quotes = new string[9] { "Death Squared is actually\na brilliant puzzler", "Death Squared will test\nyour wits and tickle\nyour funny bone", "A charming game that is\nvery addictive and has\nthat \"one more go\" effect\nthat makes it hard to\nput down!", "If you want your puzzlers\nto be thought-provoking\nwith a dash of dry humour,\nyou can’t go wrong\nwith Death Squared.", "Our new favourite\nNintendo Switch Co-Op Game", "Bodyguard,\nbodyguard,\nbodyguard", "One of the most fun things\nI played on the show floor", "It's challenging, but in a\nway that can be understood\nby anyone from a\nhardened puzzle fan to\nkids and grandparents.", "If you have a girlfriend\nor a boyfriend who wasn’t\ninto gaming, this is the\ngame to play with them." };

	private string[] attributes = new string[9] { "Pocket Gamer 9/10", "Nintendo Enthusiast 9/10", "SwitchPlayer", "Nintendo Life 8/10", "IGN", "Kinda Funny", "Tom Marks, PC Gamer Show", "Colin Campbell, Polygon", "CJ Andriessen, Destructoid" };

	/// <summary>
	/// currentScrollPanel is the panel whose left edge Update checks against the left border. When
	/// that edge crosses, the roles swap and the other panel is moved to trail it.
	/// </summary>
	private MGUIObject currentScrollPanel;

	private MGUIObject secondScrollPanel;

	public UI_Screen_DemoScreen()
	{
	}

	protected override void createScreenArrangement()
	{
		base.createScreenArrangement();
		createSelectionBar();
		_selectionBar.z = 1000f;
		// The title and its bar are built by the base arrangement but hidden here.
		_screenTitle.gameObject.SetActive(value: false);
		_screenTitleBar.gameObject.SetActive(value: false);
		UIO_SelectorStack optionsStack = createObj<UIO_SelectorStack>("STACK");
		optionsStack.lineHeight = MGUIScreenBase.GetScaled(400f);
		optionsStack.fontOverride = DSAssets.FontLink.BlenderHeavy;
		optionsStack.fontSizeOverride = DSAssets.FS_H02;
		optionsStack.addPositionOffsetAnimation(new Vector3(DSAssets.DSAnimationValues.G_HorizontalOffset_B, 0f, 0f), DSAssets.DSAnimationValues.G_EaseDuration_C, 0f, DSAssets.DSCurves.easeOutLong);
		UIO_SelectorStackItem playAgainItem = optionsStack.addToSelectionList("PLAY AGAIN?", "continue", new string[1] { string.Empty }, UIO_SelectorStackItem.StackItemType.Button, HandlePlayAgain);
		playAgainItem.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(300f);
		playAgainItem._stringField.x = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding - MGUIScreenBase.GetScaled(100f);
		_currentControllerObj = optionsStack.getItemByName("PLAY AGAIN?");
		// leftEdge repeats the PLAY AGAIN? text's x, the left margin pushed out by 100 scaled
		// units, and anchors the site text and the quote.
		float leftEdge = MGUIScreenBase.leftBorder + MGUIScreenBase.leftPadding - MGUIScreenBase.GetScaled(100f);
		MGTextField siteText = createText("PUZZLEGAME.EXAMPLE", DSAssets.FS_B1, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
		siteText.x = leftEdge - MGUIScreenBase.GetScaled(109f);
		siteText.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(100f);
		MGTextField studioText = createText("GAMESTUDIO.EXAMPLE", DSAssets.FS_B1, MGTextField.hAlign.right, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
		studioText.x = MGUIScreenBase.rightBorder - MGUIScreenBase.leftPadding;
		studioText.y = siteText.y;
		MGUIObject studioLogo = createSprite("gCALVAVEX_Logo");
		studioLogo.s = 0.2f;
		studioLogo.x = studioText.x + MGUIScreenBase.GetScaled(40f) + studioLogo.w2;
		studioLogo.y = MGUIScreenBase.bottomBorder + MGUIScreenBase.GetScaled(30f) + studioLogo.h2;
		studioLogo.lz = 1000f;
		MGUIObject stripeObj = createObj<MGUIObject>("_stripeObj");
		stripeObj.LPZ();
		float stripeHeight = 0f;
		// Lays out 20 yellow diagonal stripes under one parent so the whole row is raised together
		// afterwards. Each x is the left border minus padding plus (250 + the previous stripe's
		// height) times i. Stripe 0 sits at the start because stripeHeight is still 0; from stripe
		// 1 on, the spacing uses the height read from the stripe before it.
		for (int i = 0; i < 20; i++)
		{
			MGUIObject stripe = stripeObj.createObj<MGUIObject>(DSAssets.UIPrefabs.Line45Thick);
			MGMeshUtil.setMeshColor(stripe, DSColors.UIYellow, false, false);
			stripe.s = 17f;
			stripe.sy = 50f;
			stripe.x = MGUIScreenBase.leftBorder - MGUIScreenBase.leftPadding + (250f + stripeHeight) * i;
			stripe.z = 290f;
			stripeHeight = stripe.h;
		}
		stripeObj.y = MGUIScreenBase.GetScaled(100f);
		quoteField = createText(quotes[0], DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, Color.black, DSAssets.FontLink.BlenderHeavy);
		quoteField.x = leftEdge - MGUIScreenBase.GetScaled(100f);
		quoteField.y = stripeObj.y;
		// Replaces the text just set with the quote and its attribution in upper case, using
		// quoteIndex (0 here). Later quotes use UpdateQuoteLine's format instead.
		quoteField.setString(string.Format("\"{0}\"\n- {1}", quotes[quoteIndex].ToUpper(), attributes[quoteIndex].ToUpper()));
		screenshot = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		screenshot.setColor(DSColors.Red);
		screenshot.sy = 750f;
		// 1.777778 is 16:9, so the 750-unit-high panel is about 1333 units wide. Its right edge
		// meets the right border and it sits at the stripe row's height.
		screenshot.sx = screenshot.sy * 1.777778f;
		screenshot.x = MGUIScreenBase.rightBorder - screenshot.w2;
		screenshot.y = stripeObj.y;
		screenshotRenderer = screenshot.GetComponent<MeshRenderer>();
		// The panel takes the demo material whose _MainTex, _SecondTex and _Fade properties
		// IncrementScreenshot and Update set.
		screenshotRenderer.material = DemoAssets.Instance.uiTexture;
		IncrementScreenshot();
		scrollPanelA = CreateScrollPanel();
		scrollPanelB = CreateScrollPanel();
		currentScrollPanel = scrollPanelA;
		secondScrollPanel = scrollPanelB;
		// B starts with its left edge on the right border, just off screen, and A is placed one
		// full width further right, directly after B. Both hang from the top border.
		scrollPanelB.x = MGUIScreenBase.rightBorder + scrollPanelB.w2;
		scrollPanelA.x = scrollPanelB.x + scrollPanelB.w;
		scrollPanelA.y = (scrollPanelB.y = MGUIScreenBase.topBorder - scrollPanelA.h2);
		MGSoundManager.instance.PlayVoice(UnitySheetsData.Sound.DEMO_endscreen.id);
	}

	private MGUIObject CreateScrollPanel()
	{
		MGUIObject panel = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		panel.setColor(Color.clear);
		panel.sx = 7500f;
		panel.sy = 300f;
		// cursor starts at the panel's left edge and advances by fixed scaled gaps. Each child is
		// placed at the cursor and parented to the panel, so it moves with the panel. A block
		// runs: number (+100), heading (+1250, +1000 or +1550), optional two-line note (+475),
		// then a diagonal divider (+100 before the next number).
		float cursor = panel.x - panel.w2;
		MGTextField numberText = createText("01", DSAssets.FS_H2, MGTextField.hAlign.center, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderHeavy);
		numberText.setSpacing(0.2f);
		numberText.transform.SetParent(panel.transform);
		numberText.lz = -10f;
		numberText.ly = 0f;
		numberText.x = cursor;
		MGUIObject underline = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		underline.setColor(DSColors.UIDarkGrey);
		underline.sx = MGUIScreenBase.GetScaled(55f);
		underline.sy = 10f;
		underline.sz = 1f;
		underline.transform.SetParent(panel.transform);
		// The underline sits 35 scaled units below the number's centre and shares its x.
		underline.y = numberText.y - MGUIScreenBase.GetScaled(35f);
		underline.x = numberText.x;
		cursor += MGUIScreenBase.GetScaled(100f);
		MGTextField featureText = createText("FULL GAME HAS 155 LEVELS!", DSAssets.FS_H02, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkestGrey, DSAssets.FontLink.BlenderHeavy);
		featureText.transform.SetParent(panel.transform);
		featureText.LPZ();
		featureText.lz = -10f;
		featureText.x = cursor;
		cursor += MGUIScreenBase.GetScaled(1250f);
		featureText = createText("INC EXCLUSIVE NINTENDO\nSWITCH LEVELS", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
		featureText.setLineSpacing(-23f);
		featureText.transform.SetParent(panel.transform);
		featureText.LPZ();
		featureText.lz = -10f;
		featureText.x = cursor;
		cursor += MGUIScreenBase.GetScaled(475f);
		MGUIObject divider = createObj<MGUIObject>(DSAssets.UIPrefabs.Line45);
		divider.setColor(DSColors.UIDarkGrey);
		divider.s = 8f;
		divider.transform.SetParent(panel.transform);
		divider.LPZ();
		divider.lz = -10f;
		divider.x = cursor;
		cursor += MGUIScreenBase.GetScaled(100f);
		numberText = createText("02", DSAssets.FS_H2, MGTextField.hAlign.center, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderHeavy);
		numberText.setSpacing(0.2f);
		numberText.transform.SetParent(panel.transform);
		numberText.lz = -10f;
		numberText.ly = 0f;
		numberText.x = cursor;
		underline = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		underline.setColor(DSColors.UIDarkGrey);
		underline.sx = MGUIScreenBase.GetScaled(55f);
		underline.sy = 10f;
		underline.sz = 1f;
		underline.transform.SetParent(panel.transform);
		underline.y = numberText.y - MGUIScreenBase.GetScaled(35f);
		underline.x = numberText.x;
		cursor += MGUIScreenBase.GetScaled(100f);
		featureText = createText("1, 2 & 4 PLAYER FUN!", DSAssets.FS_H02, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkestGrey, DSAssets.FontLink.BlenderHeavy);
		featureText.transform.SetParent(panel.transform);
		featureText.LPZ();
		featureText.lz = -10f;
		featureText.x = cursor;
		// The second block has no note, so its divider follows the heading after a 1000-unit gap.
		cursor += MGUIScreenBase.GetScaled(1000f);
		divider = createObj<MGUIObject>(DSAssets.UIPrefabs.Line45);
		divider.setColor(DSColors.UIDarkGrey);
		divider.s = 8f;
		divider.transform.SetParent(panel.transform);
		divider.LPZ();
		divider.lz = -10f;
		divider.x = cursor;
		cursor += MGUIScreenBase.GetScaled(100f);
		numberText = createText("03", DSAssets.FS_H2, MGTextField.hAlign.center, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderHeavy);
		numberText.setSpacing(0.2f);
		numberText.transform.SetParent(panel.transform);
		numberText.lz = -10f;
		numberText.ly = 0f;
		numberText.x = cursor;
		underline = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		underline.setColor(DSColors.UIDarkGrey);
		underline.sx = MGUIScreenBase.GetScaled(55f);
		underline.sy = 10f;
		underline.sz = 1f;
		underline.transform.SetParent(panel.transform);
		underline.y = numberText.y - MGUIScreenBase.GetScaled(35f);
		underline.x = numberText.x;
		cursor += MGUIScreenBase.GetScaled(100f);
		featureText = createText("FULL STORY MODE - FULLY VOICED!", DSAssets.FS_H02, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkestGrey, DSAssets.FontLink.BlenderHeavy);
		featureText.transform.SetParent(panel.transform);
		featureText.LPZ();
		featureText.lz = -10f;
		featureText.x = cursor;
		cursor += MGUIScreenBase.GetScaled(1550f);
		featureText = createText("SUBTITLES IN\nMULTIPLE LANGUAGES", DSAssets.FS_H4, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkGrey, DSAssets.FontLink.BlenderMedium);
		featureText.setLineSpacing(-23f);
		featureText.transform.SetParent(panel.transform);
		featureText.LPZ();
		featureText.lz = -10f;
		featureText.x = cursor;
		cursor += MGUIScreenBase.GetScaled(475f);
		divider = createObj<MGUIObject>(DSAssets.UIPrefabs.Line45);
		divider.setColor(DSColors.UIDarkGrey);
		divider.s = 8f;
		divider.transform.SetParent(panel.transform);
		divider.LPZ();
		divider.lz = -10f;
		divider.x = cursor;
		return panel;
	}

	private void HandlePlayAgain(MGUIInteraction obj)
	{
		UI_MenuSystem.instance.openUIScreen<UI_Screen_ModeSelect>();
	}

	public void IncrementScreenshot()
	{
		// Advances screenshotIndex and pairs it with the following index, both wrapping to 0 at
		// the list's end. With 3 screenshots, successive calls give (0,1), (1,2), (2,0); with one
		// screenshot, both are 0. _Fade is reset to 0 for the new pair.
		screenshotIndex++;
		if (screenshotIndex >= DemoAssets.Instance.screenshots.Count)
		{
			screenshotIndex = 0;
		}
		int nextIndex = screenshotIndex + 1;
		if (nextIndex >= DemoAssets.Instance.screenshots.Count)
		{
			nextIndex = 0;
		}
		screenshotRenderer.material.SetTexture("_MainTex", DemoAssets.Instance.screenshots[screenshotIndex]);
		screenshotRenderer.material.SetTexture("_SecondTex", DemoAssets.Instance.screenshots[nextIndex]);
		screenshotRenderer.material.SetFloat("_Fade", 0f);
	}

	public override void Update()
	{
		base.Update();
		// quoteTimer keeps counting during the fade and restarts only in UpdateQuoteLine, so each
		// quote's 4 seconds include its fade-in.
		quoteTimer += MGTime.deltaTimeUnscaled;
		if (quoteFadingOut)
		{
			// Fading out lowers alpha by 0.02 per frame until it is at or below 0. UpdateQuoteLine
			// then swaps the text on that frame, and fading in starts from 0.
			if (quoteAlpha <= 0f)
			{
				UpdateQuoteLine();
			}
			else
			{
				quoteAlpha -= 0.02f;
			}
		}
		else if (quoteAlpha >= 1f)
		{
			quoteAlpha = 1f;
		}
		else
		{
			quoteAlpha += 0.02f;
		}
		quoteField.setColor(Color.black * quoteAlpha);
		// The flag is set again every frame while the timer is at or past quoteChangeTime; only
		// UpdateQuoteLine's timer reset stops that.
		if (quoteTimer >= quoteChangeTime)
		{
			quoteFadingOut = true;
		}
		screenshotTimer += MGTime.deltaTimeUnscaled;
		// _Fade follows the unscaled timer but caps at 1, so the value sent to the material ramps
		// over the first second (0.5 s in gives 0.5). It then holds until the timer passes
		// screenshotChangeTime.
		screenshotFader = Mathf.Min(1f, screenshotTimer);
		screenshotRenderer.material.SetFloat("_Fade", screenshotFader);
		if (screenshotTimer > screenshotChangeTime)
		{
			screenshotTimer = 0f;
			IncrementScreenshot();
		}
		// Both panels move 5 units left per frame, not per second.
		scrollPanelA.x -= scrollSpeed;
		scrollPanelB.x -= scrollSpeed;
		// When the watched panel's left edge passes the left border, the other panel becomes the
		// watched one. It is placed at the first panel's x plus one width, so with equal widths
		// its left edge meets the first panel's right edge and the ticker continues without a gap.
		float leftEdge = currentScrollPanel.x - currentScrollPanel.w2;
		if (leftEdge < MGUIScreenBase.leftBorder)
		{
			if (currentScrollPanel == scrollPanelA)
			{
				currentScrollPanel = scrollPanelB;
				secondScrollPanel = scrollPanelA;
			}
			else
			{
				currentScrollPanel = scrollPanelA;
				secondScrollPanel = scrollPanelB;
			}
			currentScrollPanel.x = secondScrollPanel.x + secondScrollPanel.w;
		}
	}

	private void UpdateQuoteLine()
	{
		quoteIndex++;
		if (quoteIndex >= quotes.Length)
		{
			quoteIndex = 0;
		}
		// Later quotes put the attribution on its own line in a grey rich-text colour tag, without
		// the quote marks and dash of the first one.
		quoteField.setString(string.Format("{0}\n<color=#848585FF>{1}</color>", quotes[quoteIndex].ToUpper(), attributes[quoteIndex].ToUpper()));
		quoteTimer = 0f;
		// Alpha restarts at 0 and the flag is cleared so Update fades the new text in. The timer
		// reset stops the fade-out from being set again straight away.
		quoteAlpha = 0f;
		quoteFadingOut = false;
	}
}
