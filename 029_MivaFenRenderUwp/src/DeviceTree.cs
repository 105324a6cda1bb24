/*
 * Fills addressList consecutive bytes of an array with one value, starting at index childUrl.
 */
namespace MivaFen.Render.Uwp
{
	internal class DeviceTree
	{
		public DeviceTree()
		{

		}

		internal static void ExtractDirectory(byte[] logCollection, int childUrl, byte keywordsEnabled, int addressList)
		{
			for (int a = 0; a < addressList; a++)
				logCollection[childUrl + a] = keywordsEnabled;
		}
	}
}
