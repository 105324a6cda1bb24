/*
 * Reads a stream past a four-byte header and returns the remaining bytes, inverted when the
 * header's flag byte asks for it.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Xamarin.Android;
using System.IO;
using MivaFen.Text;

namespace MivaFen.View.Xamarin.Android
{
	internal class EditorSerializer
	{
		internal static byte[] PublishEditor(long key, Stream stream)
		{
			// Skips three header bytes. The fourth byte is the flag.
			for (int i = 1; i < 4; i++) stream.ReadByte();
			ushort value = (ushort)stream.ReadByte();
			value = (ushort)~value;

			byte[] data = new byte[stream.Length - stream.Position];

			stream.Read(data, 0, data.Length);

			// The data is inverted when bit 0x20 of the flag byte is clear, because the test is
			// made on its complement.
			if ((value & 32) != 0)
			{
				for (int i = 0; i < data.Length; i++)
				{
					data[i] = (byte)~data[i];
				}
			}

			return data;
		}
	}
}
