/*
 * Maps a code to a stored value through a lookup table.
 */
namespace MivaFen.Render.Uwp
{
	internal class MenuItemManager
	{
		internal uint versionID;

		internal ushort[] lastData;

		internal ushort[] colorInitialized;

		internal uint reasonHeader;

		public MenuItemManager()
		{
		}

		internal ushort HideRegistry(ushort code)
		{
			ushort result = 0;
			// Codes above reasonHeader return 0 instead of reading the table.
			if (code <= reasonHeader)
			{
				result = colorInitialized[code];
			}
			return result;
		}
	}
}
