using UnityEngine;

/// <summary>
/// Face randomiser hidden in a room. The first robot to touch it finds the room's secret: the
/// user's secretsFound count goes up (each secret releases one more face decal) and the secret
/// banner slides in. Every new touch then gives the robot a random face.
/// </summary>
public class GE_SecretPickup : GE_BaseLevelObject
{
	public const int SECRETS_TOTAL = 10;

	// contact is reported every physics step, so a touch lasts until the robot has been away for
	// this long
	private const float CONTACT_BUFFER = 0.25f;

	private GE_PlayerBase _lastPlayer;
	private float _contactBuffer;

	public void OnCollection(GE_PlayerBase player)
	{
		bool isNewTouch = player != _lastPlayer || _contactBuffer <= 0f;
		_lastPlayer = player;
		_contactBuffer = CONTACT_BUFFER;

		if (!isNewTouch)
		{
			return;
		}

		MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.pickup);

		tryFindSecret(player);
		randomizeFace(player);
	}

	public override void Update()
	{
		base.Update();

		_contactBuffer -= MGTime.deltaTime;
	}

	private void tryFindSecret(GE_PlayerBase player)
	{
		string secretKey = "secretFound_" + (parentRoom != null ? parentRoom.roomID : name);

		if (UserDataManager.GetInt(player.userId, secretKey, 0) > 0)
		{
			return;
		}

		int found = UserDataManager.GetInt(player.userId, "secretsFound", 0);
		if (found >= SECRETS_TOTAL)
		{
			return;
		}

		UserDataManager.SetInt(player.userId, secretKey, 1, ValueSetMode.Overwrite);
		UserDataManager.SetInt(player.userId, "secretsFound", found + 1, ValueSetMode.Overwrite);
		UserDataManager.SaveUserData(player.userId);

		Debug.Log("secret found in " + secretKey + ": " + (found + 1) + " / " + SECRETS_TOTAL);

		if (UI_MenuSystem.instance != null && UI_MenuSystem.instance.currentScreen != null)
		{
			if (UIO_NotificationBanner.Instance == null)
			{
				UI_MenuSystem.instance.currentScreen.createObj<UIO_NotificationBanner>("Banner");
			}
			UIO_NotificationBanner.Instance.SetUp(UIO_NotificationBanner.NotificationBannerType.SECRET);
		}
	}

	/// <summary>
	/// Picks one of the faces the robot's user has, other than the current one when there is a
	/// choice.
	/// </summary>
	private void randomizeFace(GE_PlayerBase player)
	{
		int count = DSAssets.instance.botDecalsLink.Count(player.userId, player.interactionColor);
		if (count <= 0)
		{
			return;
		}

		int current = GE_Settings.getDecalChoice(player.interactionColor);
		int index = Random.Range(0, count);
		if (count > 1 && index == current)
		{
			index = (index + 1 + Random.Range(0, count - 1)) % count;
		}

		player.SetDecal(index);
	}
}
