/*
 * Checks each of three six-byte segment headers in a font program and copies the segment bodies
 * back to back into a PdfBlockStream. The header lengths are returned through the out array.
 */
using System;
using MivaFen.Core;
using System.IO;

namespace MivaFen.Win
{
	internal class FileDesigner
	{
		public FileDesigner()
		{

		}

		internal static PdfBlockStream InsertMethod(Stream lastFont, out Int32[] lastPath)
		{
			Int32 fileSize = (int) lastFont.Length;
			Int32 tmp = 0;
			PdfBlockStream fontFileStream = new PdfBlockStream();
			lastPath = new Int32[3];
			Byte[] matchpattern2 = new byte[] { 1, 2, 1 };
			for (int i = 0; i < 3; i++)
			{
				// Each header is a 128 byte, then a type byte that must be 1, 2, 1 in turn, then a
				// four-byte little-endian length.
				if (lastFont.ReadByte() != 128) { throw new Exception(ActivatorEditor.ConnectActivity(75415) + i.ToString() + ActivatorEditor.ConnectActivity(75432)); }
				if (lastFont.ReadByte() != matchpattern2[i]) { throw new Exception(ActivatorEditor.ConnectActivity(75415) + i.ToString() + ActivatorEditor.ConnectActivity(75505)); }

				tmp = lastFont.ReadByte();
				tmp = tmp + (lastFont.ReadByte() << 8);
				tmp = tmp + (lastFont.ReadByte() << 16);
				tmp = tmp + (lastFont.ReadByte() << 24);
				lastPath[i] = tmp;
				Int32 getpos = tmp;
				// The third size is the file size minus three 6-byte headers and the first two
				// lengths: 50000 - 18 - 6000 - 40000 = 3982. lastPath keeps the stored value.
				// Sizes outside the remaining bytes throw.
				if (i == 2) { getpos = fileSize - 18 - lastPath[0] - lastPath[1]; }
				if (getpos < 0 || getpos > lastFont.Length - lastFont.Position) { throw new InvalidDataException(); }
				Byte[] fileBuff = new byte[getpos];
				Int32 e = lastFont.Read(fileBuff, 0, fileBuff.Length);
				fontFileStream.Write(fileBuff, 0, getpos);
			}
			return fontFileStream;
		}
	}
};
