/*
 * A changeable order made by copying a template. Each slot is cloned with empty content. Every
 * ingredient added raises the total price by the price of the slot that accepted it. Clear empties
 * all slots and resets the total.
 */
using UnityEngine;

public class Order : AbstractOrder
{
    //料理ID
    string m_id;
    //料理名稱
    string m_name;
    //料理的IngredientSlot(有很多項)
    IIngredientSlot[] m_slots;
    //此料理總價
    int m_totalPrice;

    /// <summary>
    /// The total starts at 0 because the cloned slots hold no ingredients yet.
    /// </summary>
    public Order(AbstractOrder toClone)
    {
        m_id = toClone.Id;
        m_name = toClone.Name;
        platePrefabString = toClone.platePrefabString;

        //IngredientSlot 仍會有空的值的IngredientSlot  都會轉換過去
        m_slots = new IIngredientSlot[toClone.IngredientSlots.Length];
        for (int i = 0; i < m_slots.Length; ++i)
        {
            m_slots[i] = new IngredientSlot(toClone.IngredientSlots[i]);
        }
        m_totalPrice = 0;
    }
	
	/// <summary>
	/// 覆寫 platform傳過來的 料理ID
	/// </summary>
    public override string Id
    {
        get { return m_id; }
    }

	/// <summary>
	/// 覆寫 料理名稱
	/// </summary>
    public override string Name
    {
        get { return m_name; }
    }

	/// <summary>
	/// IngredientSlot Array
	/// </summary>
    public override IIngredientSlot[] IngredientSlots
    {
        get { return m_slots; }
    }

    public override int TotalPrice
    {
        get { return m_totalPrice; }
    }
	
	/// <summary>
	/// 製作料理
	/// </summary>
    public override bool AddIngredient(IIngredient ingredient, int slot)
    {
        bool success = m_slots[slot].AddIngredient(ingredient);
        if (success)
        {
            m_totalPrice += m_slots[slot].Price;
        }
        return success;
    }

    /// <summary>
    /// Tries the slots in index order and puts the ingredient in the first one that accepts it. An
    /// ingredient valid for several slots therefore goes to the lowest-numbered slot that still has
    /// room.
    /// </summary>
    public override bool AddIngredient(IIngredient ingredient)
    {
        for (int i = 0; i < m_slots.Length; ++i)
        {
            if (AddIngredient(ingredient, i))
            {
                return true;
            }
        }
        return false;
    }

	/// <summary>
	/// 清空訂單內所有IngredientSlot
	/// </summary>
    public override bool Clear()
    {
        for (int i = 0; i < m_slots.Length; ++i)
        {
            m_slots[i].Clear();
        }
        m_totalPrice = 0;
        return true;
    }

}
