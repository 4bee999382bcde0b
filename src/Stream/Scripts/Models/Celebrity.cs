/*
 * Loads celebrity entries from the "celebrity" JSON resource into a static dictionary keyed by
 * celeb_id, the first time Get is called. Whether a celebrity is unlocked is asked of SaveGame on
 * each read.
 */
using System.Collections.Generic;

using UnityEngine;

using Mercury.Util;

public class Celebrity {
  static Dictionary<string, Celebrity> s_celebrities;
  static bool s_isInitialized = false;

  // These field is read-only
  readonly string m_id;
  readonly string m_name;
  readonly string m_desc;
  readonly string m_url;

  Celebrity (JSONObject data) {
    m_id              = data["celeb_id"].str;
    m_name            = data["celeb_name"].str;
    m_desc            = data["celeb_description"].str;
    m_url             = data["celeb_link"].str;
  }

  /// <summary>
  /// Returns null for an unknown id.
  /// </summary>
  public static Celebrity Get (string id) {
    if (!s_isInitialized)
      Init();

    Celebrity result = null;
    s_celebrities.TryGetValue(id, out result);
    return result;
  }

  /// <summary>
  /// A duplicate celeb_id makes Add throw before the flag is set, so a later Get loads again.
  /// </summary>
  public static void Init () {
    s_celebrities = new Dictionary<string, Celebrity>();
    TextAsset textAsset = ResourceManager.Load<TextAsset>("celebrity");
    JSONObject jsonData = new JSONObject(textAsset.text);

    for (int idx = 0; idx < jsonData.Count; ++idx) {
      Celebrity celebrity = new Celebrity(jsonData[idx]);
      s_celebrities.Add(celebrity.Id, celebrity);
    }

    s_isInitialized = true;
  }

  public string Id          { get { return m_id; } }

  public string Name        { get { return m_name; } }

  public string Description { get { return m_desc; } }

  public string Url         { get { return m_url; } }

  /// <summary>
  /// Not cached: each read goes back to SaveGame.
  /// </summary>
  public bool Status        { get { return SaveGame.GetCelebStatus(m_id); } }
}
