/*
 * Loads a byte table once per process and reads length-prefixed strings out of it. The static
 * constructor decodes a resource name, opens that manifest resource from the executing assembly
 * and hands the stream to SolutionSerializer.ExtractControl, keeping the returned bytes.
 * EnableVector then reads a variable-width byte count at an offset and decodes that many bytes as
 * UTF-16 into an interned string.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class MethodConverter
    {
        internal static readonly byte[] activeVersion;

        static MethodConverter()
        {
            if (activeVersion == null)
            {
                byte[] array = System.Convert.FromBase64String("WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==");
                string name = System.Text.Encoding.UTF8.GetString(array, 0, array.Length);
                System.IO.Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                activeVersion = SolutionSerializer.ExtractControl(97L, manifestResourceStream);
            }
        }

        internal static string EnableVector(int offset)
        {
            int length = 0;
            // The top bits of the first byte pick the prefix width: 0xxxxxxx is a one-byte count,
            // 10xxxxxx adds one more byte and 11xxxxxx adds three more. For example, 0x81 0x00
            // gives (0x01 << 8) | 0x00 = 256.
            if ((activeVersion[offset] & 0x80) == 0)
            {
                length = activeVersion[offset];
                offset++;
            }
            else if ((activeVersion[offset] & 0x40) == 0)
            {
                length = ((activeVersion[offset] & -129) << 8);
                length |= activeVersion[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((activeVersion[offset] & -193) << 24);
                length |= activeVersion[offset + 1] << 16;
                length |= activeVersion[offset + 2] << 8;
                length |= activeVersion[offset + 3];
                offset += 4;
            }
            // A zero count yields the empty string, and Unicode.GetString is never called.
            if (length < 1)
            {
                return string.Empty;
            }
            // The count is in bytes, not characters, so a count of 10 decodes 5 UTF-16 characters.
            string text = System.Text.Encoding.Unicode.GetString(activeVersion, offset, length);
            return string.Intern(text);
        }
    }
}
