/*
 * Provides a helper that writes one byte value into a run of consecutive buffer positions.
 */
namespace MivaFen.Render.Win
{
	internal class LineQueue
	{
		public LineQueue()
		{

		}

		internal static void ReduceConnection(byte[] buffer, int offset, byte value, int count)
		{
			for (int i = 0; i < count; i++)
			{
				buffer[offset + i] = value;
			}
		}
	}
}
