/*
 * Encodes bytes into one-byte codewords: a pair of ASCII digits becomes one codeword, other values
 * below 127 are shifted by one, and values of 127 and up take two codewords. ShowVector counts the
 * same output without building it, so the two must change together.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// ASCII encoder: digit pairs are packed into one byte, extended characters are shifted.
	/// </summary>
	internal class ContextLoader : ReferenceSet
	{
		/// <summary>
		/// Creates the encoder
		/// </summary>
		internal ContextLoader()
		{
		}

		/// <summary>
		/// Encodes the data.
		/// </summary>
		/// <param name="data">The data to encode</param>
		/// <returns>The encoded data</returns>
		internal override Byte[] ResolveVector(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			System.IO.MemoryStream outputStream = new System.IO.MemoryStream(); 

			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] < 127)
				{
					Boolean twoDigitNumber = false;

					// Two digits in a row are packed: "42" gives 130+4*10+2 = 172, and i skips the
					// second digit. A lone digit at the end or before a non-digit takes the
					// single-byte path.
					if (data[i] >= 48 && data[i] <= 57)
					{
						if ((i + 1) < data.Length && data[i + 1] >= 48 && data[i + 1] <= 57)
						{
							// 130 + two digit value
							Byte ba = (Byte)(130 + (data[i] - 48) * 10 + (data[i + 1] - 48));
							outputStream.WriteByte(ba);							
							i++;
							twoDigitNumber = true;
						}
					}

					if (!twoDigitNumber)
					{
						// Other values get +1, so 'A' (65) becomes 66.
						outputStream.WriteByte((Byte)(data[i] + 1));
					}
				}
				else
				{
					// Values of 127 and above become 0xEB followed by value-127: 200 gives 0xEB
					// then 73, and 127 gives 0xEB then 0.
					outputStream.WriteByte(0xEB);
					outputStream.WriteByte((Byte)(data[i] - 128 + 1));
				}
			}

			return outputStream.ToArray();
		}

		/// <summary>
		/// Gets the length of the encoded output for the given data without encoding it.
		/// </summary>
		/// <param name="data">The input data</param>
		/// <returns>The length of the encoded output</returns>
		internal override Int32 ShowVector(byte[] data)
		{
			if (data == null)
			{
				// For null the count is left to the base class, while ResolveVector returns null.
				return base.ShowVector(data);
			}

			Int32 ret = 0;

			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] < 127)
				{
					Boolean twoDigitNumber = false;

					if (data[i] >= 48 && data[i] <= 57)
					{
						if ((i + 1) < data.Length && data[i + 1] >= 48 && data[i + 1] <= 57)
						{
							// A digit pair counts as one byte and any value of 127 or more as two,
							// as in ResolveVector.
							ret++;
							i++;
							twoDigitNumber = true;
						}
					}

					if (!twoDigitNumber)
					{
						ret++;
					}
				}
				else
				{
					ret += 2;
				}
			}

			return ret;
		}
	}
}
