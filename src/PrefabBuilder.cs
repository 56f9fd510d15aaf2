using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds UIAssets' links and prefabs in code, in their plainest working form. Art is blank: a
/// texture or font is a name, a mesh an empty or flat mesh, a material a named material. Every
/// prefab is parked, active, under the inactive "PrefabStore" object, so it takes no part in play
/// and a copy made by Instantiate is active.
/// </summary>
public class PrefabBuilder
{
    private UIAssets _assets;
    private Transform _store;

    private Shader _standardShader;
    private Shader _unlitShader;

    private Mesh _emptyMesh;
    private Mesh _quadMesh;

    public PrefabBuilder(UIAssets assets)
    {
        _assets = assets;
    }

    public void build()
    {
        GameObject store = new GameObject("PrefabStore");
        store.SetActive(false);
        store.transform.SetParent(_assets.transform, false);
        _store = store.transform;

        _standardShader = Shader.Find("Standard");
        _unlitShader = Shader.Find("Unlit/Color");
        _assets.botShader = Shader.Find("Custom/Bot");

        _emptyMesh = emptyMesh("empty");
        _quadMesh = quadMesh("quad", 1f, 1f);

        _assets.backgroundColors = new Color[]
        {
            new Color32(38, 40, 46, 255),
            new Color32(20, 22, 28, 255),
            new Color32(46, 36, 40, 255),
            new Color32(30, 42, 40, 255)
        };

        buildFonts();
        buildMaterials();
        buildDecals();
        buildHats();
        buildDemoAssets();

        buildCorePrefabs();
        buildPlayerPrefabs();
        buildLevelSolidPrefabs();
        buildLevelObjectPrefabs();
        buildFXPrefabs();
        buildSceneryPrefabs();
        buildUIPrefabs();
    }

    #region Links

    private void buildFonts()
    {
        FontLink fl = new FontLink();
        fl.BlenderMedium = font("Blender-Medium");
        fl.BlenderHeavy = font("Blender-Heavy");
        fl.NotoSansCJKjp = font("NotoSansCJKjp");
        fl.NotoSansCJKsc = font("NotoSansCJKsc");
        fl.NotoSansCJKtc = font("NotoSansCJKtc");
        fl.NotoSansCJKkr = font("NotoSansCJKkr");
        fl.DejaVuSans = font("DejaVuSans");
        _assets.fontLink = fl;
    }

    private void buildMaterials()
    {
        MaterialLink ml = new MaterialLink();
        ml.particleBeamMaterial = material("particleBeam", _unlitShader);
        ml.particleBeamMaterialTrip = material("particleBeamTrip", _unlitShader);
        ml.flareRed = material("flareRed", _unlitShader, DSColors.Red);
        ml.flareBlue = material("flareBlue", _unlitShader, DSColors.Blue);
        ml.flareYellow = material("flareYellow", _unlitShader, DSColors.Yellow);
        ml.flareGreen = material("flareGreen", _unlitShader, DSColors.Green);
        _assets.materials = ml;
    }

    /// <summary>
    /// Fourteen face decals for every colour; BotDecalsLink withholds ten of them until secrets
    /// are found.
    /// </summary>
    private void buildDecals()
    {
        BotDecalsLink bdl = new BotDecalsLink();
        bdl.botDecals = new List<BotDecal>();
        for (int i = 0; i < 14; i++)
        {
            BotDecal d = new BotDecal();
            d.index = i;
            d.texture = texture("decal_" + (i + 1));
            bdl.botDecals.Add(d);
        }
        _assets.botDecalsLink = bdl;
    }

