/*
 * Maps an integer to a byte by range: some ranges read one of sixteen static byte tables at an
 * offset from the range start, some return the fixed value 2, and values past every covered range
 * return 0. Nothing in ResolveReference fills the tables, so they must hold data before it is
 * called, or a lookup into a null table throws NullReferenceException.
 */
namespace MivaFen.Xamarin.iOS
{
	partial class PartitionContext
	{

		/// <summary>
		/// Covers 0 through 6655 and is indexed directly, so it needs 6656 entries; activePath
		/// covers the next 6656 values, read at an offset of 6656.
		/// </summary>
		static byte[] sessionCount;
		static byte[] activePath;
		/// <summary>
		/// Only 64 entries are read from this table, for 19904 through 19967.
		/// </summary>
		static byte[] filterInitialized;
		/// <summary>
		/// This table and each one after it through propStoreHandle covers 8192 values, so each
		/// needs 8192 entries.
		/// </summary>
		static byte[] parentQuery;
		static byte[] optionsCollection;
		static byte[] parentFilter;
		static byte[] logToken;
		static byte[] urlSet;
		static byte[] lastNames;
		static byte[] wrapper;
		static byte[] nextPropStore;
		static byte[] colorToken;
		static byte[] previousGenerator;
		static byte[] propStoreHandle;
		/// <summary>
		/// Covers 194560 through 196607, so it needs 2048 entries; values from 192094 to 194559
		/// fail this range check and fall to the next branch, which returns 2.
		/// </summary>
		static byte[] childLine;
		/// <summary>
		/// Covers 917504 through 918015, so it needs 512 entries, and it is the only table read
		/// above 196607.
		/// </summary>
		static byte[] managerList;

		/// <summary>
		/// Branches are tested in ascending order, so one upper bound is enough to pick each range.
		/// For example, 50000 is above 49151 but not above 57343, so it returns
		/// optionsCollection[848]; 19968 is above 19967 but not above 40959, so it returns 2
		/// without reading a table. Negative arguments take the first branch and throw
		/// IndexOutOfRangeException.
		/// </summary>
		internal static byte ResolveReference(int sessionCount)
		{

			// Values from 205744 to 917503, and any value above 918015, fail every check and reach
			// the final return of 0.
			if (sessionCount <= 6655) return PartitionContext.sessionCount[sessionCount];                                               //  0000 - 19ff
			else if (sessionCount <= 13311) return activePath[sessionCount - 6656];                                                     //  1a00 - 33ff
			else if (sessionCount <= 19903) return 2;                                                                                   //  3400 - 4dbf
			else if (sessionCount <= 19967) return filterInitialized[sessionCount - 19904];                                             //  4dc0 - 4dff
			else if (sessionCount <= 40959) return 2;                                                                                   //  4e00 - 9fff
			else if (sessionCount <= 49151) return parentQuery[sessionCount - 40960];                                                   //  a000 - bfff
			else if (sessionCount <= 57343) return optionsCollection[sessionCount - 49152];                                             //  c000 - dfff
			else if (sessionCount <= 65535) return parentFilter[sessionCount - 57344];                                                  //  e000 - ffff
			else if (sessionCount <= 73727) return logToken[sessionCount - 65536];                                                      // 10000 - 11fff
			else if (sessionCount <= 81919) return urlSet[sessionCount - 73728];                                                        // 12000 - 13fff
			else if (sessionCount <= 90111) return lastNames[sessionCount - 81920];                                                     // 14000 - 15fff
			else if (sessionCount <= 98303) return wrapper[sessionCount - 90112];                                                       // 16000 - 17fff
			else if (sessionCount <= 106495) return nextPropStore[sessionCount - 98304];                                                // 18000 - 19fff
			else if (sessionCount <= 114687) return colorToken[sessionCount - 106496];                                                  // 1a000 - 1bfff
			else if (sessionCount <= 122879) return previousGenerator[sessionCount - 114688];                                           // 1c000 - 1dfff
			else if (sessionCount <= 131071) return propStoreHandle[sessionCount - 122880];                                             // 1e000 - 1ffff
			else if (sessionCount <= 173791) return 2;                                                                                  // 20000 - 2a6df
			else if (sessionCount <= 177977) return 2;                                                                                  // 2a6e0 - 2b739
			else if (sessionCount <= 178205) return 2;                                                                                  // 2b73a - 2b81d
			else if (sessionCount <= 183969) return 2;                                                                                  // 2b81e - 2cea1
			else if (sessionCount <= 191456) return 2;                                                                                  // 2cea2 - 2ebe0
			else if (sessionCount <= 192093) return 2;                                                                                  // 2ebe1 - 2ee5d
			else if (sessionCount >= 194560 && sessionCount <= 196607) return childLine[sessionCount - 194560];                         // 2f800 - 2ffff
			else if (sessionCount <= 201546) return 2;                                                                                  //       - 3134a
			else if (sessionCount <= 205743) return 2;                                                                                  // 3134b - 323af
			else if (sessionCount >= 917504 && sessionCount <= 918015) return managerList[sessionCount - 917504];                       // E0000 - E01FF
			else return 0;
		}
	}
}
