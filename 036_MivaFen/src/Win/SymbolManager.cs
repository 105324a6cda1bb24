namespace MivaFen.Win
{
	/// <summary>
	/// Four members carrying the implicit values 0 through 3 in declaration order.
	/// </summary>
	internal enum SymbolManager
	{
		lastFont,
		lastPath,
		wrapperCount,
		propStoreHeader,
	}
}
