/*
 * Re-encodes a byte array into a MemoryStream, one byte or one byte pair at a time. Bytes below a
 * SaveLine threshold are either merged with the following byte into one output byte, when both
 * pass a range test, or copied with a shift. Bytes at or above the threshold become a fixed lead
 * byte plus a shifted byte. Null input gives null, and an empty array gives an empty array.
 */
using System.IO;

namespace MivaFen.Inspector
{
	internal class ComponentSettings : XmlFileResolver
	{
		/// <summary>
		/// Internal constructor
		/// </summary>
		internal ComponentSettings()
		{
		}

		internal override byte[] OrderPartition(byte[] lineAvailable)
		{
			if (lineAvailable == null)
			{
				return null;
			}

			MemoryStream memoryStream = new MemoryStream();

			for (int i = PaneManagerContextEditor.SaveLine(1236409); i < lineAvailable.Length; i += PaneManagerContextEditor.SaveLine(1236517))
			{
				if (lineAvailable[i] < PaneManagerContextEditor.SaveLine(1236413))
				{
						// found is reassigned when a pair is merged, and the single-byte write
						// below is taken or skipped by comparing found to a SaveLine value.
						bool found = PaneManagerContextEditor.SaveLine(1236417) != 0;
						// Compares the current byte against a lower and an upper SaveLine bound in
						// one ternary.
						if ((lineAvailable[i] < PaneManagerContextEditor.SaveLine(1236421) ? PaneManagerContextEditor.SaveLine(1236433) : ((lineAvailable[i] > PaneManagerContextEditor.SaveLine(1236425) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1236429) ? 1 : 0)) != 0)
						{
							// The length check comes first, so the look-ahead at the next byte is
							// never read past the end of the array.
							if ((i + PaneManagerContextEditor.SaveLine(1236437) >= lineAvailable.Length ? PaneManagerContextEditor.SaveLine(1236465) : (lineAvailable[i + PaneManagerContextEditor.SaveLine(1236441)] < PaneManagerContextEditor.SaveLine(1236445) ? PaneManagerContextEditor.SaveLine(1236461) : ((lineAvailable[i + PaneManagerContextEditor.SaveLine(1236449)] > PaneManagerContextEditor.SaveLine(1236453) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1236457) ? 1 : 0))) != 0)
							{
								// Computes base + (first - offset) * multiplier + (second -
								// offset); the byte cast keeps only the low eight bits if the sum
								// exceeds 255.
								byte runLength = (byte)(PaneManagerContextEditor.SaveLine(1236469) + (lineAvailable[i] - PaneManagerContextEditor.SaveLine(1236473)) * PaneManagerContextEditor.SaveLine(1236477) + (lineAvailable[i + PaneManagerContextEditor.SaveLine(1236481)] - PaneManagerContextEditor.SaveLine(1236485)));
								memoryStream.WriteByte(runLength);
								// Moves i past the extra byte consumed by the pair, on top of the
								// loop's own step.
								i += PaneManagerContextEditor.SaveLine(1236489);
								found = PaneManagerContextEditor.SaveLine(1236493) != 0;
							}
						}
						if ((found ? 1 : 0) == PaneManagerContextEditor.SaveLine(1236497))
						{
							memoryStream.WriteByte((byte)(lineAvailable[i] + PaneManagerContextEditor.SaveLine(1236501)));
						}
				}
				else
				{
					// Each byte at or above the threshold produces two output bytes, so the output
					// can be longer than the input.
					memoryStream.WriteByte((byte)PaneManagerContextEditor.SaveLine(1236505));
					memoryStream.WriteByte((byte)(lineAvailable[i] - PaneManagerContextEditor.SaveLine(1236509) + PaneManagerContextEditor.SaveLine(1236513)));
				}
			}
			return memoryStream.ToArray();
		}
	}
}