    private void buildHats()
    {
        string[] names = { "hat_cap", "hat_tophat", "hat_crown", "hat_cone", "hat_antenna" };
        Hat[] hats = new Hat[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject go = root(names[i]);
            model(go, _emptyMesh, material(names[i], _assets.botShader));

            Hat h = new Hat();
            h.hatPrefab = go.transform;
            h.redTexture = texture(names[i] + "_red");
            h.blueTexture = texture(names[i] + "_blue");
            h.yellowTexture = texture(names[i] + "_yellow");
            h.greenTexture = texture(names[i] + "_green");
            h.genericTexture = texture(names[i] + "_generic");
            hats[i] = h;
        }

        // The hat table is a serialized private field, filled as the Inspector would.
        HatLink hl = new HatLink();
        typeof(HatLink).GetField("hats", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(hl, hats);
        _assets.hatLink = hl;
    }

    private void buildDemoAssets()
    {
        DemoAssets da = _assets.gameObject.AddComponent<DemoAssets>();
        da.uiTexture = material("demoScreenshot", _unlitShader);
        da.screenshots = new List<Texture> { texture("screenshot_01"), texture("screenshot_02"), texture("screenshot_03") };
    }

    #endregion

    #region Core and players

    private void buildCorePrefabs()
    {
        CorePrefabLink cp = new CorePrefabLink();

        // GE_RoomCamera finds its Camera in Awake, so the Camera goes on first.
        GameObject cam = root("roomCam");
        Camera c = cam.AddComponent<Camera>();
        c.fieldOfView = 40f;
        c.backgroundColor = _assets.backgroundColors[0];
        cam.AddComponent<GE_RoomCamera>();
        cp.roomCam = cam.transform;

        _assets.corePrefabs = cp;
    }

    private void buildPlayerPrefabs()
    {
        PlayerPrefabLink pp = new PlayerPrefabLink();
        pp.playerRed = buildPlayer<GE_RedPlayer>("playerRed", INTERACTION_COLOR.red, DSColors.Red, "playerRed").transform;
        pp.playerBlue = buildPlayer<GE_BluePlayer>("playerBlue", INTERACTION_COLOR.blue, DSColors.Blue, "playerBlue").transform;
        pp.playerYellow = buildPlayer<GE_YellowPlayer>("playerYellow", INTERACTION_COLOR.yellow, DSColors.Yellow, "playerYellow").transform;
        pp.playerGreen = buildPlayer<GE_GreenPlayer>("playerGreen", INTERACTION_COLOR.green, DSColors.Green, "playerGreen").transform;
        _assets.playerPrefabs = pp;
    }

    /// <summary>
    /// A robot: its colour class on the root (layer player) with the Rigidbody, a box collider child
    /// on its colour layer (bottom half a unit below the pivot, where the robot hovers above the
    /// floor; it holds the ground ray's start point so the ray skips its own robot), the model, the
    /// activation light (a glow plane facing the camera) shown on a goal circle, and the light above
    /// the robot that drops while it sleeps.
    /// </summary>
    private T buildPlayer<T>(string name, INTERACTION_COLOR color, Color tint, string colliderLayer) where T : GE_PlayerBase
    {
        GameObject go = root(name);
        go.layer = LayerMask.NameToLayer("player");

        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.mass = 1f;

        GameObject col = child(go, "Collider", Vector3.zero);
        col.layer = LayerMask.NameToLayer(colliderLayer);
        box(col, new Vector3(0f, 0.05f, 0f), new Vector3(0.8f, 1.1f, 0.8f), false);

        return playerParts<T>(go, rb, name, color, tint);
    }

    /// <summary>
    /// The parts every robot's colour class binds: the model, the activation light, the bot light,
    /// the eyes, the hat point and the parts a hat hides.
    /// </summary>
    private T playerParts<T>(GameObject go, Rigidbody rb, string name, INTERACTION_COLOR color, Color tint) where T : GE_PlayerBase
    {
        MeshRenderer antenna;
        Transform hatPoint;
        List<GE_PlayerEye> eyes;
        GameObject playerModel = buildRobotModel(go, name, tint, out antenna, out hatPoint, out eyes);

        GameObject activationLight = child(go, "ActivationLight", new Vector3(0f, -0.3f, 0f));
        model(activationLight, _quadMesh, material(name + "_activationGlow", _unlitShader, tint));
        activationLight.AddComponent<GE_LookPlane>();
        Light al = activationLight.AddComponent<Light>();
        al.type = LightType.Point;
        al.color = tint;
        al.range = 2f;
        activationLight.SetActive(false);

        GameObject botLight = child(go, "BotLight", new Vector3(0f, 1.5f, 0f));
        Light bl = botLight.AddComponent<Light>();
        bl.type = LightType.Point;
        bl.color = tint;
        bl.range = 3f;

        T p = go.AddComponent<T>();
        p.interactionColor = color;
        p.rb = rb;
        p.playerModel = playerModel;
        p.activationLight = activationLight;
        p.lightTransform = botLight.transform;
        p.eyes = eyes;
        p.hatAttachPoint = hatPoint;
        p.hatHiddenParts = new List<MeshRenderer> { antenna };
        return p;
    }

    /// <summary>
    /// The robot's model: body, two lidded eyes, the hat point and the antenna that a hat hides.
    /// </summary>
    private GameObject buildRobotModel(GameObject parent, string name, Color tint, out MeshRenderer antenna, out Transform hatPoint, out List<GE_PlayerEye> eyes)
    {
        Material body = material(name + "_body", _assets.botShader, tint);
        Material eyeMat = material(name + "_eye", _assets.botShader, Color.white);

        GameObject playerModel = child(parent, "PlayerModel", Vector3.zero);
        model(playerModel, _emptyMesh, body);

        antenna = model(child(playerModel, "Antenna", new Vector3(0f, 0.6f, 0f)), _emptyMesh, body);
        hatPoint = child(playerModel, "HatAttachPoint", new Vector3(0f, 0.5f, 0f)).transform;
        eyes = new List<GE_PlayerEye>
        {
            buildEye(playerModel, "EyeLeft", new Vector3(-0.2f, 0.1f, -0.45f), eyeMat, body),
            buildEye(playerModel, "EyeRight", new Vector3(0.2f, 0.1f, -0.45f), eyeMat, body)
        };
        return playerModel;
    }

    private GE_PlayerEye buildEye(GameObject parent, string name, Vector3 localPosition, Material eyeMat, Material lidMat)
    {
        GameObject eye = child(parent, name, localPosition);
        model(eye, _emptyMesh, eyeMat);

        GameObject topLid = child(eye, "TopLid", new Vector3(0f, 0.08f, -0.01f));
        model(topLid, _emptyMesh, lidMat);
        GameObject bottomLid = child(eye, "BottomLid", new Vector3(0f, -0.08f, -0.01f));
        model(bottomLid, _emptyMesh, lidMat);

        GE_PlayerEye e = eye.AddComponent<GE_PlayerEye>();
        e.topLid = topLid;
        e.bottomLid = bottomLid;
        return e;
    }

    #endregion

    #region Level solids and objects

    /// <summary>
    /// A floor block's pivot is its top face: a tile drops it half a unit, so the walkable surface
    /// is half a unit below the tile and the block's solid box fills the unit below that.
    /// </summary>
    private void buildLevelSolidPrefabs()
    {
        LevelSolidPrefabLink ls = new LevelSolidPrefabLink();
        ls.levelBlock_1x1_01 = buildBlock("levelBlock_1x1_01");
        ls.levelBlock_1x1_02 = buildBlock("levelBlock_1x1_02");
        ls.levelBlock_1x1_03 = buildBlock("levelBlock_1x1_03");
        ls.levelBlock_1x1_04 = buildBlock("levelBlock_1x1_04");
        ls.levelBlock_1x1_05 = buildBlock("levelBlock_1x1_05");
        ls.levelBlock_1x1_06 = buildBlock("levelBlock_1x1_06");
        ls.levelBlock_1x1_07 = buildBlock("levelBlock_1x1_07");
        ls.levelBlock_1x1_08 = buildBlock("levelBlock_1x1_08");
        ls.levelBlock_1x1_10 = buildBlock("levelBlock_1x1_10");

        ls.levelNumDecals = new Transform[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject digit = root("levelNum_" + i);
            model(digit, _quadMesh, material("levelNum_" + i, _unlitShader));
            ls.levelNumDecals[i] = digit.transform;
        }
        _assets.levelSolidPrefabs = ls;
    }

    private Transform buildBlock(string name)
    {
        GameObject go = root(name);
        go.layer = LayerMask.NameToLayer("solid");
        Material m = material(name, _standardShader);
        m.mainTexture = texture(name);
        model(go, _emptyMesh, m);
        box(go, new Vector3(0f, -0.5f, 0f), Vector3.one, false);
        return go.transform;
    }

    private void buildLevelObjectPrefabs()
    {
        LevelObjectPrefabLink lo = new LevelObjectPrefabLink();

        // goal circle: trigger just above the floor, with the two glows it shows while in use
        {
            GameObject go = root("goalCircle");
            model(go, _emptyMesh, material("goalCircle", _standardShader));
            box(go, new Vector3(0f, 0.25f, 0f), new Vector3(0.8f, 0.5f, 0.8f), true);
            GE_GoalCircle gc = go.AddComponent<GE_GoalCircle>();
            gc.outerGlow = glow(go, "OuterGlow");
            gc.innerGlow = glow(go, "InnerGlow");
            lo.goalCircle = go.transform;
        }

        lo.pressurePlate = triggerObject<GE_PressurePlate>("pressurePlate", new Vector3(0f, 0.25f, 0f), new Vector3(0.8f, 0.5f, 0.8f)).transform;

        // spike: its trigger reaches above the floor while the tile holds it raised
        lo.floorSpike = triggerObject<GE_Spike>("floorSpike", new Vector3(0f, 0.35f, 0f), new Vector3(0.8f, 0.7f, 0.8f)).transform;

        // telepad: placed 0.95 below its tile, so its trigger rises to above the floor
        lo.telePad = triggerObject<GE_Telepad>("telePad", new Vector3(0f, 0.7f, 0f), new Vector3(0.8f, 0.5f, 0.8f)).transform;

        lo.faceRandomizer = triggerObject<GE_SecretPickup>("faceRandomizer", new Vector3(0f, 0.25f, 0f), new Vector3(0.6f, 0.5f, 0.6f)).transform;
        lo.hatPickup = triggerObject<GE_HatPickup>("hatPickup", new Vector3(0f, 0.25f, 0f), new Vector3(0.8f, 0.5f, 0.8f)).transform;

        // decal selector: preview plane and six sides that fly in and wobble
        {
            GameObject go = root("decalSelector");
            box(go, new Vector3(0f, 0.25f, 0f), new Vector3(0.8f, 0.5f, 0.8f), true);
            GameObject rotation = child(go, "Rotation", new Vector3(0f, 0.5f, 0f));
            GameObject preview = child(rotation, "DecalPreview", Vector3.zero);
            MeshRenderer previewMR = model(preview, _quadMesh, material("decalPreview", _unlitShader));
            buildSides(go, "decalSelectorSide");
            GE_DecalSelector ds = go.AddComponent<GE_DecalSelector>();
            ds.previewPlaneMR = previewMR;
            ds.rotationObj = rotation;
            ds.decalPreview = preview;
            lo.decalSelector = go.transform;
        }

        // bomb: falls, arms on its first contact and blows up after its fuse
        {
            GameObject go = root("bomb");
            model(go, _emptyMesh, material("bomb", _standardShader));
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.mass = 1f;
            box(go, Vector3.zero, Vector3.one * 0.5f, false);
            GE_Bomb b = go.AddComponent<GE_Bomb>();
            b.fuseTime = 2f;
            b.minY = -20f;
            b.explosionRadius = 3f;
            b.explosionForce = 20f;
            // a blast beside a robot pushes it for about half a second, throwing it off its tile
            b.playerForceFactor = 20f;
            b.playerForceDecayRate = 0.1f;
            b.explosionFalloffCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
            b.warningColor = new Color(1f, 0.1f, 0.1f, 1f);
            b.warningCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(0.6f, 0f), new Keyframe(0.8f, 1f), new Keyframe(0.9f, 0f), new Keyframe(1f, 1f));
            b.remainsTime = 5f;
            b.remainsCollisionTime = 2f;
            b.explosionColor = new Color(1f, 0.55f, 0.1f, 1f);
            lo.bomb = go.transform;
        }

        // holo cube: six sides, each its own object
        {
            GameObject go = root("holoCube");
            buildSides(go, "holoCubeSide");
            lo.holoCube = go.transform;
        }

        lo.movingTileModel = plain("movingTileModel", _standardShader);

        lo.horizontalBeamer = buildBeamer("horizontalBeamer");
        lo.verticalBeamer = buildBeamer("verticalBeamer");
        lo.hatBeamer = buildBeamer("hatBeamer");

        lo.shield1X = plain("shield1X", _standardShader);
        lo.shield2X = plain("shield2X", _standardShader);
        lo.shield4X = plain("shield4X", _standardShader);

        _assets.levelObjectPrefabs = lo;
    }

