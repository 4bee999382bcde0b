/*
 * Loads dish templates from the "food" JSON text resource into a static id table on the first Get,
 * and makes random orders from them. A template does not change: its add and clear methods do
 * nothing and return false, and its price is 0. GetRandom clones the template into an Order and
 * chooses ingredients at random. Slots that cannot be empty always get a pick, and enough optional
 * slots are chosen as forced to bring the count up to min_fill.
 */
using UnityEngine;
using System.Collections.Generic;
using Mercury.Util;

public class OrderTemplate : AbstractOrder
{

    static Dictionary<string, OrderTemplate> s_orders;
    static bool s_isInitialized;

    readonly string m_id;
    readonly string m_name;

    int m_minFill;
    /// <summary>
    /// Counts the slots whose can_empty is false; the indices of all other slots go into
    /// m_possibleForcedSlot.
    /// </summary>
    int m_cantEmptyCount;
    List<int> m_possibleForcedSlot;
    UniqueNumbersRandomizer m_uniqueRandom;
    IIngredientSlot[] m_slots;

    OrderTemplate(JSONObject data)
    {
        m_id = data["food_id"].str;
        m_name = data["food_theme"].str;
        platePrefabString = data["plate_prefab"].str;
        m_minFill = (int)data["min_fill"].i;
        m_cantEmptyCount = 0;
        var tmpIngredientSlotsJSON = data["slots"];
        m_possibleForcedSlot = new List<int>();
        m_slots = new IIngredientSlot[tmpIngredientSlotsJSON.Count];
        for (int i = 0; i < tmpIngredientSlotsJSON.Count; ++i)
        {
            m_slots[i] = new IngredientSlot(tmpIngredientSlotsJSON[i]);
            if (m_slots[i].CanEmpty)
                m_possibleForcedSlot.Add(i);
            else
                m_cantEmptyCount++;
        }
        m_uniqueRandom = new UniqueNumbersRandomizer();
    }
	
	/// <summary>
	/// 從food json檔案中檢查有無料理
	/// </summary>
    public static OrderTemplate Get(string id)
    {
        if (!s_isInitialized)
        {
            Init();
        }
        OrderTemplate result = null;
        s_orders.TryGetValue(id, out result);
        return result;
    }
	
	/// <summary>
	/// 初始化 料理
	/// </summary>
    public static void Init()
    {
        s_orders = new Dictionary<string, OrderTemplate>();
        var textAsset = ResourceManager.Load<TextAsset>("food");
        JSONObject foods = new JSONObject(textAsset.text);
        for (int i = 0; i < foods.Count; i++)
        {
            OrderTemplate orderTemplate = new OrderTemplate(foods[i]);
            s_orders.Add(orderTemplate.Id, orderTemplate);
        }
        s_isInitialized = true;
    }

    public override string Id
    {
        get { return m_id; }
    }

    public override string Name
    {
        get { return m_name; }
    }

    public override IIngredientSlot[] IngredientSlots
    {
        get { return m_slots; }
    }

    public override int TotalPrice
    {
        get { return 0; }
    }

    public override bool AddIngredient(IIngredient ingredient, int slot) { return false; }
    public override bool AddIngredient(IIngredient ingredient) { return false; }

    public override bool Clear()
    {
        return false;
    }

    /// <summary>
    /// forcedIndex holds positions in m_possibleForcedSlot, not slot indices, so each entry is
    /// mapped back to a slot index before it is compared with index.
    /// </summary>
    bool IsForcedIndex(List<int> forcedIndex, int index)
    {
        for (int i = 0; i < forcedIndex.Count; ++i)
        {
            if (m_possibleForcedSlot[forcedIndex[i]] == index)
            {
                return true;
            }
        }
        return false;
    }

    public IOrder GetRandom()
    {
        Order newOrder = new Order(this);
        // Example: min_fill 3 with one required slot gives fill 2, so two positions within
        // m_possibleForcedSlot are requested from m_uniqueRandom. When fill is 0 or less, no slot
        // is forced.
        int fill = m_minFill - m_cantEmptyCount;
        List<int> forcedIndex = null;
        if (fill > 0)
        {
            forcedIndex = m_uniqueRandom.GetRandoms(fill, 0, m_possibleForcedSlot.Count, false);
        }

        for (int i=0; i < m_slots.Length; ++i)
        {
            // An optional slot that is not forced gets one extra choice that adds nothing. With 3
            // valid ingredients, range is 4, and a value of 3 skips the slot.
            var empty = m_slots[i].CanEmpty && (forcedIndex == null || !IsForcedIndex(forcedIndex, i));
            var range = !empty ? m_slots[i].ValidIngredients.Length : m_slots[i].ValidIngredients.Length + 1;
            // Unity's integer Random.Range excludes its upper bound, so the remainder falls
            // between 0 and range-1.
            var value = Random.Range(0, range * 10) % range;
            if(value < m_slots[i].ValidIngredients.Length)
            {
                newOrder.AddIngredient(m_slots[i].ValidIngredients[value]);
            }
        }
        return newOrder;
    }
}
