/*
 * Holds two ushort tables and two counts. ProcessDeployment reads nextPath only at indexes no
 * greater than windowPosition and returns 0 otherwise.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class MemorySite
	{
		internal uint wrapperMap;

		internal ushort[] rootLog;

		internal ushort[] nextPath;

		internal uint windowPosition;

		internal ushort ProcessDeployment(ushort wrapperMap)
		{
			ushort result = 0;
			// The test uses <=, so windowPosition itself is still a readable index.
			if (wrapperMap <= windowPosition)
			{
				result = nextPath[wrapperMap];
			}
			return result;
		}
	}
}
