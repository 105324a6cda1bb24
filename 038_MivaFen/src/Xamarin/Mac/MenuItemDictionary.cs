/*
 * Holds fixed integer constants and two static string tables. The table entries are fetched by key
 * from FileCollection.DetachQueue when the type is first initialised, so those lookups run once
 * and their results are shared by all readers.
 */
namespace MivaFen.Xamarin.Mac 
{
	internal class MenuItemDictionary 
	{
		/// <summary>
		/// Two constants are both -1, so code comparing against either accepts the same value.
		/// </summary>
		internal const int addressInstance = -1;

		internal const int queryHeader = 63;

		internal const int currentCategory = -1;

		internal const int urlHandle = 61;

		internal const int lockHeader = 125;

		internal const int parentManager = 8205;

		internal const int logHandle = 8204;

		/// <summary>
		/// The 25 keys here run from 83069 to 83285 in steps of 9. The array is static and not
		/// readonly, so any caller can replace or change its entries.
		/// </summary>
		internal static string[] activeUrl = new string[]
		{
			FileCollection.DetachQueue(83069),
			FileCollection.DetachQueue(83078),
			FileCollection.DetachQueue(83087),
			FileCollection.DetachQueue(83096),
			FileCollection.DetachQueue(83105),
			FileCollection.DetachQueue(83114),
			FileCollection.DetachQueue(83123),
			FileCollection.DetachQueue(83132),
			FileCollection.DetachQueue(83141),
			FileCollection.DetachQueue(83150),
			FileCollection.DetachQueue(83159),
			FileCollection.DetachQueue(83168),
			FileCollection.DetachQueue(83177),
			FileCollection.DetachQueue(83186),
			FileCollection.DetachQueue(83195),
			FileCollection.DetachQueue(83204),
			FileCollection.DetachQueue(83213),
			FileCollection.DetachQueue(83222),
			FileCollection.DetachQueue(83231),
			FileCollection.DetachQueue(83240),
			FileCollection.DetachQueue(83249),
			FileCollection.DetachQueue(83258),
			FileCollection.DetachQueue(83267),
			FileCollection.DetachQueue(83276),
			FileCollection.DetachQueue(83285)
		};

		/// <summary>
		/// This table also has 25 entries, so an index valid in activeUrl is valid here. Its first
		/// two keys repeat activeUrl's first two, and the rest are not evenly spaced.
		/// </summary>
		internal static string[] namesCount = new string[]
		{
			FileCollection.DetachQueue(83069),
			FileCollection.DetachQueue(83078),
			FileCollection.DetachQueue(33841),
			FileCollection.DetachQueue(83294),
			FileCollection.DetachQueue(83299),
			FileCollection.DetachQueue(83302),
			FileCollection.DetachQueue(83307),
			FileCollection.DetachQueue(81819),
			FileCollection.DetachQueue(83312),
			FileCollection.DetachQueue(81779),
			FileCollection.DetachQueue(12252),
			FileCollection.DetachQueue(81899),
			FileCollection.DetachQueue(83317),
			FileCollection.DetachQueue(83322),
			FileCollection.DetachQueue(83327),
			FileCollection.DetachQueue(83334),
			FileCollection.DetachQueue(83339),
			FileCollection.DetachQueue(83346),
			FileCollection.DetachQueue(83353),
			FileCollection.DetachQueue(83360),
			FileCollection.DetachQueue(83367),
			FileCollection.DetachQueue(83374),
			FileCollection.DetachQueue(83381),
			FileCollection.DetachQueue(83388),
			FileCollection.DetachQueue(83395)
		};
	}
}
