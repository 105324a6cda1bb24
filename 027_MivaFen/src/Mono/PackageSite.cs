/*
 * Reads bit fields of up to 32 bits from a stream, most significant bit first. The unused low bits
 * of the last byte read are kept in a one-byte buffer for the next call. A second stream can be
 * queued through PublishTeltanex so that reads continue into it once the first stream ends.
 */
using System.IO;
using MivaFen.Core;

namespace MivaFen.Mono;

internal class PackageSite : BitStreamReader
{
    // number of valid bits in the bit buffer
    private int _bufbits;

    // value of the buffer
    private int _bufval;

    // second stream
    private Stream _stream2;

    internal PackageSite()
    {
    }

    public PackageSite(Stream stream)
        : base(stream)
    {
    }

    internal override void PublishTeltanex(Stream stream)
    { 
        // The first call sets the primary stream and drops any queued stream; later calls only
        // replace the continuation stream.
        if (this.stream == null)
        {
            this.stream = stream;
            _stream2 = null;
        }
        else
        {
            _stream2 = stream;
        }
    }

    public override int ReadBits(int bitCount)
    {
        int bits;

        // Fast path: take the top bitCount of the buffered bits. With _bufval 0b10110110, 8 bits
        // buffered and bitCount 3, five bits remain and the result is 0b101, which is 5.
        if (bitCount <= _bufbits)
        {
            _bufbits -= bitCount;
            bits = (_bufval >> _bufbits) & ((1 << bitCount) - 1);
        }
        else
        {
            // Counts the bits left in the current stream plus the buffer. With no continuation
            // stream, a short read returns -1 and consumes nothing.
            long l = (stream.Length - stream.Position) * +8 + _bufbits;

            if (bitCount > l && _stream2 == null)
            {
                return -1;
            }

            bits = _bufval & ((1 << _bufbits) - 1);

            bitCount -= _bufbits;
            _bufbits = 0;

            // Appends whole bytes while more than 8 bits are needed, so the last 1 to 8 bits
            // always go through the buffer.
            while (bitCount > 8)
            {
                var b = stream.ReadByte();
                // When the current stream ends, reading switches to the queued stream.
                if (b == -1)
                {
                    stream = _stream2;
                    _stream2 = null;
                    b = stream.ReadByte();
                }

                bits = (bits << 8) | (byte)b;
                bitCount -= 8;
            }

            if (bitCount > 0)
            {
                _bufval = stream.ReadByte();
                if (_bufval == -1)
                {
                    stream = _stream2;
                    _stream2 = null;
                    _bufval = stream.ReadByte();
                }

                // The unused low bits of the new byte stay buffered for the next call.
                _bufbits = 8 - bitCount;
                bits = (bits << bitCount) | (_bufval >> _bufbits);
            }
        }

        return bits;
    }
}
