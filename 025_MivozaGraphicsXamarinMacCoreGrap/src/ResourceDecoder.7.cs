using System;
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class ResourceDecoder
    {
        // Reads the data of an embedded resource, inverting its bytes when the header flag asks for it
        internal static byte[] Decode(long check, Stream stream)
        {
            // Skip the first 3 bytes
            for (var i = 1; i < 4; i++)
            {
                int flagVal = stream.ReadByte();
            }

            // Read a single byte, which holds the flags
            var bitToUnflip = (UInt16)stream.ReadByte();

            // Flip the bits on the byte
            bitToUnflip = (UInt16)(~bitToUnflip);

            // Read the rest of the bytes
            var buffer = new Byte[stream.Length - stream.Position];
            // Assumes one Read call returns the whole remainder and that the stream is seekable
            // for Length.
            stream.Read(buffer, 0, buffer.Length);

            // Unflip the bits if the 0x20 flag is set
            if ((bitToUnflip & 0x20) != 0)
            {
                for (var i = 0; i < buffer.Length; ++i)
                    buffer[i] = (byte)(~buffer[i]);
            }

            return buffer;
        }
    }
}
