/*
 * Turns the resource stream into bytes. It skips three bytes and reads a flag byte. The rest of
 * the stream is copied, and every byte is inverted when the flag says so.
 */
using System.IO;
using MivaFen.Rendering.Core;
using CoreGraphics;
using MivaFen.Graphics;
using AppKit;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class ProcessType
	{
		public ProcessType()
		{
		}

		internal static byte[] FormatTemplate(long previewLength, Stream stream)
		{
			int n;

			for (n = 1; n < 4; ++n)
				stream.ReadByte();

			ushort c = (ushort)stream.ReadByte();

			// After complementing, bit 0x20 is set when it was clear in the stored byte, and only
			// then are the bytes inverted.
			c = (ushort)(~c & 0xff);

			byte[] endData = new byte[stream.Length - stream.Position];

			int len = stream.Read(endData, 0, endData.Length);

			if ((c & 0x20) != 0)
			{
				for (int i = 0; i < endData.Length; ++i)
				{
					endData[i] = (byte)(endData[i] ^ 0xff);
				}
			}

			return endData;
		}
	}
}
