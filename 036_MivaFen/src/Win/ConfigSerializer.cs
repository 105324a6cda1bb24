/*
 * One LZW table entry. Its string is its parent code's string plus a last byte, and the length and
 * first byte are cached so the decoder can add entries and size its output without walking the
 * chain.
 */
namespace MivaFen.Win
{
    internal class ConfigSerializer
    {
        private int parentCode;
        private ushort length;

        private byte lastByte;
        private byte firstByte;

        internal ConfigSerializer()
        {

        }

        internal int SelectSolution
        {
            get { return parentCode; }
            set { parentCode = value; }
        }

        internal ushort DisconnectMemory
        {
            get { return length; }
            set { length = value;}
        }
        internal byte GenerateToolbar
        {
            get { return lastByte; }
            set { lastByte = value; }
        }
        internal byte FindTemplate
        {
            get { return firstByte; }
            set { firstByte = value; }
        }
    }
}
