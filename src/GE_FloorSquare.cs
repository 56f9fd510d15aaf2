/*
 * Builds and runs one floor tile of a room. roomLink hides the tile's own MeshRenderer, puts a
 * randomly picked, randomly turned block prefab in its place as _finalGeo, moves any room-number
 * marker onto that block with digit decals for the current room, then by floorType spawns a goal
 * circle, pressure plate, spike, telepad, face randomizer, decal selector or hat pickup, or stores
 * a spawn position in the parent room. Update raises and lowers the spike with its sounds, and
 * swaps the tile's renderer between standard and colorblind materials kept in a static cache
 * shared by all tiles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using static UnitySheetsData;

public class GE_FloorSquare : GE_BaseLevelObject
{
    /// <summary>
    /// Teleporter tiles in the same room whose linkTag strings are equal are paired with each other
    /// in roomLink.
    /// </summary>
    public string linkTag = string.Empty;

    public ENUM_FLOORTYPE floorType;

    /// <summary>
    /// roomLink overwrites this with roomNumCube when a room-number marker is found under the tile.
    /// </summary>
    public FINAL_MESH_RULE finalMeshRule;

    [HideInInspector]
    public CUBE_DRESS_TYPE cubeDressType;

    /// <summary>
    /// Set in roomLink for spike tiles so that Update can move it up and down.
    /// </summary>
    [HideInInspector]
    public GE_Spike spike;

	/// <summary>
	/// Edge flag so the raise sound plays once per change of _isTriggered, not every frame.
	/// </summary>
	private bool _didSoundTrapUp;

	/// <summary>
	/// Starting true means no lowering sound plays on the first untriggered frame.
	/// </summary>
	private bool _didSoundTrapDown = true;

	/// <summary>
	/// Set while triggered and cleared when not; only Update reads or writes it.
	/// </summary>
	private bool _didPlayTriggerSound;

	/// <summary>
	/// Set once replacement geometry exists, or when the tile's MeshRenderer was already disabled,
	/// so roomLink builds _finalGeo at most once per tile.
	/// </summary>
	[HideInInspector]
    public bool hasFinalGeometry;

    /// <summary>
    /// Renderer whose material Update swaps for colorblind mode; Update finds it lazily as the
    /// first enabled MeshRenderer under this tile.
    /// </summary>
    public MeshRenderer meshRenderer;

    /// <summary>
    /// Static, so shared by every floor tile: one entry per main texture, and all tiles using that
    /// texture end up sharing the same standard and colorblind Material instances.
    /// </summary>
    public static List<FloorMaterialInfo> materialCache = new List<FloorMaterialInfo>();
    /// <summary>
    /// The mode this tile's current material matches; Update compares it with
    /// GE_Settings.colorblindMode and swaps only when the setting differs.
    /// </summary>
    public bool usingColorblindMaterial;

	/// <summary>
	/// Cache entry keyed by texture; either material stays null until it is first needed.
	/// </summary>
	[Serializable]
	public sealed class FloorMaterialInfo
	{
		public Texture texture;
		public Material standardMaterial;
		public Material colorblindMaterial;
	}

	public override void roomLink()
    {
        base.roomLink();

        // Blocks allowed for forceCube tiles.
        List<Transform> instancePool =
            new List<Transform>
            {
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_01,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_02,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_03
            };

        // Default pool for open tiles. Each entry counts separately, so _06, _08 and _10, listed
        // three times each among the 15 entries, each have 3 chances in 15 against 1 in 15 for the
        // others if every entry is equally likely to be picked.
        List<Transform> masterList =
            new List<Transform>
            {
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_01,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_02,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_03,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_04,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_05,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_06,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_06,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_06,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_07,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_08,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_08,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_08,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_10,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_10,
                DSAssets.LevelSolidPrefabs.levelBlock_1x1_10
            };

        // Pool for room-number tiles: the forceCube blocks minus _02, leaving _01 and _03.
        List<Transform> numList = new List<Transform>(instancePool);
        numList.Remove(DSAssets.LevelSolidPrefabs.levelBlock_1x1_02);

        // Default choice; the switch below replaces it for forceCube and roomNumCube.
        Transform geoRef = MGTools.getRandomElementFromList(masterList);


        // A room-number marker under the tile overrides whatever rule was set in the inspector.
        if (this.gameObject.GetComponentInChildren<GE_RoomNumber>())
        {
            finalMeshRule = FINAL_MESH_RULE.roomNumCube;
        }

        switch (finalMeshRule)
        {
            case FINAL_MESH_RULE.open:
                break;
            case FINAL_MESH_RULE.forceCube:
                geoRef = MGTools.getRandomElementFromList(instancePool);
                break;
            case FINAL_MESH_RULE.roomNumCube:
                geoRef = MGTools.getRandomElementFromList(numList);
                break;
            default:
                break;
        }

        // Only an enabled MeshRenderer on the tile itself leads to new geometry, and it is hidden
        // first so the replacement block is what gets drawn. A tile with no MeshRenderer gets no
        // _finalGeo from this method.
        MeshRenderer sampleMR = this.gameObject.GetComponent<MeshRenderer>();

        if (sampleMR != null)
        {
            if (sampleMR.enabled)
            {
                sampleMR.enabled = false;

                if (!hasFinalGeometry)
                {
                    bool hasConsolodated = false;
                    if (!hasConsolodated)
                    {
                        // The block is placed at LPZ, dropped half a unit, then turned to one of
                        // four right-angle yaws chosen at random.
                        _finalGeo = createObj(geoRef);
                        _finalGeo.LPZ();
                        _finalGeo.ly -= (0.5f);
                        hasFinalGeometry = true;
                        List<float> dirList =
                            new List<float>
                            {
                                0, 90, 180, 270
                            };
                        _finalGeo.transform.rotation = Quaternion.Euler(new Vector3(0, MGTools.getRandomElementFromList(dirList), 0));
                        // Records the block's local position after the half-unit drop.
                        _finalGeoLocalPosition = _finalGeo.transform.localPosition;
                    }
                }
            }
            else
            {
                // A disabled renderer is taken to mean the tile already has its final look, so
                // nothing is built.
                hasFinalGeometry = true;
            }

        }
        if (_finalGeo != null)
        {
            //if the floor has a number, recompute it's positions for the new obj
            GE_RoomNumber numObj = this.gameObject.GetComponentInChildren<GE_RoomNumber>();
            if(numObj != null)
            {
                //match just planar rotation
                numObj.transform.rotation = Quaternion.Euler(new Vector3(numObj.transform.eulerAngles.x, 0, 0));
                // Setting transform.parent keeps the world rotation just set, so the number
                // follows the block from now on without taking on its random yaw.
                numObj.transform.parent = _finalGeo.transform;
                numObj.transform.localScale = Vector3.one;
                //compute digits based on room number
                int roundCountInt = GE_Engine.instance.roomNum + 1;
                // Two decals cover at most 99. Example: roomNum 41 gives 42, so tens 4 and ones 2;
                // roomNum 3 gives 4, so tens is 0 and a zero decal is shown first; roomNum 120
                // clamps to 99.
                if (roundCountInt > 99)
                {
                    roundCountInt = 99;
                }
                int tensPlace = roundCountInt / 10;
                int onesPlace = roundCountInt % 10;

                Transform tensTrans = DSAssets.LevelSolidPrefabs.levelNumDecals[tensPlace];
                Transform onesTrans = DSAssets.LevelSolidPrefabs.levelNumDecals[onesPlace];

                // Each digit is parented to the marker before LPZ and LRI so both act in the
                // marker's space; the digits then sit 0.175 either side of its centre at scale
                // 0.4, mirrored in X and Z.
                MGBaseObject tensObj = createObj(tensTrans);
                tensObj.transform.parent = numObj.transform;
                tensObj.LPZ();
                tensObj.LRI(); 
                tensObj.s = 0.4f;
                tensObj.x -= 0.175f;            
                tensObj.sx = -tensObj.sx;
                tensObj.sz = -tensObj.sz;

                MGBaseObject onesObj = createObj(onesTrans);
                onesObj.transform.parent = numObj.transform;
                onesObj.LPZ();
                onesObj.LRI();
                onesObj.s = 0.4f;
                onesObj.x += 0.175f;
                onesObj.sx = -onesObj.sx;
                onesObj.sz = -onesObj.sz;

                // The marker keeps references to its two digit transforms.
                numObj.digitA = tensObj.transform;
                numObj.digitB = onesObj.transform;

                // Turns the marker and both digits together by 180 degrees about X after they are
                // placed.
                numObj.transform.Rotate(new Vector3(180, 0, 0));
            }

        }

        //create a powerupr object if that's our rule
        switch (floorType)
        {
            // Pattern used by most spawned objects: parent to the tile, LPZ and ly -0.45 so the
            // offset is measured from the tile, then reparent to _finalGeo, which keeps the world
            // position but makes the object move with the block. These cases rely on _finalGeo,
            // which this method builds only when the tile had an enabled MeshRenderer.
            case ENUM_FLOORTYPE.goalCircle:
                if (parentRoom!= null)
                {
                    // Created through the parent room, so nothing is made when the tile has no
                    // room.
                    GE_GoalCircle goalCircleRef = parentRoom.createObj<GE_GoalCircle>(DSAssets.LevelObjectPrefabs.goalCircle);
                    goalCircleRef.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                    goalCircleRef.interactionColor = interactionColor;
                    goalCircleRef.clearMeshOnDestruct = true;
                    MGMeshUtil.setMeshColor(goalCircleRef.gameObject, colorRef, false);
                    goalCircleRef.transform.parent = this.transform;
                    goalCircleRef.LPZ();
                    goalCircleRef.ly = -0.45f;
                    goalCircleRef.transform.parent = _finalGeo.transform;
                }
                break;
            case ENUM_FLOORTYPE.pressurePlate:
                if (parentRoom != null)
                {
                    GE_PressurePlate pressurePlateRef = parentRoom.createObj<GE_PressurePlate>(DSAssets.LevelObjectPrefabs.pressurePlate);
                    pressurePlateRef.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                    pressurePlateRef.interactionColor = interactionColor;
                    pressurePlateRef.clearMeshOnDestruct = true;
                    MGMeshUtil.setMeshColor(pressurePlateRef.gameObject, colorRef, false);
                    pressurePlateRef.transform.parent = this.transform;
                    pressurePlateRef.LPZ();
                    pressurePlateRef.ly = -0.45f;
                    pressurePlateRef.transform.parent = _finalGeo.transform;
                }
                break;
            // Only the tile's world position is stored, in the room's list for its colour; a tile
            // of any other colour adds nothing.
            case ENUM_FLOORTYPE.spawnPoint:
                if (parentRoom != null)
                {
                    switch (interactionColor)
                    {
                        case INTERACTION_COLOR.red:
                            parentRoom.redSpawn.Add(this.transform.position);
                            break;
                        case INTERACTION_COLOR.blue:
                            parentRoom.blueSpawn.Add(this.transform.position);
                            break;
                        case INTERACTION_COLOR.yellow:
                            parentRoom.yellowSpawn.Add(this.transform.position);
                            break;
                        case INTERACTION_COLOR.green:
                            parentRoom.greenSpawn.Add(this.transform.position);
                            break;
                        default:
                            break;
                    }
                }
                break;
            case ENUM_FLOORTYPE.spikes:
                if (parentRoom != null)
                {
                    // Starts at ly -1, below its raised height of -0.5; its own roomLink runs only
                    // after parentRoom has been set.
                    spike = parentRoom.createObj<GE_Spike>(DSAssets.LevelObjectPrefabs.floorSpike);
                    spike.clearMeshOnDestruct = true;
                    MGMeshUtil.setMeshColor(spike.gameObject, colorRef, false);
                    spike.transform.parent = this.transform;
                    spike.LPZ();
                    spike.ly = -1;
                    spike.interactionColor = interactionColor;
                    spike.parentRoom = parentRoom;
                    spike.roomLink();
                    spike.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                }
                break;
            case ENUM_FLOORTYPE.teleporter:
                if (parentRoom != null)
                {
                    // Placed 0.95 below the tile centre in world space, then linked both ways with
                    // every other teleporter tile in the room that has the same linkTag.
                    GE_Telepad telepad = createObj<GE_Telepad>(DSAssets.LevelObjectPrefabs.telePad);
                    telepad.transform.parent = transform;
                    telepad.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                    telepad.transform.position = transform.position - new Vector3(0, 0.95f, 0);
                    telepad.interactionColor = interactionColor;
                    telepad.parentTile = this;
                    telepad.parentRoom = parentRoom;
                    telepad.roomLink();
                    foreach (GE_FloorSquare tileRef in parentRoom.floorTiles)
                    {
                        if (tileRef.floorType == ENUM_FLOORTYPE.teleporter)
                        {
                            if (tileRef.linkTag == this.linkTag && tileRef != this)
                            {///We found another telepad with the same link tag

                                if(telepad.linkedTelepad != null)
                                {//can only link to another telepad once, or the other can only link once
                                    Debug.Log("### WARNING - multiple tiles linked to teleporter for tag: " + linkTag);
                                }
                                // When several tiles share a tag, the last match wins. A tile
                                // whose telepad has not been built yet gives null here; the pair
                                // is completed later when that tile runs this loop and finds this
                                // one.
                                telepad.linkedTelepad = tileRef.GetComponentInChildren<GE_Telepad>();
                                if (tileRef.GetComponentInChildren<GE_Telepad>() != null)
                                {
                                    tileRef.GetComponentInChildren<GE_Telepad>().linkedTelepad = telepad;
                                }
                            }
                        }
                    }
                    // Unlike the other cases, falls back to the tile when no block was built.
                    if (_finalGeo != null)
                    {
                        telepad.transform.parent = _finalGeo.transform;
                    }
                    else
                    {
                        telepad.transform.parent = transform;

                    }
                }
                break;
            case ENUM_FLOORTYPE.faceRandomizer:
                // Not guarded by parentRoom: the tile creates it itself, and it sits at ly 0.1
                // after LPZ rather than at -0.45.
                GE_SecretPickup faceRand = createObj<GE_SecretPickup>(DSAssets.LevelObjectPrefabs.faceRandomizer);
                faceRand.LPZ();
                faceRand.ly = 0.1f;
                faceRand.parentRoom = parentRoom;
                faceRand.roomLink();
                faceRand.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                faceRand.transform.parent = _finalGeo.transform;
                break;
            case ENUM_FLOORTYPE.decalSelector:
                if (parentRoom != null)
                {
                    GE_DecalSelector decalSelectorRef = parentRoom.createObj<GE_DecalSelector>(DSAssets.LevelObjectPrefabs.decalSelector);
                    decalSelectorRef.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                    decalSelectorRef.interactionColor = interactionColor;
                    decalSelectorRef.clearMeshOnDestruct = true;
                    decalSelectorRef.transform.parent = this.transform;
                    decalSelectorRef.parentRoom = parentRoom;
                    decalSelectorRef.LPZ();
                    decalSelectorRef.ly = -0.45f;
                    decalSelectorRef.transform.parent = _finalGeo.transform;
                }
                break;
            case ENUM_FLOORTYPE.hatPickup:
                if (parentRoom != null)
                {
                    GE_HatPickup hatPickupRef = parentRoom.createObj<GE_HatPickup>(DSAssets.LevelObjectPrefabs.hatPickup);
                    hatPickupRef.gameObject.layer = LayerMask.NameToLayer("groundTrigger");
                    hatPickupRef.interactionColor = interactionColor;
                    hatPickupRef.clearMeshOnDestruct = true;
                    hatPickupRef.transform.parent = this.transform;
                    hatPickupRef.parentRoom = parentRoom;
                    hatPickupRef.LPZ();
                    hatPickupRef.ly = -0.45f;
                    hatPickupRef.transform.parent = _finalGeo.transform;

                    // triggerTag holds the hat index as text; if it is not a whole number,
                    // hatIndex keeps the prefab's value.
                    int index;
                    if(int.TryParse(triggerTag,out index))
                    {
                        hatPickupRef.hatIndex = index;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Looks up the neighbour tile at the given offset from this tile's x, y, z. If it exists, has
    /// no final geometry yet and has an enabled Renderer, one random block from instancePool is
    /// placed at LPZ plus inOffset, both tiles are marked as having final geometry and it returns
    /// true; otherwise nothing is created and it returns false.
    /// </summary>
    private bool consolodateWithNeighbor(float inX, float inY, float inZ, List<Transform> instancePool, Vector3 inOffset, List<float> inRotations)
    {
        GE_FloorSquare neighbor = parentRoom.getWorldBlockAt(x + inX, y + inY, z + inZ);

        if(neighbor != null && !neighbor.hasFinalGeometry)
        {

            if (neighbor.GetComponent<Renderer>() != null)
            {
                if (neighbor.GetComponent<Renderer>().enabled)
                {

                    Transform geoRef = MGTools.getRandomElementFromList(instancePool);
                    MGBaseObject testObj = createObj(geoRef);
                    testObj.LPZ();
                    testObj.transform.localPosition += inOffset;
                    hasFinalGeometry = true;
                    neighbor.hasFinalGeometry = true;
                    return true;
                }
            }
        }

        return false;
    }

    public override void triggerObj()
    {
        base.triggerObj();
    }

    public override void Update()
    {
        base.Update();



        // Tracks the trigger edge: set on the first triggered frame and cleared as soon as the
        // tile is untriggered.
        if (_isTriggered)
        {
            if (!_didPlayTriggerSound)
            {
                _didPlayTriggerSound = true;
            }
        }
        else
        {
            _didPlayTriggerSound = false;
        }
        switch (floorType)
        {
            case ENUM_FLOORTYPE.goalCircle:
                break;
            case ENUM_FLOORTYPE.spawnPoint:
                break;
            case ENUM_FLOORTYPE.spikes:
                // Triggered raises the spike and untriggered lowers it; each sound plays once per
                // transition because entering one branch resets the other branch's flag.
                if (_isTriggered)
                {
					
                    _didSoundTrapDown = false;
                    if (!_didSoundTrapUp)
                    {
                        _didSoundTrapUp = true;
                        // The third argument varies between 0.94 and 1.06, centred on 1.
                        MGSoundManager.instance.playSoundByName(Sound.trapUp, -1, 0.94f + UnityEngine.Random.value * 0.12f );
                    }
                    if (spike != null)
                    {
                        // Eases toward the raised height -0.5 by the fraction MGTime.delta50 of
                        // the remaining gap each frame. Example: ly -1.1 with delta50 0.2 gives
                        // -1.1 + 0.6 × 0.2 = -0.98.
                        spike.ly += (-0.5f - spike.ly) * MGTime.delta50;
                        spike.spikesActive = true;
                    }
                }
                else
                {
                    _didSoundTrapUp = false;
                    if (!_didSoundTrapDown)
                    {
                        _didSoundTrapDown = true;

                        MGSoundManager.instance.playSoundByName(Sound.trapDown, -1, 0.94f + UnityEngine.Random.value * 0.12f );
                    }
                    if (spike != null)
                    {
                        // Eases back toward -1.1, lower than the -1 the spike was spawned at.
                        spike.ly += (-1.1f - spike.ly) * MGTime.delta50;
                        spike.spikesActive = false;
                    }
                }
                break;
            case ENUM_FLOORTYPE.teleporter:
                break;
            default:
                break;
        }
        // Searched again whenever the cached renderer is missing or disabled, such as the tile's
        // own renderer hidden in roomLink; the first enabled MeshRenderer found under the tile is
        // taken.
        if (meshRenderer == null || !meshRenderer.enabled)
        {
            if (this.transform.childCount > 0)
            {
                foreach(MeshRenderer mr in GetComponentsInChildren<MeshRenderer>())
                {
                    if(mr.enabled)
                    {
                        meshRenderer = mr;
                        break;
                    }
                }

            }
        }

        // Runs only when the mode differs from what this tile applied last, so the swap happens
        // once per toggle, and only for a renderer whose material has a main texture.
        if(meshRenderer != null && (meshRenderer.sharedMaterial != null && meshRenderer.sharedMaterial.mainTexture != null)
            && usingColorblindMaterial != GE_Settings.colorblindMode)
        {
            usingColorblindMaterial = GE_Settings.colorblindMode;
			// The entry is found by main texture. A Material copy keeps the texture, so a tile
			// already on the colorblind copy still finds the same entry when switching back.
			FloorMaterialInfo matInfo = GetFloorMaterialInfo (meshRenderer.sharedMaterial.mainTexture);
			// The first material seen for a texture becomes its standard material for every tile.
			if (matInfo.standardMaterial == null)
				matInfo.standardMaterial = meshRenderer.sharedMaterial;
            
            if (usingColorblindMaterial)
            {
				if (matInfo.colorblindMaterial == null)
				{
					// Built once per texture as a copy of the standard material, with warm and
					// cool grades at 0.5 and both tint colours set to grey (80, 80, 80).
					matInfo.colorblindMaterial = new Material(matInfo.standardMaterial);
					matInfo.colorblindMaterial.SetFloat("_WarmGrade", 0.5f);
					matInfo.colorblindMaterial.SetColor("_WarmColor", new Color32(80, 80, 80, 255));
					matInfo.colorblindMaterial.SetFloat("_CoolGrade", 0.5f);
					matInfo.colorblindMaterial.SetColor("_CoolColor", new Color32(80, 80, 80, 255));
				}
				meshRenderer.sharedMaterial = matInfo.colorblindMaterial;
            }
            else
            {
				meshRenderer.sharedMaterial = matInfo.standardMaterial;
            }
		}
    }

	FloorMaterialInfo GetFloorMaterialInfo(Texture texture)
	{
		// Linear search by texture reference; on a miss a new empty entry is added, so this method
		// never adds a second entry for the same texture.
		var matInfo = materialCache.Find(x => x.texture == texture);

		if(matInfo == null)
		{
			matInfo = new FloorMaterialInfo();
			matInfo.texture = texture;
			materialCache.Add(matInfo);
		}


		return matInfo;
	}

    void OnDrawGizmos()
    {

        // Editor markers by floor type, all relative to the tile's position; types without a case
        // draw nothing.
        setGizmoColor(INTERACTION_COLOR.none);
        switch (floorType)
        {
            case ENUM_FLOORTYPE.goalCircle:
                // Two rings of 10 segments, 36 degrees each, radii 0.3 and 0.2, drawn 0.45 below
                // the tile.
                for (int i = 0; i < 10; i++)
                {
                    float radians = MathLib.degreesToRadians((i > 0 ? 36 * i : 0));

                    Gizmos.DrawLine(transform.position + MathLib.radiansToXZVector3(radians, 0.3f) - (new Vector3(0, 0.45f, 0)), transform.position + MathLib.radiansToXZVector3(radians + MathLib.degreesToRadians(36), 0.3f) - (new Vector3(0, 0.45f, 0)));
                    Gizmos.DrawLine(transform.position + MathLib.radiansToXZVector3(radians, 0.2f) - (new Vector3(0, 0.45f, 0)), transform.position + MathLib.radiansToXZVector3(radians + MathLib.degreesToRadians(36), 0.2f) - (new Vector3(0, 0.45f, 0)));
                }
                break;
            case ENUM_FLOORTYPE.spawnPoint:
                Gizmos.DrawCube(transform.position + new Vector3(0, -0.1f, 0), new Vector3(0.8f, 0.8f, 0.8f));
                break;
            case ENUM_FLOORTYPE.spikes:
                Gizmos.DrawCube(transform.position + new Vector3(0, -0.5f, 0), new Vector3(0.2f, 0.2f, 0.2f));
                Gizmos.DrawCube(transform.position + new Vector3(0, -0.4f, 0), new Vector3(0.12f, 0.12f, 0.12f));
                Gizmos.DrawCube(transform.position + new Vector3(0, -0.3f, 0), new Vector3(0.06f, 0.06f, 0.06f));
                break;
            case ENUM_FLOORTYPE.teleporter:
                // Two nested square outlines, 0.8 and 0.4 wide, at floor height.
                float floorHeight = -0.5f;
                Gizmos.DrawCube(transform.position + new Vector3(0, floorHeight, -0.4f), new Vector3(0.8f, 0.025f, 0.025f));
                Gizmos.DrawCube(transform.position + new Vector3(0, floorHeight, 0.4f), new Vector3(0.8f, 0.025f, 0.025f));
                Gizmos.DrawCube(transform.position + new Vector3(-0.4f, floorHeight, 0), new Vector3(0.025f, 0.025f, 0.8f));
                Gizmos.DrawCube(transform.position + new Vector3(0.4f, floorHeight, 0), new Vector3(0.025f, 0.025f, 0.8f));

                Gizmos.DrawCube(transform.position + new Vector3(0, floorHeight, -0.2f), new Vector3(0.4f, 0.025f, 0.025f));
                Gizmos.DrawCube(transform.position + new Vector3(0, floorHeight, 0.2f), new Vector3(0.4f, 0.025f, 0.025f));
                Gizmos.DrawCube(transform.position + new Vector3(-0.2f, floorHeight, 0), new Vector3(0.025f, 0.025f, 0.4f));
                Gizmos.DrawCube(transform.position + new Vector3(0.2f, floorHeight, 0), new Vector3(0.025f, 0.025f, 0.4f));
                break;
            case ENUM_FLOORTYPE.pressurePlate:
                // Moves the colour halfway toward white, so red (1, 0, 0) becomes (1, 0.5, 0.5).
                Gizmos.color += (Color.white - Gizmos.color) * 0.5f;
                Gizmos.DrawCube(transform.position + new Vector3(0, -0.5f, 0), new Vector3(0.5f, 0.1f, 0.5f));
                break;
            case ENUM_FLOORTYPE.faceRandomizer:
                Gizmos.color = Color.white;
                
                Gizmos.DrawCube(transform.position + new Vector3(0, 0.25f, 0), new Vector3(0.1f, 0.5f, 0.1f));
                break;
            case ENUM_FLOORTYPE.decalSelector:
                Gizmos.color = Color.red;

                Gizmos.DrawCube(transform.position + new Vector3(0, 0.25f, 0), new Vector3(0.1f, 0.5f, 0.1f));
                Gizmos.color = Color.white;
                // A white bar drawn 0.3 above the red one.
                Gizmos.DrawCube(transform.position + new Vector3(0, 0.25f + 0.3f, 0), new Vector3(0.1f, 0.5f, 0.1f));
                break;
            case ENUM_FLOORTYPE.VOTrigger:
                Gizmos.color = Color.cyan;
                Gizmos.DrawCube(transform.position + new Vector3(0, 0, 0), new Vector3(0.8f, 0.8f, 0.8f));
                break;
            case ENUM_FLOORTYPE.hatPickup:
                Gizmos.color = Color.magenta;
                Gizmos.DrawCube(transform.position + new Vector3(0, -0.5f, 0), new Vector3(.6f, 0.5f, .6f));
                break;
            default:
                break;
        }
    }
}
