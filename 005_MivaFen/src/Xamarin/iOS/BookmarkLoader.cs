/*
 * Flags enumeration whose members are single bits or combinations of those bits.
 */
namespace MivaFen.Xamarin.iOS
{
	[global::System.Flags]
	internal enum BookmarkLoader
	{
		wrapperHeader = 0,
		syncObjectCollection = 1,
		urlCount = 2,
		rootQuery = 4,
		address = 8,
		/// <summary>
		/// Combines rootQuery and address: 4 | 8 = 12; firstId adds bit 1 to make 13.
		/// </summary>
		childPath = 12,
		firstId = 13,
		userDataCount = 3,
		cancelMap = 16,
		variableCount = 32,
		propStoreHandle = 64,
	}
}
