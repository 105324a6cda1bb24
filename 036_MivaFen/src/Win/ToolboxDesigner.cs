namespace MivaFen.Win
{
	/// <summary>
	/// Explicit values 9, 12, 0x100 to 0x102 and 0x1000 to 0x1001, declared out of numeric order.
	/// </summary>
	internal enum ToolboxDesigner
	{
		lastFont = 9,
		lastPath = 12,
		wrapperCount = 0x1000,
		propStoreHeader = 0x100,
		handlerHandle = 0x101,
		wrapperMap = 0x102,
		rootUrl = 0x1001,
	}
}
