using System.IO;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	/// <summary>
	/// Decodes the embedded string table.
	/// </summary>
	internal class StringTableDecoder
	{
	    /// <summary>
	    /// Decodes the string table data.
	    /// </summary>
	    /// <param name="key">Decoding key.</param>
	    /// <param name="stream">Stream holding the encoded data.</param>
	    /// <returns>Returns the decoded data.</returns>
		internal static byte[] Decode(long key, Stream stream)
		{
			// Skips the first three bytes of the stream; the fourth holds the flags.
			int i;
			for (i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}

			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;

			// Reads all remaining bytes in one call; key is never used.
			var data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);

			// Bit 5 set in the inverted flag byte means every data byte is stored inverted.
			if ((flags & 32) != 0)
			{
				for (int j = 0; j < data.Length; j++)
				{
					data[j] = (byte)~data[j];
				}
			}

			return data;
		}
	}
}
