namespace MivaFen.Win
{
	/// <summary>
	/// Enumeration of five members, implicitly numbered 0 through 4.
	/// </summary>
	internal enum ServerSettings
	{
		lastFont,
		lastPath,
		wrapperCount,
		propStoreHeader,
		handlerHandle,
	}
}
