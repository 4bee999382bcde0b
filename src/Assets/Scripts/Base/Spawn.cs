using System.Collections.Generic;
using Mercury.Util;
using UnityEngine;

// How the customers of a stage come: count customers over duration seconds, one every interval
// seconds at most, each of a kind picked from customers.
public class Spawn {
    private static Dictionary<string, Spawn> s_spawns;

    private readonly string m_id;
    private readonly float m_duration;
    private readonly int m_count;
    private readonly float m_interval;
    private readonly string[] m_customers;

    private Spawn(JSONObject data) {
        m_id = data["spawn_id"].str;
        m_duration = data["duration"].f;
        m_count = (int)data["count"].i;
        m_interval = data["interval"].f;
        JSONObject customers = data["customers"];
        m_customers = new string[customers.Count];
        for (int i = 0; i < customers.Count; i++) {
            m_customers[i] = customers[i].str;
        }
    }

    public static Spawn Get(string id) {
        if (s_spawns == null) {
            s_spawns = new Dictionary<string, Spawn>();
            JSONObject jsonData = new JSONObject(ResourceManager.Load<TextAsset>("spawn").text);
            for (int i = 0; i < jsonData.Count; i++) {
                Spawn spawn = new Spawn(jsonData[i]);
                s_spawns.Add(spawn.Id, spawn);
            }
        }
        Spawn result = null;
        s_spawns.TryGetValue(id, out result);
        return result;
    }

    public string Id {
        get { return m_id; }
    }

    public float Duration {
        get { return m_duration; }
    }

    public int Count {
        get { return m_count; }
    }

    public float Interval {
        get { return m_interval; }
    }

    public string[] Customers {
        get { return m_customers; }
    }
}
