/*
 * Packs a string of ASCII decimal digits into one byte per digit pair, where each byte is the
 * pair's value (0 to 99) plus 130. An odd-length input is first padded with a leading '0'. Any
 * non-digit byte raises PdfBarcodeException with its position appended.
 */
using System;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
	internal class StoreConverter : GroupLayout
	{
		internal StoreConverter()
		{
		}

		internal override Byte[] UnregisterSolution(Byte[] data)
		{
			if (data == null)
				return null;

			Byte[] vImageDigits = data;

			// With odd length, "123" becomes "0123", so the positions reported below count in the
			// padded array and are one past the input's own positions.
			if (vImageDigits.Length % 2 == 1)
			{
				vImageDigits = new Byte[data.Length + 1];
				vImageDigits[0] = (Byte)'0';
				Array.Copy(data, 0, vImageDigits, 1, data.Length);
			}

			Byte[] vImageData = new Byte[vImageDigits.Length / 2];
			for (Int32 i = 0; i < vImageData.Length; i++)
			{
				if (vImageDigits[2 * i] < '0' || vImageDigits[2 * i] > '9')
					throw new PdfBarcodeException(Encoding.ASCII.GetString(new Byte[] { 0x43, 0x6F, 0x64, 0x65, 0x20, 0x31, 0x32, 0x38, 0x20, 0x73, 0x74, 0x72, 0x69, 0x6E, 0x67, 0x20, 0x63, 0x6F, 0x6E, 0x74, 0x61, 0x69, 0x6E, 0x73, 0x20, 0x6E, 0x6F, 0x6E, 0x20, 0x6E, 0x75, 0x6D, 0x65, 0x72, 0x69, 0x63, 0x20, 0x64, 0x69, 0x67, 0x69, 0x74, 0x20, 0x61, 0x74, 0x20, 0x70, 0x6F, 0x73, 0x69, 0x74, 0x69, 0x6F, 0x6E, 0x20 }) + (2 * i).ToString());

				if (vImageDigits[2 * i + 1] < '0' || vImageDigits[2 * i + 1] > '9')
					throw new PdfBarcodeException(Encoding.ASCII.GetString(new Byte[] { 0x43, 0x6F, 0x64, 0x65, 0x20, 0x31, 0x32, 0x38, 0x20, 0x73, 0x74, 0x72, 0x69, 0x6E, 0x67, 0x20, 0x63, 0x6F, 0x6E, 0x74, 0x61, 0x69, 0x6E, 0x73, 0x20, 0x6E, 0x6F, 0x6E, 0x20, 0x6E, 0x75, 0x6D, 0x65, 0x72, 0x69, 0x63, 0x20, 0x64, 0x69, 0x67, 0x69, 0x74, 0x20, 0x61, 0x74, 0x20, 0x70, 0x6F, 0x73, 0x69, 0x74, 0x69, 0x6F, 0x6E, 0x20 }) + (2 * i + 1).ToString());

				// For example, the digits '4' and '5' give 45 + 130 = 175, so every output byte
				// lies between 130 and 229.
				vImageData[i] = (Byte)(((vImageDigits[2 * i] - '0') * 10) + (vImageDigits[2 * i + 1] - '0') + 130);
			}

			return vImageData;
		}
	}
}
