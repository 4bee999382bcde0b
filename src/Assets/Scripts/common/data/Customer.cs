/*
 * Loads customer definitions from the "customer" JSON text resource into a static id table and
 * spawns pooled customer objects set up from a definition. Get fills the table through Init on
 * first use. All customers share one SpawnPool named POOL_NAME. CreatePool must run before Obtain,
 * which otherwise returns null. Release returns a spawned object to that pool, and ClearPool
 * destroys the pool so that a later CreatePool starts fresh.
 */
using System.Collections.Generic;
using PathologicalGames;
using Mercury.Util;
using UnityEngine;

public class Customer
{
    public const string POOL_NAME = "Customer";

    /// <summary>
    /// Keyed by customer_id and filled only by Init.
    /// </summary>
    static Dictionary<string, Customer> s_customers;

    static bool s_isInitialized;

    static PathologicalGames.SpawnPool s_pool;

    readonly string m_id;
    readonly float m_patience;
    readonly float m_delay;
    readonly int m_orderCount;
    readonly float m_bonus;
    readonly string m_prefabString;

    Customer(JSONObject data)
    {
        m_id = data["customer_id"].str;
        m_patience = data["patience"].f;
        m_delay = data["order_delay"].f;
        m_orderCount = (int)data["order_count"].i;
        m_bonus = data["bonus"].f;
        m_prefabString = data["prefab"].str;
    }

    public static Customer Get(string id)
    {
        if (!s_isInitialized)
        {
            Init();
        }
        Customer result = null;
        s_customers.TryGetValue(id, out result);
        return result;
    }

    /// <summary>
    /// Replaces the whole table on each call. A duplicate customer_id makes Dictionary.Add throw
    /// before s_isInitialized is set, so the next Get tries Init again.
    /// </summary>
    public static void Init()
    {
        s_customers = new Dictionary<string, Customer>();
        var textAsset = ResourceManager.Load<TextAsset>("customer");
        JSONObject customers = new JSONObject(textAsset.text);
        for (int i = 0; i < customers.Count; i++)
        {
            Customer customer = new Customer(customers[i]);
            s_customers.Add(customer.Id, customer);
        }
        s_isInitialized = true;
    }

    /// <summary>
    /// Does nothing when no pool exists, for example after ClearPool.
    /// </summary>
    public static void Release(CustomerBehavior cb)
    {
        if (s_pool != null)
        {
            s_pool.Despawn(cb.transform);
        }
    }

	public static void ClearPool()
	{
        if (s_pool != null)
        {
            PoolManager.Pools.Destroy(s_pool.poolName);
            s_pool = null;
        }
	}

    public string Id
    {
        get { return m_id; }
    }

    public float Patience
    {
        get { return m_patience; }
    }
    
    public float Delay
    {
        get {return m_delay;}
    }

    public int OrderCount
    {
        get { return m_orderCount; }
    }

    public float Bonus
    {
        get { return m_bonus; }
    }

    CustomerBehavior Prefab
    {
        get { return ResourceManager.Load<CustomerBehavior>(m_prefabString); }
    }

    /// <summary>
    /// The shared pool is created on first use, then this customer's prefab is registered once. A
    /// later call for the same prefab keeps the first preload amount. Despawned instances are not
    /// culled, and the number of instances is not limited.
    /// </summary>
    public void CreatePool(int preloadAmount = 1)
    {
        if (s_pool == null)
        {
            s_pool = PoolManager.Pools.Create(POOL_NAME);
        }
        var prefabPool = s_pool.GetPrefabPool(Prefab.transform);
        if (prefabPool == null)
        {
            prefabPool = new PrefabPool(Prefab.transform);
            prefabPool.preloadAmount = preloadAmount;
            prefabPool.preloadTime = false;
            prefabPool.cullDespawned = false;
            prefabPool.limitInstances = false;
            s_pool.CreatePrefabPool(prefabPool);
        }
    }

    /// <summary>
    /// Each spawned instance is randomized and then given this definition's patience (as duration),
    /// delay, order count and bonus, so a reused instance gets the current values. Prefab reloads
    /// the resource on every access.
    /// </summary>
    public CustomerBehavior Obtain()
    {
        if (s_pool != null)
        {
            var cb = s_pool.Spawn(Prefab.transform).GetComponent<CustomerBehavior>();
            cb.Randomize();
            cb.duration = m_patience;
            cb.delay = m_delay;
            cb.orderCount = m_orderCount;
            cb.bonus = m_bonus;
            return cb;
        }
        return null;
    }
}
