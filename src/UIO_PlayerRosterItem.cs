/*
 * Draws one roster row: a player name or a JOIN prompt with a button icon, an underline, a crown
 * for the primary user, and a two-by-two block of colour squares for the colours a player
 * controls. Initialise builds every part once and hides the background. SetState then picks which
 * parts are visible for the row's state and calls SetupPlayerColours, which colours the squares
 * from the game mode, the active user count and the row index. SetUser must come before
 * SetState(Joined), because Joined reads userId for the name and the crown.
 */
using UnityEngine;


public class UIO_PlayerRosterItem:MGObjectContainer
{
	public RosterItemState state;
	public int index;
	Color color;
	public int userId;
	
	public MGUIObject bgSprite;
	public MGUIObject[] colourSprites;
	MGUIObject underlineSprite;
	MGTextField playerLabel;
	MGTextField joinLabel;
	MGBaseObject joinButton;
	MGTextField nameTitleText;
	MGBaseObject leaderSprite;

	public void Initialise(int _index)
	{
		index = _index;

		bgSprite = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		bgSprite.setColor(color);
		bgSprite.transform.SetParent(transform);
		bgSprite.sx = 500;
		bgSprite.sy = 75;

		playerLabel = createText("PLAYER "+index, DSAssets.FS_H6, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium);
		playerLabel.transform.SetParent(transform);
		playerLabel.LPZ();
		playerLabel.lx = -bgSprite.w2 + 25;
		playerLabel.ly = 10;

		underlineSprite = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
		underlineSprite.name = "underline";
		underlineSprite.setColor(DSColors.UILightGrey);
		underlineSprite.transform.SetParent(transform);
		underlineSprite.LPZ();
		underlineSprite.lx = -200f;
		underlineSprite.ly = -15;
		underlineSprite.lz = -1f;
		underlineSprite.sy = 7.5f;
		underlineSprite.sx = 50f;

		colourSprites = new MGUIObject[4];
		for(int i = 0; i < 4; i++)
		{
			colourSprites[i] = createObj<MGUIObject>(DSAssets.UIPrefabs.GeoSquare);
			colourSprites[i].name = "colour block "+i;
			colourSprites[i].transform.SetParent(transform);
			colourSprites[i].s = 20f;
			// The squares form a 2x2 grid left of the label: 0 upper-left, 1 upper-right, 2
			// lower-right, 3 lower-left. Each is offset by half its height above or below the row
			// centre.
			switch(i)
			{
				case 0:
					colourSprites[i].setColor(DSColors.Red);
					colourSprites[i].lx = playerLabel.lx - colourSprites[i].w * 2;
					colourSprites[i].ly = colourSprites[i].sy/2;
					break;
				case 1:
					colourSprites[i].setColor(DSColors.Blue);
					colourSprites[i].lx = playerLabel.lx - colourSprites[i].w;
					colourSprites[i].ly = colourSprites[i].sy/2;
					break;
				case 2:
					colourSprites[i].setColor(DSColors.Yellow);
					colourSprites[i].lx = playerLabel.lx - colourSprites[i].w;
					colourSprites[i].ly = -colourSprites[i].sy/2;
					break;
				case 3:
					colourSprites[i].setColor(DSColors.Green);
					colourSprites[i].lx = playerLabel.lx - colourSprites[i].w * 2;
					colourSprites[i].ly = -colourSprites[i].sy/2;
					break;
			}

		}

		

		joinButton = createSprite("gControllerButtonXboxA");
		joinButton.transform.SetParent(transform);
		joinButton.s = 0.5f;
		joinButton.LPZ();
		joinButton.lx = playerLabel.lx - joinButton.w;

		joinLabel = createText("JOIN", DSAssets.FS_H6, MGTextField.hAlign.left, MGTextField.vAlign.center, DSColors.UIDarkerGrey, DSAssets.FontLink.BlenderMedium);
		joinLabel.transform.SetParent(transform);
		joinLabel.LPZ();
		// Same position as playerLabel; SetState shows one of the two or neither, never both.
		joinLabel.lx = -bgSprite.w2 + 25;
		joinLabel.ly = 10;

		leaderSprite = createSprite("gCrownIcon");
		leaderSprite.transform.SetParent(transform);
		leaderSprite.s = 0.68f;
		leaderSprite.LPZ();
		// The crown sits just left of the grid's left column.
		leaderSprite.lx = colourSprites[0].lx - colourSprites[0].w2 - leaderSprite.w2;

		// The background stays hidden, but the roster still reads its width when it lays out the
		// rows.
		bgSprite.gameObject.SetActive(false);
	}

