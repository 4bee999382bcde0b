/*
 * Registers GameObjects in a static dictionary by their inspector key so other code can fetch them
 * with Get. The first object to wake with a key keeps the entry, and only that object removes it
 * when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectCache : MonoBehaviour {
    public string key;

    bool m_isCached = false;

    static Dictionary<string,GameObject> s_cache = new Dictionary<string,GameObject>();

    public static GameObject Get(string key) {
        GameObject cached = null;
        s_cache.TryGetValue(key, out cached);
        return cached;
    }

    private void Awake() {
        if (!s_cache.ContainsKey(key)) {
            s_cache.Add(key, gameObject);
            m_isCached = true;
        }
        else {
            m_isCached = false;
        }
    }

    private void OnDestroy() {
        if (m_isCached) {
            s_cache.Remove(key);
        }
        m_isCached = false;
    }
}
