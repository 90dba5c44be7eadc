using UnityEngine;

/// <summary>
/// Marks a string field holding an inventory item id (editor picker); no effect at run time.
/// </summary>
public class InventoryItemIdAttribute : PropertyAttribute {
}