    /// <summary>
    /// A level object whose trigger box (on its root, where the robot's trigger callbacks find it)
    /// sits over a blank model.
    /// </summary>
    private T triggerObject<T>(string name, Vector3 center, Vector3 size) where T : GE_BaseLevelObject
    {
        GameObject go = root(name);
        model(go, _emptyMesh, material(name, _standardShader));
        box(go, center, size, true);
        return go.AddComponent<T>();
    }

    private MGBaseObject glow(GameObject parent, string name)
    {
        GameObject go = child(parent, name, new Vector3(0f, 0.02f, 0f));
        model(go, _emptyMesh, material("goalCircle" + name, _unlitShader));
        return go.AddComponent<MGBaseObject>();
    }

    /// <summary>
    /// Six sides of a unit cube, each facing out along its own forward axis.
    /// </summary>
    private void buildSides(GameObject parent, string name)
    {
        Vector3[] dirs = { Vector3.up, Vector3.down, Vector3.left, Vector3.right, Vector3.forward, Vector3.back };
        Material m = material(name, _unlitShader);
        for (int i = 0; i < dirs.Length; i++)
        {
            GameObject side = child(parent, name + "_" + i, Vector3.zero);
            side.transform.localRotation = Quaternion.LookRotation(dirs[i], dirs[i].y == 0f ? Vector3.up : Vector3.forward);
            model(side, _quadMesh, m);
            side.AddComponent<MGBaseObject>();
        }
    }

