using System.Collections.Generic;

public interface IIngredient
{
    string Id { get; }
}

public interface IIngredientSlot
{
    string Id { get; }
    bool CanEmpty { get; }
    int FillCount { get; }
    int Price { get; }
    IIngredient[] ValidIngredients { get; }
    List<IIngredient> Content { get; }
    bool AddIngredient(IIngredient ingredient);
    bool Clear();
    bool Compare(IIngredientSlot other);
}

public interface IOrder
{
    IIngredientSlot[] IngredientSlots { get; }
    int TotalPrice { get; }
    bool AddIngredient(IIngredient ingredient);
    bool Clear();
    bool Compare(IOrder other);
}
