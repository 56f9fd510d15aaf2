/*
 * A goal circle floor marker whose glow meshes show while activationBuffer is positive, and which
 * can follow a player as a hat. roomLink runs once, from Start or an earlier call: a prePlaced
 * circle spawns a second circle as its visible geometry, otherwise it tints its own glows with the
 * circle's colour. PlayerEntered and PlayerLeft track the single player holding it.
 */
using UnityEngine;

public class GE_GoalCircle : GE_BaseLevelObject {

    /// <summary>
    /// Guards roomLink so that Start and an earlier explicit call do not set it up twice.
    /// </summary>
    private bool _didRoomLink;

    public MGBaseObject outerGlow;

    public MGBaseObject innerGlow;

    public bool isHat;

    public INTERACTION_COLOR HatParent;

    private GameObject robot;

    public GE_PlayerBase currentPlayer;

    public float activationBuffer;

    public bool prePlaced;

    private GE_PlayerBase _parentPlayer;

    void Start()
    {
        roomLink();
    }

	public override void roomLink ()
	{
        if(_didRoomLink)
        {
            return;
        }
        _didRoomLink = true;

		base.roomLink ();
        if (prePlaced)
        {
            // The spawned circle gets the same colour and runs its own roomLink, where it is
            // tinted unless it is prePlaced itself.
            GE_GoalCircle geo = createObj<GE_GoalCircle>(DSAssets.LevelObjectPrefabs.goalCircle);
            geo.interactionColor = interactionColor;
            geo.LPZ();
            _finalGeo = geo;
            geo.roomLink();
        }
        else
        {

            clearMeshOnDestruct = true;
            materialSwap(this.gameObject);
            if (outerGlow != null)
            {
                MeshFilter mfRefA = outerGlow.GetComponent<MeshFilter>();

                if (mfRefA != null)
                {
                    MGMeshUtil.multiplyMeshColor(mfRefA, this.colorRef);
                }

                MeshFilter mfRef = innerGlow != null ? innerGlow.GetComponent<MeshFilter>() : null;

                if (mfRef != null)
                {
                    // Inner glow is the colour moved 75% toward white, so red (1, 0, 0) gives (1,
                    // 0.75, 0.75); it is tinted only when an outer glow exists.
                    MGMeshUtil.multiplyMeshColor(mfRef, this.colorRef + ((Color.white - this.colorRef) * 0.75f));
                }
            }
        }
	}

	public override void Update ()
	{
		base.Update ();

        if(isHat)
        {
            // Looked up each frame until the room has a player of HatParent colour, then kept; the
            // circle is held 0.7 above that player.
            if(_parentPlayer == null)
            {
                _parentPlayer = parentRoom.getPlayerByColor(HatParent);
            }

            if (_parentPlayer != null)
            {
                transform.position =  _parentPlayer.transform.position + new Vector3(0, 0.7f, 0);
            }
        }


        if ((outerGlow != null && innerGlow != null))
        {
            // Glows show while the buffer is positive; it drops by MGTime.deltaTime every frame,
            // so setting it to 0.5 keeps them lit for about half a second unless it is set again.
            if (activationBuffer > 0)
            {
                outerGlow.gameObject.SetActive(true);
                innerGlow.gameObject.SetActive(true);
            }
            else
            {
                outerGlow.gameObject.SetActive(false);
                innerGlow.gameObject.SetActive(false);

            }
            activationBuffer -= MGTime.deltaTime;
        }
	}

    public void PlayerEntered(GE_PlayerBase player)
    {
        // The first player to enter holds the circle; later entrants are ignored until it is
        // freed.
        if (currentPlayer == null)
        {
            currentPlayer = player;
        }
    }

    public void PlayerLeft(GE_PlayerBase player)
    {
        // Only a leaving player of the circle's own colour who is also the holder frees it.
        if (player.interactionColor == interactionColor)
        {
            if (currentPlayer == player)
            {
                currentPlayer = null;
            }
        }
    }

    void OnDrawGizmos()
    {


        setGizmoColor(INTERACTION_COLOR.none);
        // Ten 36-degree segments trace rings of radius 0.3 and 0.2 just above the circle; the
        // sphere is drawn again on each pass.
        for (int i = 0; i < 10; i++)
        {
            float radians = MathLib.degreesToRadians(36 * i);

            Gizmos.DrawLine(transform.position + MathLib.radiansToXZVector3(radians, 0.3f) + new Vector3(0, 0.05f, 0), transform.position + MathLib.radiansToXZVector3(radians + MathLib.degreesToRadians(36), 0.3f) + new Vector3(0, 0.05f, 0));
            Gizmos.DrawLine(transform.position + MathLib.radiansToXZVector3(radians, 0.2f) + new Vector3(0, 0.05f, 0), transform.position + MathLib.radiansToXZVector3(radians + MathLib.degreesToRadians(36), 0.2f) + new Vector3(0, 0.05f, 0));

            Gizmos.DrawSphere(transform.position, 0.2f);
        }
    }
}
