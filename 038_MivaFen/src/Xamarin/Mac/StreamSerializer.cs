/*
 * Serializes strings as two bytes per character, high byte first. One shared instance exists for
 * horizontal writing and one for vertical, chosen only by the flag passed to the constructor.
 * Decoding bytes back to text returns null, and no character maps to a code.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class StreamSerializer : EmulatorService
    {
        static StreamSerializer horizontalSerializer = new StreamSerializer(false);
        static StreamSerializer verticalSerializer = new StreamSerializer(true);

        internal StreamSerializer(bool isVertical)
        {
            this.isVertical = isVertical;
        }

        internal override int ToggleForm(char adapterName)
        {
            // Every character gives -1, whatever it is.
            return -1;
        }

        internal override char[] AllocateResource(int nameValue)
        {
            // The code is cast straight to one char, so 0x41 gives "A".
            return new char[] { (char)nameValue };
        }

        internal override byte[] AllocateReference(string stringValue)
        {
            byte[] buffer = null;

            if (stringValue != null)
            {
                // Two bytes are reserved per character. A null string gives a null buffer rather
                // than an empty one.
                buffer = new byte[stringValue.Length * 2];
                AllocateReference(stringValue, buffer, 0);
            }

            return buffer;
        }

        internal override int AllocateReference(string stringValue, byte[] buffer, int offset)
        {
            int length = 0;

            if (stringValue != null)
            {
                int index = 0;

                while (index < stringValue.Length)
                {
                    int code = (int)stringValue[index];
                    // The high byte goes first. 'A' (0x0041) is written as 0x00, then 0x41.
                    buffer[offset + 2 * index] = (byte)((code >> 8) & 0xFF);
                    buffer[offset + 2 * index + 1] = (byte)(code & 0xFF);
                    index++;
                }

                // The caller's buffer must hold offset plus twice the string length. The count of
                // bytes written is returned, and it is 0 for null.
                length = stringValue.Length * 2;
            }

            return length;
        }

        internal override string EnableMemory(byte[] data, int start, int count)
        {
            // No decoding is done; any input gives null.
            return null;
        }

        internal static StreamSerializer BuildConnection
        {
            get
            {
                return horizontalSerializer;
            }
        }

        internal static StreamSerializer ReduceMenu
        {
            get
            {
                return verticalSerializer;
            }
        }
    }
}
