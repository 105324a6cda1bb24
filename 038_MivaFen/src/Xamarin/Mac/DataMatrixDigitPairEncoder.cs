/*
 * Packs decimal digit text two digits per codeword, computed as 130 plus the pair's value.
 * Odd-length input gets a leading zero, so "123" becomes "0123" and yields 131, 153. DetachQueue
 * predicts the codeword count.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class DataMatrixDigitPairEncoder : Disk
	{
		internal DataMatrixDigitPairEncoder()
		{
		}

		internal override byte[] GeneratePlugin(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			byte[] digits = data;
			if (digits.Length % 2 == 1)
			{
				digits = new byte[data.Length + 1];
				digits[0] = 48;
				System.Array.Copy(data, 0, digits, 1, data.Length);
			}

			byte[] output = new byte[digits.Length / 2];
			for (int i = 0; i < output.Length; i++)
			{
				if (digits[2 * i] < 48 || digits[2 * i] > 57)
				{
					// Any non-digit aborts encoding with an exception whose message ends in the
					// index being checked.
					throw new PdfBarcodeException(FileCollection.DetachQueue(28234) + (2 * i).ToString());
				}

				if (digits[2 * i + 1] < 48 || digits[2 * i + 1] > 57)
				{
					throw new PdfBarcodeException(FileCollection.DetachQueue(28234) + (2 * i + 1).ToString());
				}

				output[i] = (byte)((digits[2 * i] - 48) * 10 + (digits[2 * i + 1] - 48) + 130);
			}

			return output;
		}

		internal override int DetachQueue(byte[] data)
		{
			if (data == null)
			{
				return base.DetachQueue(data);
			}

			// Rounds up for the padding zero: 5 digits give 3 codewords.
			int count = (data.Length + 1) / 2;
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] < 48 || data[i] > 57)
				{
					// A non-digit makes the count int.MaxValue; GeneratePlugin would throw on the
					// same input.
					count = int.MaxValue;
					break;
				}
			}

			return count;
		}
	}
}
