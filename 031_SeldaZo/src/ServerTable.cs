/*
 * Fills a run of count bytes in a buffer, starting at offset, with one value.
 */
namespace SeldaZo
{
	internal class ServerTable
	{
		public ServerTable()
		{
		}
		
		internal static void EditEmulator(byte[] buffer, int offset, byte value, int count)
        {
            // A zero or negative count leaves the buffer unchanged.
            for (int i = 0; i < count; i++)
            {
                buffer[offset + i] = value;
            }
        }
	}
}
