/*
 * Packs a string of ASCII digits into DataMatrix numeric codewords, one codeword per digit pair,
 * and estimates how many codewords that takes. The estimate returns Int32.MaxValue when any byte
 * is not a digit, so that input counts as not encodable this way.
 */
using MivaFen.Graphics;
using System;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Implements numeric DataMatrix encoding scheme.
	/// </summary>
	internal class PartitionList : ConnectionService
	{

		internal PartitionList()
		{
		}

		internal override Byte[] ConnectPlugin(Byte[] data)
		{
			if (data == null)
			{
				// Null input yields null rather than an exception.
				return null;
			}

			Byte[] symbolData = data;
			// An odd count gets a leading '0' so the digits pair up: "123" becomes "0123" and then
			// codewords 131 and 153.
			if ((symbolData.Length % 2) == 1)
			{
				symbolData = new Byte[data.Length + 1];
				symbolData[0] = 0x30;
				Array.Copy(data, 0, symbolData, 1, data.Length);
			}

			Byte[] result = new Byte[symbolData.Length / 2];

			for (Int32 i = 0; i < result.Length; i++)
			{
				if (symbolData[2 * i] < 0x30 || symbolData[2 * i] > 0x39)
				{
					throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i).ToString());
				}
				if (symbolData[2 * i + 1] < 0x30 || symbolData[2 * i + 1] > 0x39)
				{
					throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i + 1).ToString());
				}

				// The two-digit value 0–99 is offset by 130, so "99" gives 229 and "00" gives 130.
				result[i] = (Byte)((symbolData[2 * i] - 0x30) * 10 + (symbolData[2 * i + 1] - 0x30) + 130);
			}

			return result;
		}

		internal override Int32 Disable(Byte[] data)
		{
			if (data == null)
			{
				// Null input takes the base class's length rule.
				return base.Disable(data);
			}

			// Rounds up to whole pairs: 3 digits need 2 codewords and 4 digits need 2.
			Int32 length = (data.Length + 1) / 2;

			for (Int32 i = 0; i < data.Length; i++)
			{
				if (data[i] < 0x30 || data[i] > 0x39)
				{
					// Any non-digit makes the length the largest possible value and ends the scan.
					length = Int32.MaxValue;
					break;
				}
			}

			return length;
		}
	}
}