	public void SetState(RosterItemState _state, int gameMode = 0)
	{
		state = _state;
		switch(state)
		{
			case RosterItemState.Disconnected:
				underlineSprite.gameObject.SetActive(false);
				playerLabel.gameObject.SetActive(false);
				joinButton.gameObject.SetActive(false);
				joinLabel.gameObject.SetActive(false);
				leaderSprite.gameObject.SetActive(false);
				break;
			case RosterItemState.Connected:
			case RosterItemState.SignedIn:
				underlineSprite.gameObject.SetActive(true);
				playerLabel.gameObject.SetActive(false);
				joinLabel.gameObject.SetActive(true);
				leaderSprite.gameObject.SetActive(false);
				joinButton.gameObject.SetActive(true);
				joinLabel.setString("JOIN");
				break;
			case RosterItemState.Joined:
				// The name comes from the id stored by SetUser, and the crown is shown only when
				// that id is the primary user's.
				string name = UserDataManager.GetUserDisplayName(userId);
				if(name == string.Empty)
				{
					name = "DISCONNECTED";
				}
				underlineSprite.gameObject.SetActive(true);
				playerLabel.gameObject.SetActive(true);
				joinButton.gameObject.SetActive(false);
				joinLabel.gameObject.SetActive(false);
				playerLabel.setString(name);
				leaderSprite.gameObject.SetActive(userId == UserDataManager.primaryUserId);
				break;
		}

		// Called for every state, so the colour squares are hidden again when a row leaves Joined.
		SetupPlayerColours(gameMode);
	}

