/*
 * Maps an integer key to one byte by testing ascending upper bounds in turn. A key inside one of
 * sixteen spans reads the matching static table at key minus span start. Keys between or past the
 * spans get 2 or 0. Every table must be filled, and be as long as its span, before
 * AllocateResource runs.
 */
namespace MivaFen.Xamarin.Mac 
{
	internal partial class AssistantFactory 
	{
		private static byte[] addressInstance;

		private static byte[] queryHeader;

		private static byte[] currentCategory;

		private static byte[] urlHandle;

		private static byte[] lockHeader;

		private static byte[] parentManager;

		private static byte[] logHandle;

		private static byte[] activeUrl;

		private static byte[] namesCount;

		private static byte[] nextWindow;

		private static byte[] variableCount;

		private static byte[] timerSet;

		private static byte[] queryList;

		private static byte[] uriToken;

		private static byte[] pathPosition;

		private static byte[] variableCollection;

		/// <summary>
		/// Only upper bounds are tested, so the order of the branches fixes the ranges: 50000
		/// passes no test up to 49151 and returns lockHeader[50000 - 49152], which is
		/// lockHeader[848]. A negative key reaches the first table with a negative index and throws
		/// IndexOutOfRangeException.
		/// </summary>
		internal static byte AllocateResource(int addressInstance)
		{
			if (addressInstance <= 6655)
			{
				return AssistantFactory.addressInstance[addressInstance];
			}
			if (addressInstance <= 13311)
			{
				return queryHeader[addressInstance - 6656];
			}
			if (addressInstance <= 19903)
			{
				return 2;
			}
			if (addressInstance <= 19967)
			{
				return currentCategory[addressInstance - 19904];
			}
			if (addressInstance <= 40959)
			{
				return 2;
			}
			if (addressInstance <= 49151)
			{
				return urlHandle[addressInstance - 40960];
			}
			if (addressInstance <= 57343)
			{
				return lockHeader[addressInstance - 49152];
			}
			if (addressInstance <= 65535)
			{
				return parentManager[addressInstance - 57344];
			}
			if (addressInstance <= 73727)
			{
				return logHandle[addressInstance - 65536];
			}
			if (addressInstance <= 81919)
			{
				return activeUrl[addressInstance - 73728];
			}
			if (addressInstance <= 90111)
			{
				return namesCount[addressInstance - 81920];
			}
			if (addressInstance <= 98303)
			{
				return nextWindow[addressInstance - 90112];
			}
			if (addressInstance <= 106495)
			{
				return variableCount[addressInstance - 98304];
			}
			if (addressInstance <= 114687)
			{
				return timerSet[addressInstance - 106496];
			}
			if (addressInstance <= 122879)
			{
				return queryList[addressInstance - 114688];
			}
			if (addressInstance <= 131071)
			{
				return uriToken[addressInstance - 122880];
			}
			// Keys 131072 to 192093 all return 2, however the branches split them.
			if (addressInstance <= 173791)
			{
				return 2;
			}
			if (addressInstance <= 177977)
			{
				return 2;
			}
			if (addressInstance <= 178205)
			{
				return 2;
			}
			if (addressInstance <= 183969)
			{
				return 2;
			}
			if (addressInstance <= 191456)
			{
				return 2;
			}
			if (addressInstance <= 192093)
			{
				return 2;
			}
			// Keys 192094 to 194559 and 196608 to 205743 fail this test and return 2 further down.
			if (addressInstance >= 194560 && addressInstance <= 196607)
			{
				return pathPosition[addressInstance - 194560];
			}
			if (addressInstance <= 201546)
			{
				return 2;
			}
			if (addressInstance <= 205743)
			{
				return 2;
			}
			if (addressInstance >= 917504 && addressInstance <= 918015)
			{
				return variableCollection[addressInstance - 917504];
			}
			// Keys 205744 to 917503, and any key above 918015, return 0 rather than 2.
			return 0;
		}
	}
}
