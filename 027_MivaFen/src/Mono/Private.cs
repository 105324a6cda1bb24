/*
 * Provides a pass-through encoder that writes each UTF-16 code unit of a string as two big-endian
 * bytes, with shared horizontal and vertical instances. IconInfo derives from it only to hold its
 * own pair of instances. NavigateLine returns null for any input, and UncheckGroup returns -1 for
 * every character.
 */
namespace MivaFen.Mono
{
    internal class ViewContext : ActivatorToken
    {
        internal ViewContext(bool vertical) : base()
        {
            isVertical = vertical;
        }

        static ViewContext horizontalInstance = new ViewContext(false);
        static ViewContext verticalInstance = new ViewContext(true);

        internal override int UncheckGroup(char character)
        {
            return -1;
        }

        internal override char[] FindPlugin(int code)
        {
            // The cast keeps only the low 16 bits, so a code above 0xFFFF is truncated to a single
            // char.
            return new char[] { (char)code };
        }

        internal override byte[] DisableDevice(string text)
        {
            byte[] bytes = null;

            if (text != null)
            {
                // Two bytes per char; null text returns null rather than an empty array.
                bytes = new byte[text.Length * 2];
                DisableDevice(text, bytes, 0);
            }

            return bytes;
        }

        /// <summary>
        /// The caller's buffer needs offset + 2 * text.Length bytes of room; null text writes
        /// nothing and returns 0.
        /// </summary>
        internal override int DisableDevice(string text, byte[] buffer, int offset)
        {
            int length = 0;

            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    int charCode = (int)text[i];

                    // High byte first: 'A' (0x0041) is written as 0x00 then 0x41.
                    buffer[offset + 2 * i + 0] = (byte)((charCode >> 8) & 0xFF);
                    buffer[offset + 2 * i + 1] = (byte)(charCode & 0xFF);
                }

                length = text.Length * 2;
            }

            return length;
        }

        internal override string NavigateLine(byte[] data, int offset, int count)
        {
            return null;
        }

        internal static ViewContext NavigatePage { get { return horizontalInstance; } }

        internal static ViewContext CleanSolution { get { return verticalInstance; } }

    }

    internal class IconInfo : ViewContext
    {

        internal IconInfo(bool vertical) : base(vertical)
        {
        }

        static IconInfo horizontalIconInstance = new IconInfo(false);
        static IconInfo verticalIconInstance = new IconInfo(true);

        internal static IconInfo SortBuilder { get { return horizontalIconInstance; } }

        internal static IconInfo ClearServer { get { return verticalIconInstance; } }
    }

}
