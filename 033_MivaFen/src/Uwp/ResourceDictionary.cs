/*
 * Holds integer constants and two parallel tables of 25 labels in the same order, so index i names
 * the same entry in both tables.
 */
namespace MivaFen.Uwp
{
	internal class ResourceDictionary
	{
		internal const int nameMap = -1;

		internal const int currentHandler = 63;

		internal const int containerInstance = -1;

		internal const int pathMap = 61;

		internal const int handlerList = 125;

		internal const int timerList = 8205;

		internal const int currentOutput = 8204;

		/// <summary>
		/// These are the same labels as addressList, each right-aligned to four characters, so
		/// index 2 is "   L" here and "L" there.
		/// </summary>
		internal static string[] parentManager = new string[]
		{
			"NONE",
			"UNKN",
			"   L",
			"  ON",
			"   R",
			"  EN",
			"  ES",
			"  ET",
			"  AN",
			"  CS",
			"   B",
			"   S",
			"  WS",
			"  AL",
			" NSM",
			"  BN",
			" PDF",
			" LRE",
			" LRO",
			" RLE",
			" RLO",
			" LRI",
			" RLI",
			" FSI",
			" PDI"
		};

		internal static string[] addressList = new string[]
		{
			"NONE",
			"UNKN",
			"L",
			"ON",
			"R",
			"EN",
			"ES",
			"ET",
			"AN",
			"CS",
			"B",
			"S",
			"WS",
			"AL",
			"NSM",
			"BN",
			"PDF",
			"LRE",
			"LRO",
			"RLE",
			"RLO",
			"LRI",
			"RLI",
			"FSI",
			"PDI"
		};
	}
}
