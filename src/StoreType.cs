/// <summary>
/// Store the build is published on; picks the rating link.
/// </summary>
public enum StoreType
{
	GooglePlay,
	Amazon,
	AppStore
}
