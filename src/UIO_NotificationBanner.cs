/*
 * Shows a one-off banner that slides down from above the top border to y 600, then back up, and
 * then destroys itself. SetUp builds the dark background, two side strips and the texts for the
 * chosen type. SetUp must run before the first Update, because Update moves bannerBG. A SECRET
 * banner shows the found-secrets count and goes back on its own after resting 3 seconds. A
 * STORYEVENT banner shows the upper-cased event name and stays until SetReturning is called.
 */
using System;
using UnityEngine;

public class UIO_NotificationBanner : MGUIObject
{
	public enum NotificationBannerType
	{
		STORYEVENT,
		SECRET,
	};

	/// <summary>
	/// Set in both init and SetUp, and nulled when the banner finishes its return, so it refers to
	/// a banner only while one exists.
	/// </summary>
	private static UIO_NotificationBanner instance = null;
	public static UIO_NotificationBanner Instance { get { return instance; } }

	private NotificationBannerType bannerType;

	private bool isSetup;
	private MGUIObject bannerBG;

	private bool returning;

	/// <summary>
	/// Seconds a SECRET banner has spent resting at y 600; the return starts once this passes 3.
	/// </summary>
	private float stillTime;

	public override void init()
	{
		base.init();
		instance = this;
	}

	public void SetUp(NotificationBannerType bannerType, string eventName = "")
	{
		// A second SetUp on the same banner does nothing, so the background and texts are built
		// only once.
		if (isSetup == true)
			{
				return;
			}
		isSetup = true;
		instance = this;
		this.bannerType = bannerType;

		// Create banner background.
		bannerBG = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		bannerBG.setColor(new Color(0f, 0f, 0f, .8f));
		bannerBG.sx = 1500f;
		bannerBG.sy = 100f;
		bannerBG.lz = -100f;
		bannerBG.lx = 0f;

		MGUIObject lDangerStrip = createSprite<MGUIObject>("gDangerStrip");
		lDangerStrip.transform.SetParent(bannerBG.transform);
		lDangerStrip.sy = .0145f;
		lDangerStrip.sx = .001f;
		lDangerStrip.y = bannerBG.y;
		// Each strip sits outside the background's edge, at the centre x minus (or, for the right
		// one, plus) half the background width and a further 65 scaled units.
		lDangerStrip.x = bannerBG.x - bannerBG.w2 - MGUIScreenBase.GetScaled(65f);

		MGUIObject rDangerStrip = createSprite<MGUIObject>("gDangerStrip");
		rDangerStrip.transform.SetParent(bannerBG.transform);
		rDangerStrip.sy = .0145f;
		rDangerStrip.sx = .001f;
		rDangerStrip.y = bannerBG.y;
		rDangerStrip.x = bannerBG.x + bannerBG.w2 + MGUIScreenBase.GetScaled(65f);

		if(bannerType == NotificationBannerType.SECRET)
		{
			MGTextField lSystemAlertTxt = createText("// SYSTEM ALERT", DSAssets.FS_H5, MGTextField.hAlign.right, MGTextField.vAlign.center, DSColors.UIMediumDarkGrey, DSAssets.FontLink.BlenderMedium);
			lSystemAlertTxt.transform.SetParent(bannerBG.transform);
			lSystemAlertTxt.LPZ();
			lSystemAlertTxt.x = bannerBG.x + bannerBG.w2 - 20;
			lSystemAlertTxt.y = bannerBG.y;
			lSystemAlertTxt.lz = 0f;

			MGTextField lDiscoveredTxt = createText(UnitySheetsData.Copy.txt_ui_secretFound.GetCopy(), DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, Color.white, DTranslation.GetHeavyFont());
			lDiscoveredTxt.transform.SetParent(bannerBG.transform);
			lDiscoveredTxt.LPZ();
			lDiscoveredTxt.x = bannerBG.x - bannerBG.w2 + 20;
			int found = 0;
			if (UserDataManager.PrimaryUser != null)
			{
				found = UserDataManager.PrimaryUser.GetInt("secretsFound", 0);
			}
			// The total is GE_SecretPickup.SECRETS_TOTAL; only the found count comes from user data, and
			// it reads 0 when there is no primary user.
			MGTextField lDiscoveredProgressTxt = createText($"{ found.ToString() } / { GE_SecretPickup.SECRETS_TOTAL } { UnitySheetsData.Copy.txt_ui_DISCOVERED.GetCopy() }", DSAssets.FS_H6, MGTextField.hAlign.left, MGTextField.vAlign.top, Color.white, DTranslation.GetMediumFont());
			lDiscoveredProgressTxt.LPZ();
			lDiscoveredProgressTxt.transform.SetParent(bannerBG.transform);
			lDiscoveredProgressTxt.x = lDiscoveredTxt.x + lDiscoveredTxt.rendererWidth * 2 + MGUIScreenBase.GetScaled(.005f);
			lDiscoveredProgressTxt.ly = (lDiscoveredTxt.ly - lDiscoveredTxt.h2) + (lDiscoveredProgressTxt.h2 / 2);
			lDiscoveredProgressTxt.lz = 0f;
		}
		else
		{
			MGTextField lSystemAlertTxt = createText(eventName.ToUpper(), DSAssets.FS_H3, MGTextField.hAlign.left, MGTextField.vAlign.center, Color.white, DSAssets.FontLink.BlenderHeavy);
			lSystemAlertTxt.transform.SetParent(bannerBG.transform);
			lSystemAlertTxt.LPZ();
			lSystemAlertTxt.x = bannerBG.x - bannerBG.w2 + 20;
		}

		// This starting height is the same one the return slide aims for, so the banner enters
		// from and leaves to the same place.
		bannerBG.y = MGUIScreenBase.topBorder + bannerBG.h2;
	}

	public override void Update()
	{
		base.Update();

		if(!returning)
		{
			// Moves at most 300 units per second; at a deltaTime of 1/60 that is 5 units per frame
			// until it reaches 600.
			bannerBG.y = Mathf.MoveTowards(bannerBG.y, 600, MGTime.deltaTime * 300f);

			if(bannerType == NotificationBannerType.SECRET && Mathf.Abs(bannerBG.y - 600f) < 0.1f)
			{
				stillTime += MGTime.deltaTime;
				if(stillTime > 3)
				{
					returning = true;
				}
			}
		}
		
		// Not an else: when the rest time runs out in the branch above, the return slide begins in
		// that same frame.
		if(returning)
		{
			float top = MGUIScreenBase.topBorder + bannerBG.h2;
			bannerBG.y = Mathf.MoveTowards(bannerBG.y, top, MGTime.deltaTime * 300f);
			if(Mathf.Abs(bannerBG.y - top) < 0.1f)
			{
				// Cleared before destruct so Instance no longer refers to this banner once it is
				// torn down.
				instance = null;
				destruct();
			}
		}
	}

	public void SetReturning()
	{
		returning = true;
	}
}
