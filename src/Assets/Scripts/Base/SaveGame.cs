using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

// The player's progress, kept in the prefs; while autoSave is on every change is written out at once.
public static class SaveGame {
    public const int maxStamina = 5;

    public static bool autoSave = true;

    public static int money {
        get { return ObscuredPrefs.GetInt("money", 0); }
        set { SetInt("money", value); }
    }

    public static int gold {
        get { return ObscuredPrefs.GetInt("gold", 0); }
        set { SetInt("gold", value); }
    }

    public static int stamina {
        get { return ObscuredPrefs.GetInt("stamina", maxStamina); }
    }

    public static void AddStamina(int amount) {
        SetInt("stamina", Mathf.Clamp(stamina + amount, 0, maxStamina));
    }

    // The world map id of the furthest stage reached.
    public static int latestStage {
        get { return ObscuredPrefs.GetInt("latest_stage", 0); }
        set { SetInt("latest_stage", value); }
    }

    public static int GetStageScore(string stageId) {
        return ObscuredPrefs.GetInt(stageId + "_score", 0);
    }

    // Keeps the best score.
    public static void SetStageScore(string stageId, int score) {
        SetInt(stageId + "_score", Mathf.Max(score, GetStageScore(stageId)));
    }

    public static int GetStagePlayCount(string stageId) {
        return ObscuredPrefs.GetInt(stageId + "_play", 0);
    }

    public static void AddStagePlayCount(string stageId, int amount) {
        SetInt(stageId + "_play", GetStagePlayCount(stageId) + amount);
    }

    // Whether the stage is owned (free or bought).
    public static bool GetStageStatus(string stageId) {
        return ObscuredPrefs.GetInt(stageId + "_status", 0) == 1;
    }

    public static void SetStageStatus(string stageId, bool status) {
        SetInt(stageId + "_status", status ? 1 : 0);
    }

    public static bool GetCelebStatus(string celebId) {
        return ObscuredPrefs.GetInt(celebId + "_celeb", 0) == 1;
    }

    public static void SetCelebStatus(string celebId, bool status) {
        SetInt(celebId + "_celeb", status ? 1 : 0);
    }

    public static void Save() {
        PlayerPrefs.Save();
    }

    private static void SetInt(string key, int value) {
        ObscuredPrefs.SetInt(key, value);
        if (autoSave) {
            Save();
        }
    }
}