    /// <summary>
    /// A beamer model: body, the ray exit in front of it with the front flare, and the hit flare
    /// under a locator that the ray moves to where it hits. The exit is level with the model's
    /// pivot, which the ray lifts half a unit: at the height of a hovering robot's body.
    /// </summary>
    private Transform buildBeamer(string name)
    {
        GameObject go = root(name);
        model(go, _emptyMesh, material(name, _standardShader));

        GameObject rayExit = child(go, "RayExit", new Vector3(0f, 0f, 0.5f));
        GameObject frontFlareParent = child(rayExit, "FrontFlareParent", Vector3.zero);
        MGBaseObject frontFlare = flare(frontFlareParent, "FrontFlare");

        GameObject hitFlareLoc = child(go, "HitFlareLoc", Vector3.zero);
        GameObject hitFlareParent = child(hitFlareLoc, "HitFlareParent", Vector3.zero);
        MGBaseObject hitFlare = flare(hitFlareParent, "HitFlare");

        GE_BeamerModel bm = go.AddComponent<GE_BeamerModel>();
        bm.rayExit = rayExit;
        bm.frontFlareParent = frontFlareParent;
        bm.frontFlare = frontFlare;
        bm.hitFlareParent = hitFlareParent;
        bm.hitFlare = hitFlare;
        bm.hitFlareLoc = hitFlareLoc;
        return go.transform;
    }

