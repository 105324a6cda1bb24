/*
 * Copies the bodies of three consecutive segments of a font stream into one PdfBlockStream,
 * checking each six-byte segment header (a 0x80 marker, then type bytes 1, 2 and 1) and returning
 * the header lengths through segmentLengths.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class BuilderOptions
	{
		public BuilderOptions()
		{
		}
		internal static PdfBlockStream ConnectForm(Stream fontStream, out int[] segmentLengths)
		{
			int fontStreamSize = (int)fontStream.Length;
			int size = 0;
			long consumed = 0;
			PdfBlockStream blockStream = new PdfBlockStream();
			segmentLengths = new int[3];
			byte[] blockTypes = new byte[] { 0x01, 0x02, 0x01 };
			for (int i = 0; i < 3; i++)
			{
				if (fontStream.ReadByte() != 0x80)
				{
					throw new Exception(TextFileStack.ShowDomain(70061) + i.ToString() + TextFileStack.ShowDomain(70078));
				}
				if (fontStream.ReadByte() != blockTypes[i])
				{
					throw new Exception(TextFileStack.ShowDomain(70061) + i.ToString() + TextFileStack.ShowDomain(70151));
				}

				// The length is four bytes, least significant first, so bytes 10 00 00 00 give 16.
				size = fontStream.ReadByte();
				size += (fontStream.ReadByte() << 8);
				size += (fontStream.ReadByte() << 16);
				size += (fontStream.ReadByte() << 24);
				consumed += 6;

				segmentLengths[i] = size;

				int count = size;
				if (i == 2)
				{
					// The third header's length is not used here: the body runs to the stream's
					// end after three 6-byte headers (18 bytes), so a 1000-byte stream with
					// lengths 400 and 500 copies 82 bytes.
					count = (fontStreamSize - 18 - segmentLengths[0] - segmentLengths[1]);
				}

				if ((count < 0) || (count > fontStreamSize - consumed))
				{
					throw new EndOfStreamException();
				}
				consumed += count;

				byte[] buffer = new byte[count];

				fontStream.Read(buffer, 0, buffer.Length);

				blockStream.Write(buffer, 0, count);
			}
			return blockStream;
		}
	}
}
