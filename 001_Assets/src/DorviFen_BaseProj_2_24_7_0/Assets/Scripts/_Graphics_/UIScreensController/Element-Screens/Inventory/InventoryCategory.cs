/// <summary>
/// Inventory filter categories, numbered 0 to 3, with Unknown as the default value.
/// </summary>
public enum InventoryCategory
{
    Unknown,
    All,
    Consumables,
    Blueprints
}
