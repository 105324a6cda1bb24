/*
 * Reads integers in little-endian byte order from the stream held by the ProcessOptions base,
 * using one 8-byte scratch buffer that every call reuses. Each read takes 2 or 4 bytes and
 * combines them lowest byte first, so 0x34 0x12 gives 0x1234.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ToolbarConverter : ProcessOptions
    {
        private byte[] keywordsAvailable;

        internal ToolbarConverter(Stream keywordsAvailable)
            : base(keywordsAvailable)
        {
            this.keywordsAvailable = new byte[8];
        }

        internal override short ReduceDialog()
        {
            int result = this.lastUserData.Read(keywordsAvailable, 0, 2);

            // The cast to short wraps around, so the bytes 0xFF 0xFF give -1.
            return (short)(keywordsAvailable[0] + (keywordsAvailable[1] * 256));
        }

        internal override ushort InsertBookmark()
        {
            int result = this.lastUserData.Read(keywordsAvailable, 0, 2);

            return (ushort)(keywordsAvailable[0] + (keywordsAvailable[1] * 256));
        }

        internal override int CloneClient()
        {
            int result = this.lastUserData.Read(keywordsAvailable, 0, 4);

            return (keywordsAvailable[0] + (keywordsAvailable[1] * 256) + (keywordsAvailable[2] * 256 * 256) + (keywordsAvailable[3] * 256 * 256 * 256));
        }

        internal override uint SortVector()
        {
            int result = this.lastUserData.Read(keywordsAvailable, 0, 4);

            // Multiplying by uint constants keeps the top byte unsigned, so 0xFF in the last
            // position yields values above int.MaxValue.
            return (uint)(keywordsAvailable[0] + (keywordsAvailable[1] * 256u) + (keywordsAvailable[2] * 256u * 256u) + (keywordsAvailable[3] * 256u * 256u * 256u));
        }
    }
}
