/*
 * Loads timed challenge stages from the challenge_stage text asset and exposes each one through
 * IStage. Get and GetAll build the static tables on first use through Init, which keeps both an id
 * lookup and an array in file order. Each instance parses its JSON row once into plain fields. Its
 * properties then resolve sprites, prefabs, templates and game modes again on every read. Play
 * timing is kept in ObscuredPrefs under the stage id plus "_last": AddPlayCount writes the current
 * Unix time there, while RemainingCooldown, Status and both FastForwardCD overloads read or shift
 * that same value.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Mercury;
using Mercury.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialStage : IStage {
    /// <summary>
    /// Both tables are filled together by Init and hold the same instances; the dictionary serves
    /// Get and the array serves GetAll.
    /// </summary>
    private static Dictionary<string, SpecialStage> s_stages;
    private static SpecialStage[] s_stageList;

    /// <summary>
    /// Set only after Init finishes, so a load that throws leaves it false and the next Get or
    /// GetAll tries again.
    /// </summary>
    private static bool s_isInitialized;

    public static SpecialStage Get(string id) {
        if (!s_isInitialized) {
            Init();
        }

        SpecialStage stage = null;
        // An unknown id leaves stage null, so callers get null rather than an exception; a null id
        // makes TryGetValue throw.
        s_stages.TryGetValue(id, out stage);
        return stage;
    }

    public static SpecialStage[] GetAll() {
        if (!s_isInitialized) {
            Init();
        }

        // Returns the shared array itself, so a change a caller makes to its slots is seen by
        // every later GetAll call.
        return s_stageList;
    }

    /// <summary>
    /// Public and unguarded: calling it again rebuilds both tables from the asset and replaces
    /// every instance handed out before.
    /// </summary>
    public static void Init() {
        TextAsset textData = ResourceManager.Load<TextAsset>("challenge_stage");
        JSONObject jsonData = new JSONObject(textData.text);

        s_stages = new Dictionary<string, SpecialStage>();
        s_stageList = new SpecialStage[jsonData.Count];
        for (int i = 0; i < jsonData.Count; i++) {
            SpecialStage stage = new SpecialStage(jsonData[i]);
            // Dictionary.Add throws ArgumentException on a repeated stage_id, which aborts the
            // load before the flag is set.
            s_stages.Add(stage.Id, stage);
            s_stageList[i] = stage;
        }

        s_isInitialized = true;
    }

    private readonly string m_stageId;
    private readonly string m_name;
    private readonly string m_achievementId;
    private readonly string m_leaderboardId;
    private readonly float m_cd;
    private readonly string m_challengeId;
    private readonly double m_validityStart;
    private readonly double m_validityEnd;
    /// <summary>
    /// Resolved with Type.GetType at load time; it is null when the name matches no loadable type,
    /// and AdditionalValidator then returns null.
    /// </summary>
    private readonly Type m_validator;
    /// <summary>
    /// Passed as constructor arguments, so their count and types must match a constructor of
    /// m_validator; PackageStageValidator, for example, needs five strings.
    /// </summary>
    private readonly object[] m_validatorParam;
    /// <summary>
    /// Not readonly because AdditionalValidator creates and caches it on its first successful read.
    /// </summary>
    private IStageValidator m_additionalValidator;
    private readonly string m_bundleId;
    private readonly string m_bgDayAtlasString;
    private readonly string m_bgDayImgString;
    private readonly string m_bgNightAtlasString;
    private readonly string m_bgNightImgString;
    private readonly string m_canopyAtlasString;
    private readonly string m_canopyImgString;
    private readonly string m_tvAtlasString;
    private readonly string m_tvImgString;
    private readonly string[] m_tvContentAtlasStrings;
    private readonly string[] m_tvContentImgStrings;
    private readonly string m_tableAtlasString;
    private readonly string m_tableImgString;
    private readonly string m_kasirAtlasString;
    private readonly string m_kasirImgString;
    private readonly string m_menuAtlasString;
    private readonly string m_menuImgString;
    private readonly string m_containerAtlasString;
    private readonly string m_lampAtlasString;
    private readonly string m_lampImgString;
    private readonly string m_clearAtlasString;
    private readonly string m_clearImgString;
    private readonly string m_platePrefabString;
    private readonly string m_orderId;
    private readonly string m_spawnId;
    private readonly string m_mode;
    private readonly float m_goal;
    private readonly float m_goal_0;
    private readonly float m_goal_1;
    private readonly float m_goal_2;

    private SpecialStage(JSONObject data) {
        m_stageId = data["stage_id"].str;
        m_name = data["name"].str;
        m_achievementId = data["achievement_id"].str;
        m_leaderboardId = data["leaderboard_id"].str;
        m_cd = data["cooldown"].f;
        m_challengeId = data["challenge_id"].str;
        m_validityStart = data["validity_start"].n;
        m_validityEnd = data["validity_end"].n;
        m_validator = Type.GetType(data["validator"].str);
        JSONObject validatorParam = data["validator_param"];
        m_validatorParam = new object[validatorParam.Count];
        for (int i = 0; i < validatorParam.Count; i++) {
            // Each JSON value is boxed by its JSON kind: strings, booleans and numbers keep their
            // value, and any other kind becomes null.
            switch (validatorParam[i].type) {
                case JSONObject.Type.STRING:
                    m_validatorParam[i] = validatorParam[i].str;
                    break;
                case JSONObject.Type.BOOL:
                    m_validatorParam[i] = validatorParam[i].b;
                    break;
                case JSONObject.Type.NUMBER:
                    m_validatorParam[i] = validatorParam[i].n;
                    break;
                default:
                    m_validatorParam[i] = null;
                    break;
            }
        }
        m_bundleId = data["bundle_id"].str;
        // Sprite references use the form atlas.slice, so "bgAtlas.day1" splits into "bgAtlas" and
        // "day1". A value without a dot leaves one part and cache[1] throws; parts after a second
        // dot are dropped.
        string[] cache = data["bg_day_img"].str.Split('.');
        m_bgDayAtlasString = cache[0];
        m_bgDayImgString = cache[1];
        cache = data["bg_night_img"].str.Split('.');
        m_bgNightAtlasString = cache[0];
        m_bgNightImgString = cache[1];
        cache = data["canopy_img"].str.Split('.');
        m_canopyAtlasString = cache[0];
        m_canopyImgString = cache[1];
        cache = data["tv_img"].str.Split('.');
        m_tvAtlasString = cache[0];
        m_tvImgString = cache[1];
        // Takes one atlas.slice string per entry. Both arrays share an index, so TVContent pairs
        // them back up by position.
        JSONObject tvContent = data["tv_content"];
        m_tvContentAtlasStrings = new string[tvContent.Count];
        m_tvContentImgStrings = new string[tvContent.Count];
        for (int i = 0; i < tvContent.Count; i++) {
            cache = tvContent[i].str.Split('.');
            m_tvContentAtlasStrings[i] = cache[0];
            m_tvContentImgStrings[i] = cache[1];
        }
        cache = data["table_img"].str.Split('.');
        m_tableAtlasString = cache[0];
        m_tableImgString = cache[1];
        cache = data["kasir_img"].str.Split('.');
        m_kasirAtlasString = cache[0];
        m_kasirImgString = cache[1];
        cache = data["menu_img"].str.Split('.');
        m_menuAtlasString = cache[0];
        m_menuImgString = cache[1];
        // Kept whole with no split, unlike the other image values.
        m_containerAtlasString = data["container_img"].str;
        cache = data["lamp_img"].str.Split('.');
        m_lampAtlasString = cache[0];
        m_lampImgString = cache[1];
        cache = data["clear_img"].str.Split('.');
        m_clearAtlasString = cache[0];
        m_clearImgString = cache[1];
        m_platePrefabString = data["plate_prefab"].str;
        m_orderId = data["food_id"].str;
        m_spawnId = data["spawn_id"].str;
        m_mode = data["mode"].str;
        m_goal = data["goal"].f;
        m_goal_0 = data["goal_0"].f;
        m_goal_1 = data["goal_1"].f;
        m_goal_2 = data["goal_2"].f;
    }

    public string Id {
        get { return m_stageId; }
    }

    public string Name {
        get { return m_name; }
    }

    public Achievement Achievement {
        get { return Achievement.Get(m_achievementId); }
    }

    public string LeaderboardId {
        get { return m_leaderboardId; }
    }

    public float Cooldown {
        get { return m_cd; }
    }

    /// <summary>
    /// Seconds left before the stage may be played again. For example, cooldown 3600, last play
    /// 1000 and now 2000 give 3600 − 1000 = 2600. The result goes negative once the cooldown has
    /// passed. With no saved time, the default 0 makes the elapsed time equal the full current Unix
    /// time.
    /// </summary>
    public float RemainingCooldown {
        get {
            double lastPlay = ObscuredPrefs.GetDouble(m_stageId + "_last", 0);
            double current = TimeUtil.CurrentUnix;
            return (float)(m_cd - (current - lastPlay));
        }
    }

    public SpecialStageResult Result {
        get { return SpecialStageResult.Get(m_challengeId); }
    }

    /// <summary>
    /// Both ends are inclusive: the stage counts as open at exactly validity_start and at exactly
    /// validity_end.
    /// </summary>
    public bool IsValid {
        get {
            double current = TimeUtil.CurrentUnix;
            return ((m_validityStart <= current) && (m_validityEnd >= current));
        }
    }

    /// <summary>
    /// Seconds until validity_end; negative after the window closes, and not checked against
    /// validity_start.
    /// </summary>
    public double RemainingTime {
        get {
            double current = TimeUtil.CurrentUnix;
            return (m_validityEnd - current);
        }
    }

    public IStageValidator AdditionalValidator {
        get {
            // Built on first read with the constructor that matches m_validatorParam, then cached.
            // If the created object is not an IStageValidator, the as cast gives null, nothing is
            // cached, and the next read builds again.
            if (m_additionalValidator == null) {
                if (m_validator == null) {
                    return null;
                }

                m_additionalValidator = Activator.CreateInstance(m_validator, m_validatorParam) as IStageValidator;
            }
            return m_additionalValidator;
        }
    }

    public string Bundle {
        get { return m_bundleId; }
    }

    public Sprite BackgroundDay {
        get { return ResourceManager.LoadSpriteSlice(m_bgDayAtlasString, m_bgDayImgString); }
    }

    public Sprite BackgroundNight {
        get { return ResourceManager.LoadSpriteSlice(m_bgNightAtlasString, m_bgNightImgString); }
    }

    public Sprite Canopy {
        get { return ResourceManager.LoadSpriteSlice(m_canopyAtlasString, m_canopyImgString); }
    }

    public Sprite TV {
        get { return ResourceManager.LoadSpriteSlice(m_tvAtlasString, m_tvImgString); }
    }

    /// <summary>
    /// Loads a new array of sprites on each read, in tv_content order.
    /// </summary>
    public Sprite[] TVContent {
        get {
            Sprite[] result = new Sprite[m_tvContentImgStrings.Length];
            for (int i = 0; i < m_tvContentImgStrings.Length; i++) {
                result[i] = ResourceManager.LoadSpriteSlice(m_tvContentAtlasStrings[i], m_tvContentImgStrings[i]);
            }
            return result;
        }
    }

    public Sprite Table {
        get { return ResourceManager.LoadSpriteSlice(m_tableAtlasString, m_tableImgString); }
    }

    public Sprite Kasir {
        get { return ResourceManager.LoadSpriteSlice(m_kasirAtlasString, m_kasirImgString); }
    }

    public Sprite Menu {
        get { return ResourceManager.LoadSpriteSlice(m_menuAtlasString, m_menuImgString); }
    }

    public string ContainerAtlas {
        get { return m_containerAtlasString; }
    }

    public Sprite Lamp {
        get { return ResourceManager.LoadSpriteSlice(m_lampAtlasString, m_lampImgString); }
    }

    public Sprite ClearImage {
        get { return ResourceManager.LoadSpriteSlice(m_clearAtlasString, m_clearImgString); }
    }

    public GameObject Plate {
        get { return ResourceManager.Load<GameObject>(m_platePrefabString); }
    }

    public OrderTemplate OrderTemplate {
        get { return OrderTemplate.Get(m_orderId); }
    }

    public Spawn Spawn {
        get { return global::Spawn.Get(m_spawnId); }
    }

    public BaseGameMode GameMode {
        get { return ResourceManager.Load<BaseGameMode>(m_mode); }
    }

    public float Goal {
        get { return m_goal; }
    }

    public float Star1 {
        get { return m_goal_0; }
    }

    public float Star2 {
        get { return m_goal_1; }
    }

    public float Star3 {
        get { return m_goal_2; }
    }

    /// <summary>
    /// Checks the highest threshold first, so a score that meets several counts once at its best.
    /// With thresholds 100, 200 and 300, a score of 250 gives 2 stars and a score of 99 gives 0.
    /// </summary>
    public int TotalStar {
        get {
            if (this.Score >= this.Star3) {
                return 3;
            } else if (this.Score >= this.Star2) {
                return 2;
            } else if (this.Score >= this.Star1) {
                return 1;
            } else {
                return 0;
            }
        }
    }

    /// <summary>
    /// True when the cooldown has fully passed since the last recorded play; elapsed exactly equal
    /// to the cooldown counts as ready. A stage never played reads last play 0, so it is ready
    /// whenever the cooldown is shorter than the current Unix time.
    /// </summary>
    public bool Status {
        get {
            double lastPlay = ObscuredPrefs.GetDouble(m_stageId + "_last", 0);
            double current = TimeUtil.CurrentUnix;
            return ((current - lastPlay) >= m_cd);
        }
    }

    public int Score {
        get { return SaveGame.GetStageScore(m_stageId); }
    }

    public int PlayCount {
        get { return SaveGame.GetStagePlayCount(m_stageId); }
    }

    public void SubmitScore(int score, Action<bool> onSubmitSuccessCallback = null) {
    }

    /// <summary>
    /// Besides the save-game count, stamps the current Unix time as the last play, which restarts
    /// the cooldown that Status and RemainingCooldown see.
    /// </summary>
    public void AddPlayCount(int amount = 1) {
        SaveGame.AddStagePlayCount(m_stageId, amount);
        ObscuredPrefs.SetDouble(m_stageId + "_last", TimeUtil.CurrentUnix);
    }

    /// <summary>
    /// Moves the last-play time back by one full cooldown. For example, last play 1000 and cooldown
    /// 3600 become −2600, so at time 2000 the elapsed time is 4600 and Status turns true.
    /// </summary>
    public void FastForwardCD() {
        double value = ObscuredPrefs.GetDouble(m_stageId + "_last", 0);
        ObscuredPrefs.SetDouble(m_stageId + "_last", value - m_cd);
    }

    /// <summary>
    /// Applies the same shift by a caller-given number of seconds; a negative amount moves the last
    /// play forward and lengthens the wait.
    /// </summary>
    public void FastForwardCD(float amount) {
        double value = ObscuredPrefs.GetDouble(m_stageId + "_last", 0);
        ObscuredPrefs.SetDouble(m_stageId + "_last", value - amount);
    }

    /// <summary>
    /// These IStage members return constants here: no world, map id 0, no neighbouring stages,
    /// price 0, CanBuy true and Buy false.
    /// </summary>
    public World World {
        get { return null; }
    }

    public int WorldMapId {
        get { return 0; }
    }

    public IStage NextStage {
        get { return null; }
    }

    public IStage PrevStage {
        get { return null; }
    }

    public int Price {
        get { return 0; }
    }

    public bool CanBuy {
        get { return true; }
    }

    public bool Buy() { return false; }
}
