/*
 * Turns a byte array into codewords one input byte at a time. A pair of adjacent ASCII digits
 * becomes one codeword, any other byte below 128 becomes its value plus one, and bytes of 128 or
 * more take two codewords. DetachQueue applies the same rules without writing anything, so it
 * returns the length GeneratePlugin would produce.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class DataMatrixAsciiEncoder : Disk
	{
		internal DataMatrixAsciiEncoder()
		{
		}

		internal override byte[] GeneratePlugin(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			System.IO.MemoryStream output = new System.IO.MemoryStream();
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] < 128)
				{
					bool encodedPair = false;
					if (data[i] >= 48 && data[i] <= 57 && i + 1 < data.Length && data[i + 1] >= 48 && data[i + 1] <= 57)
					{
						// Two digits form one codeword: "42" gives 130 + 42 = 172, and i is
						// advanced past the second digit.
						byte codeword = (byte)(130 + (data[i] - 48) * 10 + (data[i + 1] - 48));
						output.WriteByte(codeword);
						i++;
						encodedPair = true;
					}

					if (!encodedPair)
					{
						// For example, 'A' (65) becomes 66.
						output.WriteByte((byte)(data[i] + 1));
					}
				}
				else
				{
					// For example, 200 becomes 235 followed by 200 - 128 + 1 = 73.
					output.WriteByte(235);
					output.WriteByte((byte)(data[i] - 128 + 1));
				}
			}

			return output.ToArray();
		}

		internal override int DetachQueue(byte[] data)
		{
			if (data == null)
			{
				return base.DetachQueue(data);
			}

			int count = 0;
			for (int i = 0; i < data.Length; i++)
			{
				if (data[i] < 128)
				{
					bool encodedPair = false;
					if (data[i] >= 48 && data[i] <= 57 && i + 1 < data.Length && data[i + 1] >= 48 && data[i + 1] <= 57)
					{
						// Counts one codeword for a digit pair, skipping the second digit just as
						// GeneratePlugin does.
						count++;
						i++;
						encodedPair = true;
					}

					if (!encodedPair)
					{
						count++;
					}
				}
				else
				{
					count += 2;
				}
			}

			return count;
		}
	}
}
