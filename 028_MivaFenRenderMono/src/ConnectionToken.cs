/*
 * Sets count bytes of buffer, starting at offset, to value.
 */
namespace MivaFen.Render.Mono
{
	internal class ConnectionToken
	{
		internal static void CloseConnection(byte[] buffer, int offset, byte value, int count)
		{
			for (var index = 0; index < count; ++index)
			{
				buffer[offset + index] = value;
			}
		}
	}
}
