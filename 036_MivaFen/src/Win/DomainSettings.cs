/*
 * Reads bit fields most significant bit first, with currentByte holding the partly used byte and
 * bitsLeft counting its unread low bits. A second stream queued through CloneStore takes over when
 * the first runs out, so a field may span both streams.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
	internal class DomainSettings : BitStreamReader
	{
		#region Private fields

		private Stream nextStream;
		private int bitsLeft;
		private int currentByte;

		#endregion

		#region Constructors

		internal DomainSettings ()
		{
		}

		public DomainSettings (Stream source)
			: base (source)
		{
		}

		#endregion

		#region Public methods

		/// <summary>
		/// With no current stream, source becomes the one read from; later calls only queue source
		/// as the next stream, replacing any stream already queued.
		/// </summary>
		internal override void CloneStore (Stream source)
		{
			if (stream == null)
			{
				stream = source;
				nextStream = null;
			}
			else
			{
				nextStream = source;
			}
		}

		/// <summary>
		/// Small requests come straight from currentByte. Otherwise the leftover bits are taken,
		/// then whole bytes while more than 8 bits are needed, then part of one more byte whose
		/// unused low bits stay in currentByte. With three leftover bits 101 and next byte 0xC0,
		/// ReadBits(5) gives 10111 (23) and leaves 6 bits. Returns -1 when too few bits remain and
		/// no stream is queued.
		/// </summary>
		public override int ReadBits (int bitCount)
		{
			int result;
			if (bitCount <= bitsLeft)
			{
				bitsLeft -= bitCount;
				result = (currentByte >> bitsLeft) & ((1 << bitCount) - 1);
			}
			else
			{
				long nbits = (stream.Length - stream.Position) * 8 + bitsLeft;
				if (bitCount > nbits && nextStream == null)
				{
					result = -1;
				}
				else
				{
					result = currentByte & ((1 << bitsLeft) - 1);
					bitCount -= bitsLeft;
					bitsLeft = 0;
					while (bitCount > 8)
					{
						int n = stream.ReadByte ();

                        if (n == -1)
                        {
                            stream = nextStream;
                            nextStream = null;
                            n = stream.ReadByte();
                        }

						result = (result << 8) | ((byte)n);
						bitCount -= 8;
					}
					if (bitCount > 0)
					{
						currentByte = stream.ReadByte ();

						if (currentByte == -1)
						{
							stream = nextStream;
							nextStream = null;
							currentByte = stream.ReadByte ();
						}

						bitsLeft = 8 - bitCount;
						result = (result << bitCount) | (currentByte >> bitsLeft);
					}
				}
			}
			return result;
		}

		#endregion
	}
}
