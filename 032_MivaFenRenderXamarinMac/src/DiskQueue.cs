/*
 * Span record: absolute start x, pixel run length, and offset from the scanline start.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class DiskQueue
	{
		internal int nodePosition;
		internal int childLog;
		internal int childMessage;

		public DiskQueue()
		{
		}
	}
}
