using System.IO;

using MivaFen.Core;

namespace MivaFen.Xamarin.Android
{
	internal class FileType : BitStreamReader
	{
		internal FileType()
		{
			// intentionally left blank
		}

		public FileType(Stream anotherStream)
			: base(anotherStream)
		{
			// intentionally left blank
		}

		internal override void OrderMenuItem(Stream stream)
		{
			// The first stream given becomes the current one; a later one is queued as the
			// continuation.
			if (this.stream == null)
			{
				this.stream = stream;
				nextStream = null;
				return;
			}

			nextStream = stream; // continue with this stream when the current one ends
		}

		public override int ReadBits(int bitCount)
		{
			int ret;

			if (bitCount <= bitsAvailable)
			{
				bitsAvailable -= bitCount;
				ret = (cachedBits >> bitsAvailable) & ((1 << bitCount) - 1);
			}
			else
			{
				// Counts unread bits: remaining bytes times eight plus the bits still cached. For
				// example, 3 bytes left and 2 cached bits give 26.
				long sizeAvailable = ((stream.Length - stream.Position) << 3) + bitsAvailable; // size of available data

				// Fails with -1 only when no second stream can make up the shortfall.
				if (bitCount > sizeAvailable && nextStream == null)
					return -1;

				ret = cachedBits & ((1 << bitsAvailable) - 1); // get rest of the bits
				bitCount -= bitsAvailable;
				bitsAvailable = 0;

				// Takes whole bytes while more than 8 bits remain, so the final 1 to 8 bits go
				// through the cache below.
				for (; bitCount > 8; bitCount -= 8)
				{
					int bit = stream.ReadByte();

					// On end of data, reading switches once to the next stream, which is then
					// cleared.
					if (bit == -1) // need to continue from another stream
					{
						stream = nextStream;
						nextStream = null;

						bit = stream.ReadByte();
					}

					ret = (ret << 8) | (byte)bit;
				}

				if (bitCount > 0)
				{
					cachedBits = stream.ReadByte();

					if (cachedBits == -1) // need to continue from another stream
					{
						stream = nextStream;
						nextStream = null;

						cachedBits = stream.ReadByte();
					}

					// Leftover low bits of this byte stay cached for the next call.
					bitsAvailable = 8 - bitCount;
					ret = (ret << bitCount) | (cachedBits >> bitsAvailable);
				}
			}

			return ret;
		}

		#region Internal fields

		private Stream nextStream;
		private int bitsAvailable;

		private int cachedBits; // cached bits

		#endregion
	}
}
