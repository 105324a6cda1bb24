namespace MivaFen.Win
{
	/// <summary>
	/// Enumeration of four members, numbered 0 to 3 by default.
	/// </summary>
	internal enum TemplateSet
	{
		lastFont,
		lastPath,
		wrapperCount,
		propStoreHeader,
	}
}
