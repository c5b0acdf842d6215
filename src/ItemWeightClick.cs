/// <summary>
/// Callback signature that takes an integer id and returns nothing.
/// </summary>
public delegate void ItemWeightClick(int id);
