/*
 * Reads a resource stream's header and returns the remaining bytes. Every byte is bitwise inverted
 * when a bit in the header's flag byte calls for it.
 */
using System.IO;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Provides string resources decryption.
	/// </summary>
	internal class VectorTree
	{
		/// <summary>
		/// Decrypts resource stream data.
		/// </summary>
		internal static byte[] ReplaceSelection(long id, Stream stream)
		{
			int signature = 0x00;
			// Three header bytes are skipped; the fourth is the flag byte.
			for(int i = 0x01; i < 0x04; i++) signature = stream.ReadByte();
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;
			byte[] data = new byte[stream.Length - stream.Position];

			int read = stream.Read(data, 0x00, data.Length);
			// The flag was inverted first, so the data is inverted when bit 0x20 of the stored
			// byte is clear.
			if((flags & 0x20) != 0)
			{
				for(int i = 0x00; i < data.Length; i++)
					data[i] = (byte)~data[i];
			}

			return data;
		}       
	}
}