	public void SetupPlayerColours(int gameMode = 0)
	{
		// Only Joined rows show squares; for any other state the squares are hidden and nothing
		// else changes.
		if(state == RosterItemState.Disconnected || state == RosterItemState.Connected || state == RosterItemState.SignedIn)
		{
			foreach(MGUIObject obj in colourSprites)
			{
				obj.gameObject.SetActive(false);
			}

			return;
		}
		// Counts the active users afresh, not the roster's filled rows.
		int totalPlayers = UserDataManager.GetActiveUserIds().Count;
		switch(gameMode)
		{
			// Mode 1: a single player owns two colours split by row, red on top and blue below.
			// With two players, row 0 is all red and row 1 all blue. From three players up, rows 2
			// and above turn dark grey.
			case 1: // UNTOGETHER
				bgSprite.gameObject.SetActive(false);
				foreach(MGUIObject obj in colourSprites)
				{
					obj.gameObject.SetActive(true);
				}


				// With one player only row 0 is recoloured; the other rows keep whatever colours
				// they last had.
				if(totalPlayers == 1)
				{
					if(index == 0)
					{
						colourSprites[0].setColor(DSColors.Red);
						colourSprites[1].setColor(DSColors.Red);
						colourSprites[2].setColor(DSColors.Blue);
						colourSprites[3].setColor(DSColors.Blue);
					}
				}
				else if(totalPlayers == 2)
				{
					if(index == 0)
					{
						foreach(MGUIObject obj in colourSprites)
						{
							obj.setColor(DSColors.Red);
						}
					}
					else if(index == 1)
					{
						foreach(MGUIObject obj in colourSprites)
						{
							obj.setColor(DSColors.Blue);
						}
					}
				}
				else
				{
					if(index == 0)
					{
						foreach(MGUIObject obj in colourSprites)
						{
							obj.setColor(DSColors.Red);
						}
					}
					else if(index == 1)
					{
						foreach(MGUIObject obj in colourSprites)
						{
							obj.setColor(DSColors.Blue);
						}
					}
					else
					{
						foreach(MGUIObject obj in colourSprites)
						{
							obj.setColor(DSColors.UIDarkGrey);
						}
					}
				}
			break;

			// Mode 2 spreads four colours over the players. One player gets all four. Two players
			// split them red/blue and yellow/green by row. With three, row 0 is red over blue, row
			// 1 green and row 2 yellow. With four, each row gets one solid colour in the order
			// red, blue, yellow, green.
			case 2: // TOGETHER
				bgSprite.gameObject.SetActive(false);
				foreach(MGUIObject obj in colourSprites)
				{
					obj.gameObject.SetActive(true);
				}

				if(totalPlayers == 1 && index == 0)
				{
					colourSprites[0].setColor(DSColors.Red);
					colourSprites[1].setColor(DSColors.Blue);
					colourSprites[2].setColor(DSColors.Yellow);
					colourSprites[3].setColor(DSColors.Green);
				}
				else if(totalPlayers == 2)
				{
					if(index == 0)
					{
						colourSprites[0].setColor(DSColors.Red);
						colourSprites[1].setColor(DSColors.Red);
						colourSprites[2].setColor(DSColors.Blue);
						colourSprites[3].setColor(DSColors.Blue);
					}
					else if(index == 1)
					{
						colourSprites[0].setColor(DSColors.Yellow);
						colourSprites[1].setColor(DSColors.Yellow);
						colourSprites[2].setColor(DSColors.Green);
						colourSprites[3].setColor(DSColors.Green);
					}
				}
				else if(totalPlayers > 2)
				{
					if(index == 0)
					{
						colourSprites[0].setColor(DSColors.Red);
						colourSprites[1].setColor(DSColors.Red);
						if(totalPlayers == 3)
						{
							colourSprites[2].setColor(DSColors.Blue);
						    colourSprites[3].setColor(DSColors.Blue);
						}
						else
						{
							colourSprites[2].setColor(DSColors.Red);
							colourSprites[3].setColor(DSColors.Red);
						}
					}
					else if(index == 1)
					{
						if(totalPlayers == 3)
						{
							colourSprites[0].setColor(DSColors.Green);
							colourSprites[1].setColor(DSColors.Green);
							colourSprites[2].setColor(DSColors.Green);
							colourSprites[3].setColor(DSColors.Green);
						}
						else
						{
							colourSprites[0].setColor(DSColors.Blue);
							colourSprites[1].setColor(DSColors.Blue);
							colourSprites[2].setColor(DSColors.Blue);
							colourSprites[3].setColor(DSColors.Blue);
						}
					}
					else if(index == 2)
					{
						colourSprites[0].setColor(DSColors.Yellow);
						colourSprites[1].setColor(DSColors.Yellow);
						colourSprites[2].setColor(DSColors.Yellow);
						colourSprites[3].setColor(DSColors.Yellow);
					}
					else if(index == 3)
					{
						colourSprites[0].setColor(DSColors.Green);
						colourSprites[1].setColor(DSColors.Green);
						colourSprites[2].setColor(DSColors.Green);
						colourSprites[3].setColor(DSColors.Green);
					}
				}
				
				break;
			
			// Any other mode, including 0, shows all four squares in light grey.
			default:
				for(int i = 0; i < colourSprites.Length; i++)
				{
					colourSprites[i].gameObject.SetActive(true);
					colourSprites[i].setColor(DSColors.UILightGrey);
				}
			break;
		}
	}

	/// <summary>
	/// Only stores the id; the label and crown change on the next SetState.
	/// </summary>
	public void SetUser(int _userId)
	{
		userId = _userId;
	}

}
