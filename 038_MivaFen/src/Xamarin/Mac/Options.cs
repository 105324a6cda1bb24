/*
 * Wraps a byte array as 231, a one- or two-byte length and the data, then shifts every byte after
 * the first by a position-based offset; RegisterOutline returns that output length.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class Options : ComponentDictionary
	{
		internal Options()
			: base()
		{ }

		private byte CalculateNextControlCharacter(int controlCharacter, int index)
		{
			// The offset is (149 * (index + 1)) % 255 + 1, so index 1 gives 298 % 255 + 1 = 44.
			// The sum never exceeds 510, so one subtraction of 256 wraps it.
			int a = (149 * (index + 1) % 255) + 1;
			int number = controlCharacter + a;
			if (number <= 255)
				return (byte)number;
			else
				return (byte)(number - 256);
		}

		internal override byte[] ReplaceSelection(byte[] frame)
		{

			if (frame == null)
				return null;

			int formatFlagCount = 1;
			if (frame.Length > (byte.MaxValue - 6))
				formatFlagCount++;

			byte[] result = new byte[1 + formatFlagCount + frame.Length];
			result[0] = 231;
			if (frame.Length <= (byte.MaxValue - 6))
				result[1] = (byte)frame.Length;
			else
			{
				byte[] mainPartByte = new byte[1];
				// Lengths above 249 take two bytes: 300 gives 300 / 250 + 249 = 250 and 300 % 250
				// = 50.
				mainPartByte[0] = (byte)(frame.Length / (byte.MaxValue - 5) + (byte.MaxValue - 6));
				result[1] = mainPartByte[0];

				result[2] = (byte)(frame.Length % (byte.MaxValue - 5));
			}

			Array.Copy(frame, 0, result, 1 + formatFlagCount, frame.Length);

			for (int i = 1; i < result.Length; i++)
			{
				result[i] = CalculateNextControlCharacter(result[i], i);
			}

			return result;
		}

		internal override int RegisterOutline(byte[] frame)
		{
			if (frame == null)
				return base.RegisterOutline(frame);

			int formatFlagCount = 1;
			if (frame.Length > (byte.MaxValue - 6))
				formatFlagCount++;

			return 1 + formatFlagCount + frame.Length;
		}

	}
}
