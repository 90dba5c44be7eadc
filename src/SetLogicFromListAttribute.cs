using UnityEngine;

/// <summary>
/// Marks a logic array filled from a list of the object's logics (editor drawer); no effect at run time.
/// </summary>
public class SetLogicFromListAttribute : PropertyAttribute {
}
