/*
 * Holds one LzwFilter dictionary entry: the code of its prefix string (-1 for single bytes), its
 * length, and its first and last bytes, all exposed through properties under other names.
 */
namespace MivaFen.Mono
{
    #region DeviceStack Class
    internal class DeviceStack
    {
        internal DeviceStack()
        {
        }

        internal int AddOutline { get => this.prefixCode; set => this.prefixCode = value; }

        internal ushort ListPage { get => this.length; set => this.length = value; }

        internal byte DisconnectFile { get => this.lastByte; set => this.lastByte = value; }

        internal byte DisposeMethod { get => this.firstByte; set => this.firstByte = value; }

        private int prefixCode;

        private ushort length;

        private byte lastByte;

        private byte firstByte;
    }
    #endregion
}
