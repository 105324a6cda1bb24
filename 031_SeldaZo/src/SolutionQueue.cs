/*
 * Loads a byte table once from a resource embedded in the executing assembly, then reads
 * length-prefixed UTF-16 strings from it by byte offset. The static constructor fills fontToken
 * before JoinBuilder can run, so every lookup reads the same shared array.
 */
using System;
using System.Text;
namespace SeldaZo
{
    internal class SolutionQueue
    {
        internal readonly static byte[] fontToken;
        static SolutionQueue()
        {

            if (fontToken == null)
            {
                string from_base64 = "WGZpbml1bS5QZGYuUmVuZGVyLldwZiQ=";
                // The resource name is stored as Base64 of UTF-8 text and is decoded back to a
                // string before the lookup.
                byte[] from_base64_bytes = Convert.FromBase64String(from_base64);
                from_base64 = Encoding.UTF8.GetString(from_base64_bytes, 0, from_base64_bytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(from_base64);

                // The table is whatever VectorSite.ChangeWindow returns for the value 97 and the
                // resource stream.
                fontToken = VectorSite.ChangeWindow(97, stream);
            }

        }
        internal static string JoinBuilder(int offset)
        {
            // The length prefix takes one, two or four bytes. A clear top bit gives a 7-bit
            // length, leading bits 10 give 14 bits, and leading bits 11 give 30 bits. For example,
            // 0x81 0x00 gives (1 << 8) | 0 = 256, and offset moves past both bytes.
            int len;
            if ((SolutionQueue.fontToken[offset] & 0x80) == 0)
            {
                len = SolutionQueue.fontToken[offset];
                offset += 1;
            }
            else if ((SolutionQueue.fontToken[offset] & 0x40) == 0)
            {
                len = (SolutionQueue.fontToken[offset] & 0x7f) << 8;
                len |= SolutionQueue.fontToken[offset + 1];
                offset += 2;
            }
            else
            {
                len = (SolutionQueue.fontToken[offset] & 0x3f) << 24;
                len |= SolutionQueue.fontToken[offset + 1] << 16;
                len |= SolutionQueue.fontToken[offset + 2] << 8;
                len |= SolutionQueue.fontToken[offset + 3];
                offset += 4;
            }

            if (len < 1)
            {
                return string.Empty;
            }
            else
            {
                // len counts bytes, so a 256-byte entry yields 128 characters; interning lets
                // equal entries share one instance.
                string text = Encoding.Unicode.GetString(SolutionQueue.fontToken, offset, len);

                return string.Intern(text);
            }
        }
    }
}
