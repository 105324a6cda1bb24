/*
 * Emits a 231 codeword, a length field, then the raw data. Every byte after the first is offset by
 * a position-dependent value; DetachQueue returns that same total length.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class DataMatrixBase256Encoder : Disk
	{
		internal DataMatrixBase256Encoder()
		{
		}

		private byte Randomize(int value, int position)
		{
			// The offset depends only on the array index, wrapping modulo 256. For example,
			// position 1 gives 149 * 2 % 255 + 1 = 44, so a value of 250 becomes 294 - 256 = 38.
			int pseudoRandom = 149 * (position + 1) % 255 + 1;
			int result = value + pseudoRandom;
			if (result <= 255)
			{
				return (byte)result;
			}

			return (byte)(result - 256);
		}

		internal override byte[] GeneratePlugin(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			int lengthSize = 1;
			if (data.Length > 249)
			{
				lengthSize++;
			}

			byte[] output = new byte[1 + lengthSize + data.Length];
			output[0] = 231;
			if (data.Length <= 249)
			{
				output[1] = (byte)data.Length;
			}
			else
			{
				// Lengths over 249 use two bytes: 300 gives 1 + 249 = 250, then 300 % 250 = 50.
				output[1] = (byte)(data.Length / 250 + 249);
				output[2] = (byte)(data.Length % 250);
			}

			System.Array.Copy(data, 0, output, 1 + lengthSize, data.Length);
			// Starts at 1, so only the leading 231 is left unchanged; the length bytes are offset
			// as well.
			for (int i = 1; i < output.Length; i++)
			{
				output[i] = Randomize(output[i], i);
			}

			return output;
		}

		internal override int DetachQueue(byte[] data)
		{
			if (data == null)
			{
				return base.DetachQueue(data);
			}

			int lengthSize = 1;
			if (data.Length > 249)
			{
				lengthSize++;
			}

			return 1 + lengthSize + data.Length;
		}
	}
}
