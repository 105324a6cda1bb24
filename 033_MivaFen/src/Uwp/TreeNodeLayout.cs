/*
 * Holds one LZW-style string entry: prefix code, string length, last byte and first byte. Each
 * value is reached through a property that reads or writes its field with no checks.
 */
namespace MivaFen.Uwp
{
    internal class TreeNodeLayout
    {
        private int prefix;

        /// <summary>
        /// As a ushort, the length can hold 0 to 65535.
        /// </summary>
        private ushort length;

        private byte suffix;

        private byte firstByte;

        internal TreeNodeLayout()
        {
        }

        internal int Prefix
        {
            get
            {
                return prefix;
            }
            set
            {
                prefix = value;
            }
        }

        internal ushort Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        internal byte Suffix
        {
            get
            {
                return suffix;
            }
            set
            {
                suffix = value;
            }
        }

        internal byte FirstByte
        {
            get
            {
                return firstByte;
            }
            set
            {
                firstByte = value;
            }
        }
    }
}