    private MGBaseObject flare(GameObject parent, string name)
    {
        GameObject go = child(parent, name, Vector3.zero);
        model(go, _quadMesh, material("flare", _unlitShader));
        return go.AddComponent<MGBaseObject>();
    }

    #endregion

    #region Effects and scenery

    private void buildFXPrefabs()
    {
        FXPrefabLink fx = new FXPrefabLink();

        // win beam: a column of light over the robot
        {
            GameObject go = root("winBeam");
            GameObject beam = child(go, "Beam", new Vector3(0f, 2f, 0f));
            model(beam, _emptyMesh, material("winBeam", _unlitShader));
            fx.winBeam = go.transform;
        }

        // teleport beam
        {
            GameObject go = root("teleFX");
            model(go, _emptyMesh, material("teleFX", _unlitShader));
            go.AddComponent<GE_TeleporterFX>();
            fx.teleFX = go.transform;
        }

        _assets.fxPrefabs = fx;
    }

    private void buildSceneryPrefabs()
    {
        SceneryPrefabLink sp = new SceneryPrefabLink();
        sp.worldFloor = plain("worldFloor", _standardShader);
        sp.outerWallA = plain("outerWallA", _standardShader);
        sp.outerWallB = plain("outerWallB", _standardShader);
        sp.outerWallC = plain("outerWallC", _standardShader);
        sp.outerWallD = plain("outerWallD", _standardShader);
        sp.outerWallE = plain("outerWallE", _standardShader);
        sp.outerWallF = plain("outerWallF", _standardShader);
        sp.cableRail_0 = plain("cableRail_0", _standardShader);
        sp.cableRail_1 = plain("cableRail_1", _standardShader);
        sp.cableRail_2 = plain("cableRail_2", _standardShader);
        sp.cableRail_3 = plain("cableRail_3", _standardShader);
        sp.cableRail_4 = plain("cableRail_4", _standardShader);
        sp.cableRail_5 = plain("cableRail_5", _standardShader);
        _assets.sceneryPrefabs = sp;
    }

