/*
 * Holds two ushort tables; CleanAssembly returns the lastUri entry at an index up to
 * nextSyncObject and 0 for larger indices.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class MethodInvoker
	{
		internal uint lockID;

		internal ushort[] pathHeader;

		internal ushort[] lastUri;

		internal uint nextSyncObject;

		internal ushort CleanAssembly(ushort lockID)
		{
			ushort result = 0;
			if (lockID <= nextSyncObject)
			{
				result = lastUri[lockID];
			}
			return result;
		}
	}
}
