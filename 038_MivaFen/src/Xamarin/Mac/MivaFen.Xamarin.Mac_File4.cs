/*
 * Reads big-endian integers from the inherited childData stream into one reused 8-byte buffer, of
 * which at most four bytes are used. Bytes are combined with the most significant byte first.
 */
using System.Runtime.CompilerServices;
using System.IO;
using System.Security.Cryptography;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    class SymbolList : TextFileInfo
    {
        byte[] buffer;

        internal SymbolList(Stream source)
            : base(source)
        {
            buffer = new byte[8];
        }

        internal override short OpenDrive()
        {
            int iResult = childData.Read(buffer, 0, 2);

            // Bytes 0x01 0x02 give 258. Bytes 0xFF 0xFE give 65534, which the short cast turns
            // into -2.
            return (short)(buffer[1] + (buffer[0] * 256));
        }

        internal override ushort PrintBookmark()
        {
            int iResult = childData.Read(buffer, 0, 2);

            return (ushort)(buffer[1] + (buffer[0] * 256));
        }

        internal override int RebuildRegistry()
        {
            int iResult = childData.Read(buffer, 0, 4);

            // The four bytes are weighted from 256 cubed down to 1, so 0x00 0x00 0x01 0x00 gives
            // 256. Int arithmetic wraps to a negative value when the first byte is 0x80 or more.
            return buffer[3] + (buffer[2] * 256) + (buffer[1] * 256 * 256) + (buffer[0] * 256 * 256 * 256);
        }

        internal override uint RemoveEditor()
        {
            int iResult = childData.Read(buffer, 0, 4);

            return buffer[3] + (buffer[2] * 256U) + (buffer[1] * 256U * 256U) + (buffer[0] * 256U * 256U * 256U);
        }
    }
}
