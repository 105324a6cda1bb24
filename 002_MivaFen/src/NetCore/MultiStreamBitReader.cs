using System.Linq;
using System.IO;
using MivaFen.Core;

namespace MivaFen.NetCore
{
	/// <summary>
	/// A bit reader that continues into a second stream once the first is exhausted. It keeps its
	/// own buffer fields, which hide the base ones.
	/// </summary>
	internal class MultiStreamBitReader : BitStreamReader
	{
		Stream extraStream;
		int bitsInBuffer;
		int buffer;

		internal MultiStreamBitReader()
		{
		}

		public MultiStreamBitReader(Stream stream)
			: base(stream)
		{
		}

		internal override void SetStream(Stream stream)
		{
			// The first stream set becomes the primary stream. Any later call only replaces the
			// continuation stream.
			if (this.stream == null)
			{
				this.stream = stream;
				this.extraStream = null;
			}
			else
				this.extraStream = stream;
		}


		/// <summary>
		/// Reads specified amount of bits from the underlying stream.
		/// </summary>
		/// <param name="bitCount">The amount of bits to read.</param>
		/// <returns>An integer representation of bits or -1 if there are no more bits to read (and no more streams).</returns>
		public override int ReadBits(int bitCount)
		{
			int result;
			if (bitCount <= this.bitsInBuffer)  // Data to be read totally resides in buffer
			{
				this.bitsInBuffer -= bitCount;
				result = ((buffer >> bitsInBuffer) & ((1 << bitCount) - 1));
			}
			else  // Data to be read begins with buffer and ends in further bytes of the stream
			{
                // Returns -1 when the primary stream and the continuation stream (if any) together
                // cannot satisfy the request.
                if (bitCount > (stream.Length - this.stream.Position) * 8 + bitsInBuffer
                    + (extraStream != null ? (extraStream.Length - extraStream.Position) * 8 : 0))
                    return -1; //not enough bits to read

				result = buffer & ((1 << bitsInBuffer) - 1);
				bitCount -= bitsInBuffer;

				this.bitsInBuffer = 0;

				// Take following bytes from stream
				for (; bitCount > 8; bitCount -= 8)
				{
					// The last byte of source may contain less than 8 bits - that is normal situation and not an error.
					int read = stream.ReadByte();
					// Switches to the continuation stream on the first end of the primary stream.
					// After the switch, further switches are not possible.
					if (read == -1)
					{
						stream = extraStream;
						extraStream = null;
						read = stream.ReadByte();
					}

					result = (result << 8) | (byte)read;
				}

				// There are some bits remaining that resite in two last bytes.
				// We have to handle this situation separately.
				if (bitCount > 0)
				{
					buffer = stream.ReadByte();
					if (buffer == -1)
					{
						stream = extraStream;
						extraStream = null;
						buffer = stream.ReadByte();
					}

					this.bitsInBuffer = 8 - bitCount;

					result = (result << bitCount) | (buffer >> this.bitsInBuffer);
				}
			}
			return result;
		}
	}
}
