/*
 * Wraps a byte array for output: a lead byte 231, a one- or two-byte length, then the data, with
 * every byte after the first shifted by a position-dependent amount. FindBuilder returns the same
 * total size.
 */
using System;

namespace MivaFen.Mono
{
	class ToolboxTree : SolutionDictionary
	{
		#region .ctor

		internal ToolboxTree()
		{
		}

		#endregion .ctor

		#region Methods

		private byte FindCommand(int value, int position)
		{
			// Yields 1..255; position 1 gives 149 * 2 % 255 + 1 = 44.
			int pseudoRandom = (149 * (position + 1) % 255) + 1;

			int shiftedValue = value + pseudoRandom;

			if (shiftedValue <= 0xFF)
			{
				return (byte)(shiftedValue);
			}

			// Wraps modulo 256: 250 at position 1 becomes 294 - 256 = 38.
			return (byte)(shiftedValue - 256);
		}

		internal override byte[] CloseConnection(byte[] bytes)
		{
			if (bytes != null)
			{
				int lengthByteCount = 1;

				if (bytes.Length > 249)
				{
					lengthByteCount++;
				}

				byte[] shiftedBytes = new byte[1 + lengthByteCount + bytes.Length];

				shiftedBytes[0] = 231;

				if (bytes.Length <= 249)
				{
					shiftedBytes[1] = (byte)bytes.Length;
				}
				else
				{
					// Lengths over 249 take two bytes: 300 becomes 250 and 50.
					shiftedBytes[1] = (byte)(bytes.Length / 250 + 249);

					shiftedBytes[2] = (byte)(bytes.Length % 250);
				}

				Array.Copy(bytes, 0, shiftedBytes, 1 + lengthByteCount, bytes.Length);

				for (int i = 1; i < shiftedBytes.Length; i++)
				{
					shiftedBytes[i] = FindCommand(shiftedBytes[i], i);
				}

				return shiftedBytes;
			}
			return null;
		}

		#endregion Methods

		internal override int FindBuilder(byte[] b)
		{
			if (b != null)
			{
				int lengthByteCount = 1;

				if (b.Length > 249)
				{
					lengthByteCount++;
				}

				return b.Length + lengthByteCount + 1;
			}
			else
			{
				return base.FindBuilder(b);
			}
		}
	}
}
