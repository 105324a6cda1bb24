/*
 * Packs ASCII digit strings into DataMatrix numeric codewords, two digits per byte, and predicts
 * the codeword count for an input, reporting int.MaxValue when any byte is not a digit.
 */
using System;

using MivaFen.Graphics;

namespace MivaFen.Uwp
{
	internal class PaneInfo : AspectSet
	{
		internal PaneInfo()
		{

		}

		internal override byte[] ChangePage(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			byte[] digits = data;

			// An odd count gets a leading '0' (48), so "123" becomes "0123" and encodes as 131 and
			// 153.
			if ((digits.Length % 2) == 1)
			{
				digits = new byte[data.Length + 1];
				digits[0] = 48;
				Array.Copy(data, 0, digits, 1, data.Length);
			}

			byte[] encoded = new byte[digits.Length / 2];

			for (int i = 0; i < encoded.Length; i++)
			{
				if ((digits[2 * i] < 48) || (digits[2 * i] > 57))
				{
					throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i));
				}
				if ((digits[(2 * i) + 1] < 48) || (digits[(2 * i) + 1] > 57))
				{
					throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + ((2 * i) + 1));
				}

				// Each pair becomes its two-digit value plus 130, so "47" gives 40 + 7 + 130 =
				// 177.
				encoded[i] = (byte)(((digits[2 * i] - 48) * 10) + (digits[(2 * i) + 1] - 48) + 130);
			}

			return encoded;
		}

		internal override int ChangePartition(byte[] data)
		{
			if (data == null)
			{
				return base.ChangePartition(data);
			}

			// Rounds up to match the padding in ChangePage, so five digits need three codewords.
			int length = (data.Length + 1) / 2;

			for (int i = 0; i < data.Length; i++)
			{
				if ((data[i] < 48) || (data[i] > 57))
				{
					length = int.MaxValue;
					break;
				}
			}

			return length;
		}
	}
}
