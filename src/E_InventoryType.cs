/// <summary>
/// Inventory category; the values 0 to 2 index per-type arrays (UnlockItem.texObj) and are looped
/// over by UnlockManager.
/// </summary>
public enum E_InventoryType
{
    Ball,
    Role,
    Scene,
}
