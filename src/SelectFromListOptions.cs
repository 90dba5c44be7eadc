/// <summary>
/// Lists a SelectFromList field can choose from.
/// </summary>
public enum SelectFromListOptions {
	SortingLayerNames
}
