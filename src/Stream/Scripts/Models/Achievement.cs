/*
 * Loads achievement definitions from the "achievement" JSON resource into a static dictionary
 * keyed by id, the first time Get or GetAll is called. Each player's progress is kept in
 * ObscuredPrefs under the achievement id. It moves from Invalid to Valid through Unlock, then to
 * Claimed through Claim.
 */
using System.Collections.Generic;

using UnityEngine;

using Mercury.Util;
using CodeStage.AntiCheat.ObscuredTypes;

public class Achievement {
  /// <summary>
  /// These are stored as the ints 0, 1 and 2, so reordering the values would change the meaning of
  /// saved data.
  /// </summary>
  public enum ClaimStatus {
    Invalid,
    Valid,
    Claimed
  }

  static Dictionary<string, Achievement> s_achievements;
  static bool s_isInitialized = false;

  // These field is read-only
  readonly string m_id;
  readonly string m_name;
  readonly string m_desc;
  readonly string m_icon;
  readonly int m_point;

  Achievement (JSONObject data) {
    m_id = data["id"].str;
    m_name = data["name"].str;
    m_desc = data["desc"].str;
    m_icon = data["icon"].str;
    m_point = (int)(data["point"].i);
  }

  /// <summary>
  /// Returns null for an unknown id.
  /// </summary>
  public static Achievement Get (string id) {
    if (!s_isInitialized)
      Init();

    Achievement result = null;
    s_achievements.TryGetValue(id, out result);
    return result;
  }

  /// <summary>
  /// Returns the live dictionary, not a copy, so any change to it also affects Get.
  /// </summary>
  public static Dictionary<string, Achievement> GetAll () {
    if (!s_isInitialized)
      Init();

    return s_achievements;
  }

  /// <summary>
  /// If the JSON has a duplicate id, Add throws before the initialized flag is set, so the next Get
  /// retries the load.
  /// </summary>
  public static void Init () {
    s_achievements = new Dictionary<string, Achievement>();
    TextAsset textAsset = ResourceManager.Load<TextAsset>("achievement");
    JSONObject jsonData = new JSONObject(textAsset.text);

    // Expects a top-level array of objects with id, name, desc, icon and point.
    for (int idx = 0; idx < jsonData.Count; ++idx) {
      Achievement achievement = new Achievement(jsonData[idx]);
      s_achievements.Add(achievement.Id, achievement);
    }

    s_isInitialized = true;
  }

  public string Id { get { return m_id; } }

  public string Name { get { return m_name; } }

  public string Description { get { return m_desc; } }

  /// <summary>
  /// Loads the sprite on each access.
  /// </summary>
  public Sprite Icon { get { return ResourceManager.Load<Sprite>(m_icon); } }

  public int Point { get { return m_point; } }

  /// <summary>
  /// A missing key defaults to Invalid.
  /// </summary>
  public ClaimStatus Status {
    get {
      return (ClaimStatus)ObscuredPrefs.GetInt(m_id, (int)(ClaimStatus.Invalid));
    }
  }

  /// <summary>
  /// Acts only from Invalid, so the toast shows once per achievement.
  /// </summary>
  public void Unlock () {
    if (Status == ClaimStatus.Invalid) {
      ObscuredPrefs.SetInt(m_id, (int)ClaimStatus.Valid);
      AchievementToast.ShowToast(m_name, m_point, 2f);
    }
  }

  /// <summary>
  /// A locked or already claimed achievement is left unchanged.
  /// </summary>
  public void Claim () {
    if (Status == ClaimStatus.Valid) {
      ObscuredPrefs.SetInt(m_id, (int)ClaimStatus.Claimed);
    }
  }
}
