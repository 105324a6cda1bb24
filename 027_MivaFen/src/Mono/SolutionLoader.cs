/*
 * Reads big-endian 16- and 32-bit integers, signed and unsigned, from the base stream through an
 * 8-byte scratch buffer.
 */
using System.IO;

namespace MivaFen.Mono;

internal class SolutionLoader : SelectionList
{
    private readonly byte[] _buffer;

    internal SolutionLoader(Stream stream)
        : base(stream)
    {
        _buffer = new byte[8];
    }

    /// <summary>
    /// Loops because Read may return fewer bytes than asked. It throws EndOfStreamException if the
    /// stream ends before count bytes arrive.
    /// </summary>
    private void ReadFully(int count)
    {
        int offset = 0;
        while (offset < count)
        {
            int read = pathEnabled.Read(_buffer, offset, count - offset);
            if (read <= 0)
            {
                throw new EndOfStreamException();
            }
            offset += read;
        }
    }

    internal override short SplitImage()
    {
        ReadFully(2);
        // The first byte is the high byte, so 0x12, 0x34 gives 0x1234. The short cast turns 0xFF,
        // 0xFF into -1.
        return (short)(_buffer[1] + (_buffer[0] * 256));
    }

    internal override ushort PublishTeltanex()
    {
        ReadFully(2);
        return (ushort)(_buffer[1] + (_buffer[0] * 256));
    }

    internal override int DisposeSelection()
    {
        ReadFully(4);
        return _buffer[3] + (_buffer[2] * 256) + (_buffer[1] * 256 * 256) + (_buffer[0] * 256 * 256 * 256);
    }

    internal override uint PublishBitmap()
    {
        ReadFully(4);
        // Casting each byte to uint keeps values of 0x80000000 and above as large unsigned
        // numbers.
        return _buffer[3] + ((uint)_buffer[2] * 256) + ((uint)_buffer[1] * 256 * 256) + ((uint)_buffer[0] * 256 * 256 * 256);
    }
}
