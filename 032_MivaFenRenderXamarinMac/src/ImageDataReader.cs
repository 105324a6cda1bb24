/*
 * Skips three header bytes, complements the fourth into flags, and reads the rest of a seekable
 * stream into a buffer sized Length minus Position. If bit 32 of the complement is set, every byte
 * of that buffer is inverted.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ImageDataReader
	{
		public ImageDataReader()
		{
		}

		internal static byte[] ReadData(long length, Stream stream)
		{
			for (int i = 1; i < 4; i++)
			{
				stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~(int)flags;
			byte[] data = new byte[stream.Length - stream.Position];
			stream.Read(data, 0, data.Length);
			if ((flags & 32) != 0)
			{
				for (int i = 0; i < data.Length; i++)
				{
					data[i] = (byte)~(int)data[i];
				}
			}
			return data;
		}

	}
}
