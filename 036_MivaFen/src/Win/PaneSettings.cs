/*
 * Reads three consecutive segments from a stream, each introduced by a 6-byte header, and copies
 * their bodies into one PdfBlockStream while reporting each header's length.
 */
using System;
using System.IO;
namespace MivaFen.Win
{
	internal class PaneSettings
	{
		internal static MivaFen.Core.PdfBlockStream CleanFunction(System.IO.Stream input, out int[] segmentLengths)
		{
			int totalLength = (int)input.Length;
			int length = 0;
			MivaFen.Core.PdfBlockStream output = new MivaFen.Core.PdfBlockStream();
			segmentLengths = new int[3];
			// The second header byte must be 1, 2 and 1 for segments 0, 1 and 2.
			byte[] segmentTypes = new byte[] {1, 2, 1};
			for (int segment = 0; segment < 3; segment++)
			{
				if (input.ReadByte() != 128)
				{
					throw new System.Exception(ImageEditor.HideConnection(75415) + segment.ToString() + ImageEditor.HideConnection(75432));
				}
				if (input.ReadByte() != segmentTypes[segment])
				{
					throw new System.Exception(ImageEditor.HideConnection(75415) + segment.ToString() + ImageEditor.HideConnection(75505));
				}
				length = input.ReadByte();
				length += input.ReadByte() << 8;
				length += input.ReadByte() << 16;
				length += input.ReadByte() << 24;
				segmentLengths[segment] = length;
				int readLength = length;
				if (segment == 2)
				{
					// The last body's size comes from what remains: total 1000 with lengths 100
					// and 800 gives 1000 - 18 - 900 = 82 bytes, while segmentLengths[2] keeps the
					// header's value.
					readLength = totalLength - 6 - 6 - 6 - segmentLengths[0] - segmentLengths[1];
				}
				if (readLength < 0 || readLength > input.Length - input.Position)
				{
					throw new System.IO.InvalidDataException();
				}
				byte[] buffer = new byte[readLength];
				input.Read(buffer, 0, buffer.Length);
				output.Write(buffer, 0, readLength);
			}
			return output;
		}
	}
}
