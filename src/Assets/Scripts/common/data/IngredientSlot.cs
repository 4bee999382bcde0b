/*
 * Models one slot of a dish: a capacity, a price per ingredient, whether it may stay empty, which
 * ingredients it accepts, and the ingredients added so far. A slot is built either from a JSON
 * record or as a copy of another slot. A copy shares the source's valid-ingredient array but
 * starts with empty content. Compare treats the content as a multiset, so the order of ingredients
 * does not matter.
 */
using UnityEngine;
using System.Collections.Generic;

public class IngredientSlot : IIngredientSlot
{

    string m_id;
    bool m_canEmpty;
    int m_fillCount;
    int m_price;
    IIngredient[] m_validIngredients;
    List<IIngredient> m_content;
    /// <summary>
    /// Scratch counter that Compare clears and reuses, so no new dictionary is allocated per call.
    /// </summary>
    Dictionary<string, int> m_comparisonDictionary;
    /// <summary>
    /// valid_ingredients lists ingredient ids, each resolved through Ingredient.Get; an unknown id
    /// leaves a null entry in the array.
    /// </summary>
    public IngredientSlot(JSONObject data)
    {
        m_id = data["slot_id"].str;
        m_canEmpty = data["can_empty"].b;
        m_fillCount = (int)data["fill_count"].i;
        m_price = (int)data["price"].i;
        var tmpJSON = data["valid_ingredients"];
        m_validIngredients = new IIngredient[tmpJSON.Count];
        for (int i = 0; i < tmpJSON.Count; ++i)
        {
            m_validIngredients[i] = Ingredient.Get(tmpJSON[i].str);
        }
        m_content = new List<IIngredient>();
        m_comparisonDictionary = new Dictionary<string, int>();
    }

    public IngredientSlot(IIngredientSlot toClone)
    {
        m_id = toClone.Id;
        m_canEmpty = toClone.CanEmpty;
        m_fillCount = toClone.FillCount;
        m_price = toClone.Price;
        // The array reference is shared with the source slot, not copied.
        m_validIngredients = toClone.ValidIngredients;
        m_content = new List<IIngredient>();
        m_comparisonDictionary = new Dictionary<string, int>();
    }

    public string Id
    {
        get { return m_id; }
    }

    public bool CanEmpty
    {
        get { return m_canEmpty; }
    }

    public int FillCount
    {
        get { return m_fillCount; }
    }

	/// <summary>
	/// 料理價格
	/// </summary>
    public int Price
    {
        get { return m_price; }
    }

	/// <summary>
	/// 有效食材多寡  array
	/// </summary>
    public IIngredient[] ValidIngredients
    {
        get { return m_validIngredients; }
    }

	/// <summary>
	/// 料理內容物清單   List
	/// </summary>
    public List<IIngredient> Content
    {
        get { return m_content; }
    }


    /// <summary>
    /// Fails once the content has reached fill_count, or when no valid ingredient has the same Id.
    /// For example, a slot with fill_count 2 accepts two matching adds and rejects the third.
    /// </summary>
    public bool AddIngredient(IIngredient ingredient)
    {
        if (m_content.Count >= m_fillCount)
        {
            return false;
        }

        for (int i = 0; i < m_validIngredients.Length; ++i)
        {
            if (m_validIngredients[i].Id == ingredient.Id)
            {
                m_content.Add(ingredient);
                return true;
            }
        }
        return false;
    }

    public bool Clear()
    {
        m_content.Clear();
        return true;
    }

    /// <summary>
    /// First counts this slot's ingredient ids, then subtracts one for each of the other slot's
    /// ids, failing on any id this slot lacks. With equal lengths, any count left above zero means
    /// a mismatch. Example: {A,A,B} against {A,B,B} gives counts A2 B1, then A1 B-1 after
    /// subtracting; A is still positive, so the result is false.
    /// </summary>
    public bool Compare(IIngredientSlot other)
    {
		//食材數量不同 錯誤
        if (this.m_content.Count != other.Content.Count)
        {
            return false;
        }
		//熱騰騰的食材有多少個
        int numContent = this.m_content.Count;

        m_comparisonDictionary.Clear();
		//每個以到手食材加入料理內容物檢查名單          若食材已在   +1    若不再     料理診單表新增 新食材 次數為1
        for (int i = 0; i < numContent; ++i)
        {
            if (m_comparisonDictionary.ContainsKey(this.m_content[i].Id))
            {
                m_comparisonDictionary[this.m_content[i].Id] = m_comparisonDictionary[this.m_content[i].Id] + 1;
            }
            else
            {
                m_comparisonDictionary.Add(this.m_content[i].Id, 1);
            }
        }
		//料理檢查名單新增是否有食材名稱相同 1.有則  料理名單食材名稱計數器-1     2.沒有則回報有缺顆料

        for (int i = 0; i < numContent; ++i)
        {
            if (m_comparisonDictionary.ContainsKey(other.Content[i].Id))
            {
                m_comparisonDictionary[other.Content[i].Id] = m_comparisonDictionary[other.Content[i].Id] - 1;
            }
            else
            {
                return false;
            }
        }

		//   若料理內食材少一個  就回報  !顆料掉!     
        foreach (var num in m_comparisonDictionary.Values)
        {
            if (num > 0) return false;
        }


        return true;
    }
}
