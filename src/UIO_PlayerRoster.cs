/*
 * Keeps a column of four roster rows, one per possible player, in a container at the right border,
 * and updates them from the active user list. Awake registers the static instance and builds the
 * rows. RefreshRoster then marks each row Joined or Disconnected and spreads the used rows
 * leftward from x 1400.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIO_PlayerRoster:MGObjectContainer
{
	private static UIO_PlayerRoster instance;
	public static UIO_PlayerRoster Instance { get { return instance; } }

	public List<UIO_PlayerRosterItem> items;
	MGBaseObject container;
	int currentGameMode;

	void Awake()
	{
		instance = this;

		Initialise();
	}

	
	public void Initialise()
	{
		items = new List<UIO_PlayerRosterItem>();

		container = UI_MenuSystem.instance.createObj<MGBaseObject>("Items");
		container.transform.SetParent(transform);

		float yPos = 0;

		for(int i = 0; i < 4; i++)
		{
			UIO_PlayerRosterItem item = UI_MenuSystem.instance.createObj<UIO_PlayerRosterItem>("Roster Item "+i);
			item.Initialise(i);
			item.transform.SetParent(container.transform);
			item.LPZ();
			// yPos is never advanced, so every row is placed at local y 0.
			item.ly = yPos;

			items.Add(item);
		}

		container.lx = MGUIScreenBase.rightBorder;
		container.ly = MGUIScreenBase.topBorder - 100;
		container.lz = -500;

		RefreshRoster();
	}

	public void RefreshRoster(int gameMode = -1)
	{
		var activeUsers = UserDataManager.GetActiveUserIds();
		int totalPlayers = UserDataManager.ControllerCount;
		// A value of -1 keeps the last mode, so a refresh without a mode reuses it for the Joined
		// rows.
		if(gameMode != -1)
		{
			currentGameMode = gameMode;
		}
		int filled = 0;

		// Each active user gets a Joined row with that user's id; the other rows are Disconnected.
		for(int i = 0; i < items.Count; i++)
		{
			if(i < activeUsers.Count)
			{
				SetItemUserId(i, activeUsers[i]);
				items[i].SetState(RosterItemState.Joined, currentGameMode);
				filled++;
			}
			else
			{
				items[i].SetState(RosterItemState.Disconnected, gameMode);
			}
		}

		float xPos = 1400f;
		filled = Mathf.Min(filled, 3);
		// Lays out rows filled down to 0, 400 units apart from x 1400, each shifted left by half
		// its background width. With two joined users, row 2 sits at 1400, row 1 at 1000 and row 0
		// at 600. The clamp to 3 keeps the index inside the four rows.
		for(int i = filled; i >= 0; i--)
		{
			items[i].x = xPos-items[i].bgSprite.w2;
			xPos -= 400;
		}
		
	}

	public void SetItemState(int index, RosterItemState state)
	{
		items[index].SetState(state);
	}

	public void SetItemUserId(int index, int userId)
	{
		items[index].SetUser(userId);
	}

    /// <summary>
    /// The default mode 0 is not -1, so showing the roster without a mode resets the remembered
    /// mode to 0.
    /// </summary>
    public void ToggleRosterVisible(bool visible, int gameMode = 0)
    {
		container.gameObject.SetActive(visible);
		if(visible)
		{
			RefreshRoster(gameMode);
		}
		
    }

	public override void destruct()
	{
		Debug.Log("ROSTER DESTRUCT");
		base.destruct();
	}


}
