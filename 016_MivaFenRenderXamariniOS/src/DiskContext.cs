/*
 * Reads a resource stream into a byte array after a four-byte header, inverting every byte when a
 * flag in that header is set.
 */
using System.IO;

namespace MivaFen.Render.Xamarin.iOS   
{
	
	internal class DiskContext
	{
		public DiskContext()
		{
		}

		internal static byte[] FindView(long seed, Stream stream)
		{
			for (int i = 1; i < 4; i++)
			{
			    int b = stream.ReadByte();
			}
			
			// The fourth byte is inverted, and if bit 0x20 of the result is set, each remaining
			// byte is bitwise inverted below.
			ushort position = (ushort)stream.ReadByte();
			position = (ushort)~position;
			
			// Sizing by Length minus Position needs a seekable stream.
			byte[] value = new byte[stream.Length - stream.Position];
			int totalBytesRead = stream.Read(value, 0, value.Length);
			
			if((position & 0x20) != 0)
			{
				for(int i = 0; i < value.Length; i++)
				{
					value[i] = (byte)~value[i];
				}
			}
			
			return value;
		}

	} //DiskContext

} //namespace MivaFen.Render.Xamarin.iOS
