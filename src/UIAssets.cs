global using DSAssets = UIAssets;

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The asset host: the values the game reads (font sizes, animation values, curves) and the links
/// to fonts, hats, materials and prefabs. Everything is built in code once, in Awake; prefabs are
/// parked under an inactive store object and instantiated from there.
/// </summary>
public class UIAssets : MonoBehaviour
{
    public static UIAssets instance;
    public static bool isInitialised = false;

    #region Font sizes

    // headings, largest first
    public const float FS_H0 = 160f;
    public const float FS_H02 = 120f;
    public const float FS_H05 = 100f;
    public const float FS_H2 = 72f;
    public const float FS_H3 = 60f;
    public const float FS_H4 = 40f;
    public const float FS_H5 = 32f;
    public const float FS_H6 = 24f;

    // body text
    public const float FS_B1 = 28f;
    public const float FS_B2 = 24f;

    // big game numbers (pause level number, mode select)
    public const float FS_G4 = 120f;

    #endregion

    #region Animation values

    public static class DSAnimationValues
    {
        // slide-in distance of titles and fields
        public const float G_HorizontalOffset_B = 100f;
        public const float G_EaseDuration_B = 0.5f;
        public const float G_EaseDuration_C = 0.75f;

        // selection bar: share of the remaining distance per frame, and the bar's stretch time
        public const float G_BarSpeedVertical = 0.3f;
        public const float G_BarUpDownScaleDuration = 0.25f;

        // level select
        public const float LS_FieldDuration = 0.6f;
        public const float LS_LevelTitleOffset = 150f;
        public const float LS_GreyStripeDistance = 400f;
        public const float LS_StripeDuration = 1f;
    }

    public static class DSCurves
    {
        // 0 to 1 over 0..1
        public static readonly AnimationCurve easeOutLong = new AnimationCurve(new Keyframe(0f, 0f, 0f, 3f), new Keyframe(1f, 1f, 0f, 0f));
        public static readonly AnimationCurve easeOutShort = new AnimationCurve(new Keyframe(0f, 0f, 0f, 2f), new Keyframe(1f, 1f, 0f, 0f));
        public static readonly AnimationCurve easeIn = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 2f, 0f));

        // on and off a few times, ending on
        public static readonly AnimationCurve flicker = new AnimationCurve(
            new Keyframe(0f, 0f), new Keyframe(0.1f, 1f), new Keyframe(0.2f, 0f), new Keyframe(0.3f, 1f),
            new Keyframe(0.45f, 0.2f), new Keyframe(0.6f, 1f), new Keyframe(1f, 1f));

        // selection bar height multipliers while a screen leaves
        public static readonly AnimationCurve selectionBarEnter = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.2f));
        public static readonly AnimationCurve selectionBarExit = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.2f));

        // selection bar squash and stretch: 0, up to a peak, back to 0
        public static readonly AnimationCurve selectionBarScale = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.2f), new Keyframe(1f, 0f));
        public static readonly AnimationCurve selectionBarUpDownScale = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
    }

    #endregion

    #region Links

    public FontLink fontLink;
    public HatLink hatLink;
    public BotDecalsLink botDecalsLink;
    public MaterialLink materials;
    public UIPrefabLink uiPrefabs;
    public PlayerPrefabLink playerPrefabs;
    public LevelObjectPrefabLink levelObjectPrefabs;
    public LevelSolidPrefabLink levelSolidPrefabs;
    public CorePrefabLink corePrefabs;
    public FXPrefabLink fxPrefabs;
    public SceneryPrefabLink sceneryPrefabs;

    public Shader botShader;
    public Color[] backgroundColors;

    public static FontLink FontLink { get { return instance.fontLink; } }
    public static HatLink HatLink { get { return instance.hatLink; } }
    public static MaterialLink Materials { get { return instance.materials; } }
    public static UIPrefabLink UIPrefabs { get { return instance.uiPrefabs; } }
    public static PlayerPrefabLink PlayerPrefabs { get { return instance.playerPrefabs; } }
    public static LevelObjectPrefabLink LevelObjectPrefabs { get { return instance.levelObjectPrefabs; } }
    public static LevelSolidPrefabLink LevelSolidPrefabs { get { return instance.levelSolidPrefabs; } }
    public static CorePrefabLink CorePrefabs { get { return instance.corePrefabs; } }

    #endregion

    // recoloured copies of materials, by material name plus colour (GE_BaseLevelObject.materialSwap)
    private Dictionary<string, Material> _dynamicMaterials = new Dictionary<string, Material>();

    // room prefabs already built, by name
    private Dictionary<string, GE_DeathRoom> _rooms = new Dictionary<string, GE_DeathRoom>();

    private PrefabBuilder _builder;

    void Awake()
    {
        instance = this;

        _builder = new PrefabBuilder(this);
        _builder.build();

        botDecalsLink.Init();

        isInitialised = true;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            isInitialised = false;
        }
    }

    public Material getDynamicMaterial(string key)
    {
        Material m;
        return _dynamicMaterials.TryGetValue(key, out m) ? m : null;
    }

    public void addDynamicMaterial(string key, Material m)
    {
        _dynamicMaterials[key] = m;
    }

    /// <summary>
    /// The plainest working room, named name: a floor of tiles with one spawn tile and one goal
    /// circle tile per robot colour (red and blue for 2 robots; red, blue, yellow and green for 4);
    /// the final room has a door and the trigger that ends the game instead. Built once per name
    /// and kept out of play; callers instantiate it.
    /// </summary>
    public static GE_DeathRoom CreateRoomPrefab(string name, int robots, bool finalRoom)
    {
        GE_DeathRoom room;
        if (!instance._rooms.TryGetValue(name, out room) || room == null)
        {
            room = instance._builder.buildRoom(name, robots, finalRoom);
            instance._rooms[name] = room;
        }
        return room;
    }
}
