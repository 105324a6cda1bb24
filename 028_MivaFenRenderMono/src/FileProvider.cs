/*
 * Returns the propStoreInitialized entry at index, or 0 when index is greater than windowList.
 */
namespace MivaFen.Render.Mono
{
	internal class FileProvider
	{
		internal ushort CleanProject(ushort index)
		{
			ushort result = 0;
			if ((uint)index <= this.windowList)
			{
				result = this.propStoreInitialized[(int)index];
			}
			return result;
		}

		internal uint dataSet;

		internal ushort[] nextData;

		internal ushort[] propStoreInitialized;

		internal uint windowList;
	}
}
