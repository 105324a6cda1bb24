namespace MivaFen.Win
{
	/// <summary>
	/// Seven members holding the implicit values 0 through 6 in order.
	/// </summary>
	internal enum VectorProvider
	{
		lastFont,
		lastPath,
		wrapperCount,
		propStoreHeader,
		handlerHandle,
		wrapperMap,
		rootUrl,
	}
}
