/*
 * Returns a stream's bytes after a four-byte header. The first three bytes are skipped, and the
 * fourth, once complemented, decides by bit 0x20 whether every payload byte is bitwise inverted.
 * The stream must report Length, so it has to be seekable.
 */
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen;
using MivaFen.Core;
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	class LineInvoker
	{
		public LineInvoker()
		{
		}

		internal static byte[] AddClient(long key, Stream stream)
		{
			int i;

			for (i = 1; i < 4; i++)
			{
				int b = stream.ReadByte();
			}

			ushort lengthCode = (ushort)stream.ReadByte();
			lengthCode = (ushort)~lengthCode;

			byte[] wrappedMessage = new byte[stream.Length - stream.Position];
			int readBytes = stream.Read(wrappedMessage, 0, wrappedMessage.Length);

			if ((lengthCode & 0x20) != 0)
			{
				for (int j = 0; j < wrappedMessage.Length; j++)
				{
					wrappedMessage[j] = (byte)~wrappedMessage[j];
				}
			}
			return wrappedMessage;
		}
	}
}
