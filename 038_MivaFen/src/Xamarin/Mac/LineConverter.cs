/*
 * Re-encodes bytes: a pair of ASCII digits becomes one byte, 130 plus their value, and other bytes
 * below 127 are raised by one. Bytes from 127 up become 235 followed by the byte minus 127.
 * RegisterOutline returns the length ReplaceSelection would produce without building it, so the
 * two must change together.
 */
using System.Linq;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
	internal class LineConverter : ComponentDictionary
	{
		internal LineConverter()
			: base()
		{ }

		internal override byte[] ReplaceSelection(byte[] frame)
		{

			if (frame == null)
				return null;

			MemoryStream stream = new MemoryStream();

			for (int i = 0; i < frame.Length; i++)
			{
				if (frame[i] < 127)
				{
					bool isNumber = false;

					if (frame[i] >= '0' && frame[i] <= '9' && i + 1 < frame.Length && frame[i + 1] >= '0' && frame[i + 1] <= '9')
					{
						// "42" gives 130 + 42 = 172, and the second digit is consumed by i++.
						byte byteValue = (byte)(130 + ((frame[i] - '0') * 10) + (frame[i + 1] - '0'));
						stream.WriteByte(byteValue);

						i++;

						isNumber = true;
					}

					if (!isNumber)
					{
						stream.WriteByte((byte)(frame[i] + 1));
					}

				}
				else // 127 - 255
				{
					stream.WriteByte(235);
					// 200 becomes 235, 73.
					stream.WriteByte((byte)(frame[i] - 128 + 1));
				}
			}
			return stream.ToArray();
		}

		internal override int RegisterOutline(byte[] frame)
		{
			if (frame == null)
				return base.RegisterOutline(frame);

			int readedBytesCount = 0;

			for (int i = 0; i < frame.Length; i++)
			{
				if (frame[i] < 127)
				{
					bool isNumber = false;

					if (frame[i] >= '0' && frame[i] <= '9' && i + 1 < frame.Length && frame[i + 1] >= '0' && frame[i + 1] <= '9')
					{
						readedBytesCount++;
						i++;
						isNumber = true;
					}

					if (!isNumber)
						readedBytesCount++;
				}
				else // 127 - 255
				{
					readedBytesCount += 2;
				}
			}

			return readedBytesCount;
		}

	}
}
