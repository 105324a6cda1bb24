using System;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
	//
	// Summary:
	//     DataMatrix numeric encoder that packs pairs of digits into single codewords.
	internal class CommandType : EmulatorHelper
	{
		//
		// Summary:
		//     Initializes a new instance of the encoder.
		internal CommandType()
		{
		}

		//
		// Summary:
		//     Encodes the digits as DataMatrix numeric codewords.
		//
		// Parameters:
		//   data:
		//     The ASCII digits to encode. An odd count is padded with a leading zero.
		internal override byte[] ConnectDatabase(byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			byte[] array = data;
			// An odd digit count gets a leading '0' (48) so digits pair up, e.g. "123" becomes
			// "0123".
			if (array.Length % 2 == 1)
			{
				array = new byte[data.Length + 1];
				array[0] = 48;
				Array.Copy(data, 0, array, 1, data.Length);
			}
			byte[] array2 = new byte[array.Length / 2];
			for (int i = 0; i < array2.Length; i++)
			{
				// Both digits of a pair are checked against '0'..'9' (48..57); the reported
				// position counts the padding digit.
				if (array[2 * i] < 48 || array[2 * i] > 57)
				{
					throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + 2 * i);
				}
				if (array[2 * i + 1] < 48 || array[2 * i + 1] > 57)
				{
					throw new PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i + 1));
				}
				// Each digit pair maps to its value plus 130, so "07" gives 137 and "99" gives
				// 229.
				array2[i] = (byte)((array[2 * i] - 48) * 10 + (array[2 * i + 1] - 48) + 130);
			}
			return array2;
		}

		//
		// Summary:
		//     Gets the number of codewords needed to encode the data, or int.MaxValue
		//     when the data contains a non-digit.
		//
		// Parameters:
		//   data:
		//     The ASCII digits to measure.
		internal override int UnregisterClient(byte[] data)
		{
			if (data == null)
			{
				return base.UnregisterClient(data);
			}
			// Rounds up for odd counts, matching the padding done in encoding: 5 digits need 3
			// codewords.
			int result = (data.Length + 1) / 2;
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] < 48 || data[i] > 57)
				{
					// int.MaxValue marks the data as not encodable numerically.
					result = int.MaxValue;
					break;
				}
			}
			return result;
		}
	}
}
