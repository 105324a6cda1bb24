/*
 * Reads bit groups, most significant bit first, from a stream. When that stream runs dry it
 * continues into a queued second stream, so one value can span both.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Mono;


internal class NetworkStream : BitStreamReader
{
	internal NetworkStream()
	{
	}

	public NetworkStream(Stream input)
		: base(input)
	{
	}

	/// <summary>
	/// The first stream given becomes the current one. Any later call only queues a stream to
	/// switch to, replacing one already queued.
	/// </summary>
	internal override void DeployDatabase(Stream input)
	{
		if (stream == null)
		{
			stream = input;
			nextStream = null;
			return;
		}
		nextStream = input;
	}

	public override int ReadBits(int bitCount)
	{
		// Served from the buffered byte: with bitsLeft 3 and currentByte 0xB5, ReadBits(2) leaves
		// bitsLeft 1 and returns (0xB5 >> 1) & 3 = 2.
		if (bitCount <= bitsLeft)
		{
			bitsLeft -= bitCount;
			return (currentByte >> bitsLeft) & ((1 << bitCount) - 1);
		}
		long availableBits = ((stream.Length - stream.Position) * 8L) + bitsLeft;
		// Returns -1 only when the current stream lacks the bits and no next stream is queued.
		if (bitCount > availableBits && nextStream == null)
		{
			return -1;
		}
		int result = currentByte & ((1 << bitsLeft) - 1);
		bitCount -= bitsLeft;
		bitsLeft = 0;
		while (bitCount > 8)
		{
			int value = stream.ReadByte();
			if (value == -1)
			{
				stream = nextStream;
				nextStream = null;
				value = stream.ReadByte();
			}
			result = ((result << 8) | (byte)value);
			bitCount -= 8;
		}
		if (bitCount > 0)
		{
			currentByte = stream.ReadByte();
			if (currentByte == -1)
			{
				stream = nextStream;
				nextStream = null;
				currentByte = stream.ReadByte();
			}
			// Bits of the last byte read that are not used stay in currentByte for the next call.
			bitsLeft = 8 - bitCount;
			result = ((result << bitCount) | (currentByte >> bitsLeft));
		}
		return result;
	}

	private Stream nextStream;

	private int bitsLeft;

	private int currentByte;
}
