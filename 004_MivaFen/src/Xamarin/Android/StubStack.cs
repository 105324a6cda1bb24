/*
 * Turns strings into bytes, two per UTF-16 char with the high byte first, and exposes two shared
 * instances that differ only in the vertical flag. The string overload sizes a buffer and hands it
 * to the buffer overload, while the other overrides return fixed or wrapped values.
 */
namespace MivaFen.Xamarin.Android
{
    internal class StubStack : EmulatorStack
    {
        internal StubStack(bool vertical) : base()
        {
            isVertical = vertical;
        }

        private static StubStack horizontalInstance = new StubStack(false);
        private static StubStack verticalInstance = new StubStack(true);

        internal override int SortContext(char character)
        {
            // Every character gets -1, whatever its value.
            return -1;
        }

        internal override char[] SearchView(int code)
        {
            // The int is cast to char, so only its low 16 bits remain: 0x10041 yields 'A'.
            return new char[] { (char)code };
        }

        internal override byte[] AttachAspect(string text)
        {
            byte[] bytes = null;

            if (text != null)
            {
                // Two bytes per char fills this buffer exactly from offset 0, and null text
                // returns null without allocating.
                bytes = new byte[(text.Length * 2)];
                AttachAspect(text, bytes, 0);
            }

            return bytes;
        }

        internal override int AttachAspect(string text, byte[] buffer, int offset)
        {
            int written = 0;

            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                   int code = text[i];

                   // 'é' (0x00E9) writes 0x00 then 0xE9, and the buffer needs offset + 2 * Length
                   // bytes or indexing throws.
                   buffer[(offset + (2 * i))] = (byte)((code >> 8) & 0xFF);
                   buffer[(offset + (2 * i) + 1)] = (byte)(code & 0xFF);
                }

                written = (text.Length * 2);
            }

            return written;
        }

        internal override string SplitTeltanex(byte[] bytes, int offset, int count)
        {
            // Returns null for any bytes, offset or count.
            return null;
        }

        internal static StubStack NavigateDrive
        {
            get
            {
                return horizontalInstance;
            }
        }

        internal static StubStack FreeConfig
        {
            get
            {
                return verticalInstance;
            }
        }
    }
}