    #endregion

    #region UI

    private void buildUIPrefabs()
    {
        UIPrefabLink ui = new UIPrefabLink();

        // unit square centred on its pivot; callers size it by scale
        ui.GeoSquare = flat("GeoSquare", _quadMesh);
        // diagonal stripes one unit high
        ui.Line45 = flat("Line45", slantMesh("Line45", 0.1f));
        ui.Line45Thick = flat("Line45Thick", slantMesh("Line45Thick", 0.3f));
        ui.MaskingPlane = flat("MaskingPlane", _quadMesh);

        ui.UIBotStack = buildBotStack();
        ui.UIDeathRoom = buildRoom("UIDeathRoom", 0).transform;

        _assets.uiPrefabs = ui;
    }

    private Transform flat(string name, Mesh mesh)
    {
        GameObject go = root(name);
        model(go, mesh, material(name, _unlitShader));
        return go.transform;
    }

    /// <summary>
    /// The title screen's stack of four robots, red at the bottom, each with its hat point and a
    /// flat shadow that turns with it. Each robot carries its colour class (which UI_Botstack puts
    /// in decal mode) on a kinematic body, and stands on its own solid plinth so its ground ray
    /// finds a floor; the stack sits above the height where a robot counts as fallen.
    /// </summary>
    private Transform buildBotStack()
    {
        GameObject go = root("UIBotStack");
        go.transform.localPosition = new Vector3(500f, 0f, -100f);
        go.transform.localScale = Vector3.one * 120f;

        Transform[] hatPoints = new Transform[4];
        hatPoints[0] = stackBot<GE_RedPlayer>(go, 0, "stackRed", INTERACTION_COLOR.red, DSColors.Red);
        hatPoints[1] = stackBot<GE_BluePlayer>(go, 1, "stackBlue", INTERACTION_COLOR.blue, DSColors.Blue);
        hatPoints[2] = stackBot<GE_YellowPlayer>(go, 2, "stackYellow", INTERACTION_COLOR.yellow, DSColors.Yellow);
        hatPoints[3] = stackBot<GE_GreenPlayer>(go, 3, "stackGreen", INTERACTION_COLOR.green, DSColors.Green);

        UI_Botstack bs = go.AddComponent<UI_Botstack>();
        bs.hatPoints = hatPoints;
        return go.transform;
    }

