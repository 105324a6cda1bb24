/*
 * Packs a byte message into codewords, and CloseView predicts the length of that output without
 * building it. A pair of adjacent ASCII digits becomes one byte, other bytes below 127 become
 * their value plus one, and bytes of 127 and above become 235 followed by value minus 127. Both
 * methods branch the same way, so a change to one must be mirrored in the other.
 */
using System.IO;

namespace MivaFen.Win
{
	internal class ClientSite : PackageDictionary
	{
		#region Public methods

		internal ClientSite()
			: base()
		{ }

		internal override byte[] HideConnection(byte[] activeMessage)
		{
			if (activeMessage == null)
			{
				return null;
			}
			MemoryStream resultStream = new MemoryStream();
			for (int i = 0; i < activeMessage.Length; i++)
			{
				if (activeMessage[i] < 127)
				{
					bool twoSymbolCompressed = false;
					if (
						activeMessage[i] >= (byte)'0'
						&& activeMessage[i] <= (byte)'9'
						&& i + 1 < activeMessage.Length
						&& activeMessage[i + 1] >= (byte)'0'
						&& activeMessage[i + 1] <= (byte)'9'
						)
					{
						// For "42" this gives 130 + 4*10 + 2 = 172; i is advanced so the second
						// digit is not encoded again.
						byte compressedValue = (byte)(130 + (activeMessage[i] - 48) * 10 + activeMessage[i + 1] - 48);
						resultStream.WriteByte(compressedValue);
						i++;
						twoSymbolCompressed = true;
					}
					if (twoSymbolCompressed == false)
					{
						resultStream.WriteByte((byte)(activeMessage[i] + 1));
					}

				}
				else
				{
					resultStream.WriteByte((byte)235);
					// For example 200 is written as 235, 73.
					resultStream.WriteByte((byte)(activeMessage[i] - 128 + 1));
				}

			}

			return resultStream.ToArray();
		}

		internal override int CloseView(byte[] activeMessage)
		{
			if (activeMessage == null)
			{
				return base.CloseView(activeMessage);
			}
			// Adds one per digit pair or single low byte and two per high byte, so "123" gives 2.
			int count = 0;
			int i;
			for (i = 0; i < activeMessage.Length; i++)
			{
				if (activeMessage[i] < 127)
				{
					bool twoSymbolCompressed = false;
					if (
						activeMessage[i] >= (byte)'0'
						&& activeMessage[i] <= (byte)'9'
						&& i + 1 < activeMessage.Length
						&& activeMessage[i + 1] >= (byte)'0'
						&& activeMessage[i + 1] <= (byte)'9'
						)
					{
						count++;
						i++;
						twoSymbolCompressed = true;
					}
					if(twoSymbolCompressed == false)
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

		#endregion
	}
}
