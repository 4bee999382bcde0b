using System.Collections.Generic;
using Mercury.Util;
using UnityEngine;

// A chapter of the world map. The first world is open; a later one can be unlocked once the
// last stage of the world before it is cleared, and opens unlock_time seconds after its unlock starts.
public class World {
    private static List<World> s_worldList;
    private static Dictionary<string, World> s_worlds;

    private readonly string m_id;
    private readonly string m_prefab;
    private readonly float m_height;
    private readonly double m_unlockTime;
    private readonly string m_achievementId;
    private readonly string m_gpgsAchievementId;
    private World m_prev;

    private World(JSONObject data) {
        m_id = data["world_id"].str;
        m_prefab = data["prefab"].str;
        m_height = data["height"].f;
        m_unlockTime = data["unlock_time"].n;
        m_achievementId = data["achievement_id"].str;
        m_gpgsAchievementId = data["gpgs_achievement_id"].str;
    }

    public static void Init() {
        s_worldList = new List<World>();
        s_worlds = new Dictionary<string, World>();
        JSONObject jsonData = new JSONObject(ResourceManager.Load<TextAsset>("world").text);
        for (int i = 0; i < jsonData.Count; i++) {
            World world = new World(jsonData[i]);
            world.m_prev = i > 0 ? s_worldList[i - 1] : null;
            s_worldList.Add(world);
            s_worlds.Add(world.Id, world);
        }
    }

    public static World Get(string id) {
        if (s_worlds == null) {
            Init();
        }
        World world = null;
        s_worlds.TryGetValue(id, out world);
        return world;
    }

    public static World[] GetAll() {
        if (s_worlds == null) {
            Init();
        }
        return s_worldList.ToArray();
    }

    public string Id {
        get { return m_id; }
    }

    public GameObject Prefab {
        get { return ResourceManager.Load<GameObject>(m_prefab); }
    }

    public float Height {
        get { return m_height; }
    }

    public Achievement Achievement {
        get { return Achievement.Get(m_achievementId); }
    }

    public string GPGSAchievementId {
        get { return m_gpgsAchievementId; }
    }

    // Whether its unlock has started.
    public bool Status {
        get { return m_prev == null || PlayerPrefs.HasKey(m_id + "_unlock"); }
    }

    public bool CanUnlock {
        get {
            if (m_prev == null) {
                return true;
            }
            List<Stage> stages = m_prev.GetStages();
            return stages.Count == 0 || stages[stages.Count - 1].Score > 0;
        }
    }

    public bool IsOpened {
        get {
            if (m_prev == null) {
                return true;
            }
            return Status && TimeUtil.CurrentUnix >= double.Parse(PlayerPrefs.GetString(m_id + "_unlock")) + m_unlockTime;
        }
    }

    public void StartUnlock() {
        if (!Status) {
            PlayerPrefs.SetString(m_id + "_unlock", TimeUtil.CurrentUnix.ToString("R"));
            PlayerPrefs.Save();
        }
    }

    // Its stages in map order.
    public List<Stage> GetStages() {
        List<Stage> stages = Stage.GetByWorldId(m_id);
        stages.Sort((a, b) => a.WorldMapId.CompareTo(b.WorldMapId));
        return stages;
    }
}