    private Transform stackBot<T>(GameObject stack, int i, string name, INTERACTION_COLOR color, Color tint) where T : GE_PlayerBase
    {
        GameObject bot = child(stack, name, new Vector3(0f, i * 1.1f, 0f));
        Rigidbody rb = bot.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        T p = playerParts<T>(bot, rb, name, color, tint);

        GameObject plinth = child(stack, name + "Plinth", new Vector3(0f, i * 1.1f - 0.1f, 0f));
        plinth.layer = LayerMask.NameToLayer("solid");
        box(plinth, Vector3.zero, new Vector3(0.8f, 0.2f, 0.8f), false);

        GameObject shadow = child(stack, name + "Shadow", new Vector3(0f, i * 1.1f - 0.49f, 0f));
        model(shadow, _quadMesh, material(name + "_shadow", _unlitShader, Color.black));
        shadow.AddComponent<TitleBotShadow>().target = bot.transform;
        return p.hatAttachPoint;
    }

    #endregion

    #region Rooms

    /// <summary>
    /// A room: its top light, then a grid of floor tiles one unit apart at y 0. With robots (2 or
    /// 4) each colour gets a spawn tile in the front row and its goal circle tile two rows behind,
    /// in its own column. With no robots it is the menu backdrop: a plain floor under the four menu
    /// robots (placed at x -3, -1, 1 and 3) and the area they roam. The final room has, instead of
    /// its goal circles, a longer floor that leads past a door to the trigger that ends the game.
    /// </summary>
    public GE_DeathRoom buildRoom(string name, int robots, bool finalRoom = false)
    {
        GameObject go = root(name);
        go.layer = LayerMask.NameToLayer("solid");

        GameObject lightObj = child(go, "TopLight", new Vector3(0f, 10f, 0f));
        lightObj.transform.localRotation = Quaternion.Euler(60f, 0f, 0f);
        Light topLight = lightObj.AddComponent<Light>();
        topLight.type = LightType.Directional;

        INTERACTION_COLOR[] colors = robots > 2
            ? new INTERACTION_COLOR[] { INTERACTION_COLOR.red, INTERACTION_COLOR.blue, INTERACTION_COLOR.yellow, INTERACTION_COLOR.green }
            : robots > 0 ? new INTERACTION_COLOR[] { INTERACTION_COLOR.red, INTERACTION_COLOR.blue } : new INTERACTION_COLOR[0];

        // columns 2 apart, centred on x 0; the menu floor also covers where the menu robots roam
        // (about x -2 to 9, z 0 to 3)
        bool menu = colors.Length == 0;
        int minX = menu ? -5 : -colors.Length;
        int maxX = menu ? 11 : colors.Length;
        int minZ = menu ? -2 : -1;
        int maxZ = menu ? 5 : finalRoom ? 4 : 1;
        for (int x = minX; x <= maxX; x++)
        {
            for (int z = minZ; z <= maxZ; z++)
            {
                ENUM_FLOORTYPE type = ENUM_FLOORTYPE.none;
                INTERACTION_COLOR color = INTERACTION_COLOR.none;
                for (int i = 0; i < colors.Length; i++)
                {
                    if (x == -colors.Length + 1 + i * 2 && z != 0 && (z < 0 || !finalRoom))
                    {
                        type = z < 0 ? ENUM_FLOORTYPE.spawnPoint : ENUM_FLOORTYPE.goalCircle;
                        color = colors[i];
                    }
                }
                buildTile(go, x, z, type, color);
            }
        }
        if (finalRoom)
        {
            buildFinalExit(go, maxX - minX + 1);
        }

        GE_DeathRoom room = go.AddComponent<GE_DeathRoom>();
        room.camY = 10f;
        room.camZ = -7f;
        room.numRearWallPieces = 3;
        room.numSideWallPieces = 2;
        return room;
    }

    /// <summary>
    /// The final room's way out: a door across the floor, tagged "door" so that the final story
    /// event lifts it out of the way, and past it the trigger that red and blue both reach to end
    /// the game.
    /// </summary>
    private void buildFinalExit(GameObject room, int width)
    {
        GameObject door = child(room, "Door", new Vector3(0f, 0f, 2f));
        door.layer = LayerMask.NameToLayer("solid");
        model(door, _emptyMesh, material("door", _standardShader));
        box(door, new Vector3(0f, 1f, 0f), new Vector3(width, 2f, 0.5f), false);
        GE_TriggeredMover mover = door.AddComponent<GE_TriggeredMover>();
        mover.triggerTag = "door";
        mover.useLocal = true;
        mover.activatedPosition = new Vector3(0f, 3f, 2f);

        GameObject exit = child(room, "FinalLevelTrigger", new Vector3(0f, 0f, 3.5f));
        box(exit, new Vector3(0f, 1f, 0f), new Vector3(width, 2f, 1f), true);
        exit.AddComponent<GE_FinalLevelTrigger>();
    }

