/*
 * Loads the regular stage catalogue from the stage text asset and serves it through IStage. Get,
 * GetAll and GetByWorldId build the static dictionary through Init on first use. Each row is
 * parsed once into plain fields whose properties resolve sprites, prefabs and templates when read.
 * Stages link into a chain through next_stage and buy_condition ids, which NextStage and PrevStage
 * look up again through Get. Ownership, score and play count live in SaveGame under the stage id:
 * free stages are marked owned while loading, and Buy charges money and marks paid ones owned.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Mercury;
using Mercury.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Stage : IStage {
    private static Dictionary<string, Stage> s_stages;

    /// <summary>
    /// Becomes true only after Init completes, so a failed load is retried by the next lookup.
    /// </summary>
    private static bool s_isInitialized;

    public static Stage Get(string id) {
        if (!s_isInitialized) {
            Init();
        }

        Stage stage = null;
        // A missing id yields null.
        s_stages.TryGetValue(id, out stage);
        return stage;
    }

    public static Stage[] GetAll() {
        if (!s_isInitialized) {
            Init();
        }

        // Copies the values into a new array on each call; the order follows dictionary
        // enumeration, not necessarily file order.
        Stage[] result = new Stage[s_stages.Count];
        int cnt = 0;

        foreach (KeyValuePair<string, Stage> kv in s_stages) {
            result[cnt] = kv.Value;
            cnt++;
        }

        return result;
    }

    public static List<Stage> GetByWorldId(string worldId) {
        if (!s_isInitialized) {
            Init();
        }

        List<Stage> result = new List<Stage>();

        // Scans every stage and compares world_id with ordinal string equality; returns an empty
        // list when none match.
        foreach (Stage s in s_stages.Values) {
            if (s.m_worldId.Equals(worldId)) {
                result.Add(s);
            }
        }

        return result;
    }

    public static void Init() {
        // The dictionary is replaced before the asset is read, so a load that throws leaves an
        // empty or partial table with the flag still false.
        s_stages = new Dictionary<string, Stage>();

        TextAsset textData = ResourceManager.Load<TextAsset>("stage");
        JSONObject jsonData = new JSONObject(textData.text);

        for (int i = 0; i < jsonData.Count; i++) {
            Stage stage = new Stage(jsonData[i]);
            // A repeated stage_id makes Dictionary.Add throw and stops the load.
            s_stages.Add(stage.Id, stage);
        }

        s_isInitialized = true;
    }

    private readonly string m_stageId;
    private readonly string m_name;
    private readonly string m_worldId;
    private readonly string m_achievementId;
    private readonly string m_leaderboardId;
    private readonly int m_worldMapId;
    private readonly string m_bundleId;
    private readonly string m_nextStageId;
    private readonly string m_prevStageId;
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
    private readonly int m_price;

    private Stage(JSONObject data) {
        m_stageId = data["stage_id"].str;
        // The display name derives from the id: the first six characters are skipped, the rest
        // must parse as an integer, and the name shows that number plus one. For example,
        // "stage_4" gives "Stage 5". A shorter id or a non-numeric tail throws.
        int stageNumber = int.Parse(m_stageId.Substring(6)) + 1;
        m_name = "Stage " + stageNumber.ToString();
        m_worldId = data["world_id"].str;
        m_achievementId = data["achievement_id"].str;
        m_leaderboardId = data["leaderboard_id"].str;
        m_worldMapId = (int)data["world_map_id"].i;
        // Names the stage that must be scored before this one can be bought; CanBuy reads it
        // through PrevStage.
        m_prevStageId = data["buy_condition"].str;
        m_bundleId = data["bundle_id"].str;
        m_nextStageId = data["next_stage"].str;
        // Each image value has the form atlas.slice and needs a dot, or cache[1] throws.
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
        // Kept whole as an atlas name, with no slice part.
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
        m_price = (int)data["price"].i;

        // Free stages are written into SaveGame as owned while loading, so Init has a save-game
        // side effect and Status is true for them from the start.
        if (m_price == 0) {
            SaveGame.SetStageStatus(m_stageId, true);
        }
    }

    public string Id {
        get { return m_stageId; }
    }

    public string Name {
        get { return m_name; }
    }

    public World World {
        get { return World.Get(m_worldId); }
    }

    public Achievement Achievement {
        get { return Achievement.Get(m_achievementId); }
    }

    public string LeaderboardId {
        get { return m_leaderboardId; }
    }

    public int WorldMapId {
        get { return m_worldMapId; }
    }

    public string Bundle {
        get { return m_bundleId; }
    }

    public IStage NextStage {
        get {
            // An empty or missing next_stage ends the chain with null; otherwise the id is looked
            // up again, which also gives null when unknown.
            if (string.IsNullOrEmpty(m_nextStageId)) {
                return null;
            } else {
                return Get(m_nextStageId);
            }
        }
    }

    public IStage PrevStage {
        get {
            if (string.IsNullOrEmpty(m_prevStageId)) {
                return null;
            } else {
                return Get(m_prevStageId);
            }
        }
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

    public int TotalStar {
        get {
            // Checks the highest threshold first. With thresholds 50, 120 and 200, a saved score
            // of 120 gives 2 stars.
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

    public int Price {
        get { return m_price; }
    }

    public bool CanBuy {
        get {
            // A stage with no prerequisite is always buyable; otherwise the prerequisite needs a
            // saved score above zero, so a score of 0 keeps it locked.
            IStage prevStage = this.PrevStage;
            if (prevStage == null) {
                return true;
            } else {
                return (prevStage.Score > 0);
            }
        }
    }

    public bool Status {
        get {
            // Owned flag from SaveGame, set by the price-0 rule at load or by Buy.
            return SaveGame.GetStageStatus(m_stageId);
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
    /// Unlike the special stage version, records no play time, since cooldowns do not apply here.
    /// </summary>
    public void AddPlayCount(int amount = 1) {
        SaveGame.AddStagePlayCount(m_stageId, amount);
    }

    /// <summary>
    /// Checks only that the stage is not yet owned and that money covers the price. The
    /// prerequisite rule lives in CanBuy, so callers check that first. On success it saves, logs a
    /// money transaction of minus the price, and returns true.
    /// </summary>
    public bool Buy() {
        if (!this.Status && SaveGame.money >= m_price) {
            // The caller's autoSave setting is stored and put back afterwards, so the status
            // change and the money deduction are followed by one explicit Save.
            bool backup = SaveGame.autoSave;
            SaveGame.autoSave = false;
            SaveGame.SetStageStatus(m_stageId, true);
            SaveGame.money -= m_price;
            SaveGame.autoSave = backup;
            SaveGame.Save();

            AnalyticsManager.SendTransactionLog(Analytics.CurrencyType.money, -m_price, Analytics.TransactionSource.unlockStage, string.Empty, false);
            return true;
        }

        return false;
    }
}
