namespace MivaFen.Xamarin.Mac
{
	internal enum File
	{
		variableID = 0x00,
		categoryHeader = 0x01,
		urlID = 0x02,
		parentKeywords = 0x03
	}

	internal enum MenuItemToken
	{
		variableID = 0x09,
		categoryHeader = 0x0c,
		urlID = 0x1000,
		parentKeywords = 0x100,
		activeUrl = 0x101,
		childColor = 0x102,
		firstAddress = 0x1001
	}

	internal enum ComponentFactory
	{
		variableID = 0x05,
		categoryHeader = 0x07,
		urlID = 0x09,
		parentKeywords = 0x0a,
		activeUrl = 0x0c
	}
}
