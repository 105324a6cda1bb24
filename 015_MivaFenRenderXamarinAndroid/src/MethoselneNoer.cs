/*
 * Holds lookup tables; ListVector returns lockHeader[code] when code is at most firstKeywords, and
 * 0 otherwise.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class MethoselneNoer
	{
		internal uint containerToken;
		internal ushort[] lastUserData;
		internal ushort[] lockHeader;
		internal uint firstKeywords;

		public MethoselneNoer()
		{
		}

		internal ushort ListVector(ushort code)
		{
			ushort value = 0;

			if (code <= firstKeywords)
			{
				value = lockHeader[code];
			}

			return value;
		}
	}
}