    /// <summary>
    /// A floor tile: its placeholder renderer (which roomLink swaps for a floor block) and its type.
    /// </summary>
    private void buildTile(GameObject room, int x, int z, ENUM_FLOORTYPE type, INTERACTION_COLOR color)
    {
        GameObject go = child(room, "Tile_" + x + "_" + z, new Vector3(x, 0f, z));
        go.layer = LayerMask.NameToLayer("solid");
        model(go, _emptyMesh, material("floorPlaceholder", _standardShader));
        GE_FloorSquare fs = go.AddComponent<GE_FloorSquare>();
        fs.floorType = type;
        fs.interactionColor = color;
        fs.finalMeshRule = FINAL_MESH_RULE.open;
    }

    #endregion

    #region Helpers

    private GameObject root(string name)
    {
        return child(_store.gameObject, name, Vector3.zero);
    }

    /// <summary>
    /// Parented before any component is added, so nothing under the inactive store wakes up.
    /// </summary>
    private GameObject child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    private Transform plain(string name, Shader shader)
    {
        GameObject go = root(name);
        model(go, _emptyMesh, material(name, shader));
        return go.transform;
    }

    private MeshRenderer model(GameObject go, Mesh mesh, Material mat)
    {
        MeshFilter mf = go.AddComponent<MeshFilter>();
        mf.sharedMesh = mesh;
        MeshRenderer mr = go.AddComponent<MeshRenderer>();
        mr.sharedMaterial = mat;
        return mr;
    }

    private BoxCollider box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider bc = go.AddComponent<BoxCollider>();
        bc.center = center;
        bc.size = size;
        bc.isTrigger = trigger;
        return bc;
    }

    private Material material(string name, Shader shader)
    {
        Material m = new Material(shader);
        m.name = name;
        return m;
    }

    private Material material(string name, Shader shader, Color color)
    {
        Material m = material(name, shader);
        m.color = color;
        return m;
    }

    private static Texture2D texture(string name)
    {
        Texture2D t = new Texture2D(4, 4);
        t.name = name;
        return t;
    }

    private static TMP_FontAsset font(string name)
    {
        TMP_FontAsset f = new TMP_FontAsset();
        f.name = name;
        return f;
    }

    private static Mesh emptyMesh(string name)
    {
        Mesh m = new Mesh();
        m.name = name;
        return m;
    }

    /// <summary>
    /// A flat w by h rectangle in the xy plane, centred on the pivot.
    /// </summary>
    private static Mesh quadMesh(string name, float w, float h)
    {
        float hw = w * 0.5f;
        float hh = h * 0.5f;
        Mesh m = new Mesh();
        m.name = name;
        m.vertices = new Vector3[] { new Vector3(-hw, -hh, 0f), new Vector3(hw, -hh, 0f), new Vector3(hw, hh, 0f), new Vector3(-hw, hh, 0f) };
        m.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
        m.RecalculateBounds();
        return m;
    }

    /// <summary>
    /// A stripe one unit high leaning 45 degrees to the right, thickness wide, centred on the pivot.
    /// </summary>
    private static Mesh slantMesh(string name, float thickness)
    {
        float ht = thickness * 0.5f;
        Mesh m = new Mesh();
        m.name = name;
        m.vertices = new Vector3[] { new Vector3(-0.5f - ht, -0.5f, 0f), new Vector3(-0.5f + ht, -0.5f, 0f), new Vector3(0.5f + ht, 0.5f, 0f), new Vector3(0.5f - ht, 0.5f, 0f) };
        m.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
        m.RecalculateBounds();
        return m;
    }

    #endregion
}
