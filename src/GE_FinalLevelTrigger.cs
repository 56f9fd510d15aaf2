/*
 * Fires the current room's "endOfGame" tag once both a red and a blue player have touched this
 * volume, then disables itself. The contact flags are never cleared, so the two players need not
 * be inside at the same time.
 */
using UnityEngine;

public class GE_FinalLevelTrigger : MonoBehaviour 
{

	bool _redContact = false;
	bool _blueContact = false;

	void OnTriggerEnter(Collider col)
	{
		GE_PlayerBase player = MGTools.findComponentInParentHeirarchy< GE_PlayerBase >( col.gameObject, GE_Engine.instance.currentRoom.gameObject );
		if(player != null)
		{
			if(player.interactionColor == INTERACTION_COLOR.red)
			{
				_redContact = true;
			}

			if(player.interactionColor == INTERACTION_COLOR.blue)
			{
				_blueContact = true;
			}
		}
	}

	/// <summary>
	/// Repeats the Enter check on every physics step of the overlap, so a player who is already
	/// inside still gets recorded.
	/// </summary>
	void OnTriggerStay(Collider col)
	{
		GE_PlayerBase player = MGTools.findComponentInParentHeirarchy< GE_PlayerBase >( col.gameObject, GE_Engine.instance.currentRoom.gameObject );
		if(player != null)
		{
			if(player.interactionColor == INTERACTION_COLOR.red)
			{
				_redContact = true;
			}
			
			if(player.interactionColor == INTERACTION_COLOR.blue)
			{
				_blueContact = true;
			}
		}
	}

	void Update()
	{
		if( _redContact && _blueContact )
		{
			GE_Engine.instance.currentRoom.triggerByTag("endOfGame", false ); 
			enabled = false;
		}
	}
}
