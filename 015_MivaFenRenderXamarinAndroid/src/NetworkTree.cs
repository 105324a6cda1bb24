/*
 * Looks up a ushort by index in captionPosition and returns 0 for indices above lineInstance.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class NetworkTree
	{
		internal uint lastNode;
		internal ushort[] nextReason;
		internal ushort[] captionPosition;
		internal uint lineInstance;

		internal ushort JoinAction(ushort index)
		{
			ushort ttfUnicode = 0;
			if (index <= lineInstance)
			{
				ttfUnicode = captionPosition[index];
			}
			return ttfUnicode;
		}
	}
}
