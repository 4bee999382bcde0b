/*
 * Common base for orders. Subclasses supply the id, name, ingredient slots, price and the add and
 * clear operations. This class loads the plate prefab from a stored path and decides whether two
 * orders hold matching ingredients slot by slot.
 */
using UnityEngine;
using Mercury.Util;

public abstract class AbstractOrder : IOrder
{
    public  string            platePrefabString;
	public  abstract string   Id { get; }
	public  abstract string   Name { get; }
	public  abstract IIngredientSlot[] IngredientSlots { get; }
	public  abstract int      TotalPrice { get; }
	public  abstract bool     AddIngredient(IIngredient ingredient, int slot);
	public  abstract bool     AddIngredient(IIngredient ingredient);
	public  abstract bool     Clear();

    public GameObject Plate
    {
        get
        {
            // The prefab is loaded through ResourceManager on every read and is not cached here.
            return   ResourceManager.Load<GameObject>(platePrefabString);
        }
    }


    /// <summary>
    /// Slot i is compared only with slot i of the other order, using the slot's own Compare, so the
    /// slot order must line up for a match.
    /// </summary>
    public  bool Compare(IOrder other)
    {
        if (other == null) return false;

		//料理內食材數量不同
        if (IngredientSlots.Length != other.IngredientSlots.Length)
        {
            return false;
        }

		//一個一個的跑料理內食材是否符合
        for (int i = 0; i < IngredientSlots.Length; ++i)
        {
            if (IngredientSlots[i].Compare(other.IngredientSlots[i]) == false)
            {
                return false;
            }
        }
        return true;
    }
}
