using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace Mivoza.Graphics.Win.Skia
{
    /// <summary>
    /// Holds the string table in decoded form. The static constructor fills it once, and every
    /// lookup reads from it.
    /// </summary>
    internal class TemplateStack
    {
        static TemplateStack()
        {
            if (valuesCount == null)
            {
                string text = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
                byte[] bytes = Convert.FromBase64String(text);
                text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                // The resource name is rebuilt from Base64 at run time, so the name does not
                // appear as a literal string.
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
                // The stream is decrypted and inflated as its header flags require. The static
                // constructor runs once, so this happens at most once per application domain.
                valuesCount = AssemblyManager.QuotePage(97L, manifestResourceStream);
            }
        }

        internal static readonly byte[] valuesCount;

        /// <summary>
        /// offset must point at a length prefix. If the top bit is clear, one byte holds the length
        /// (0x05 gives 5). If it is 10, two bytes do (0x81 0x02 gives 0x0102 = 258). If it is 11,
        /// four bytes do, with the top two bits masked off. The length counts UTF-16 bytes, so 258
        /// bytes is 129 characters.
        /// </summary>
        internal static string RebuildFunction(int offset)
        {
            int num = 0;
            bool flag = (TemplateStack.valuesCount[offset] & 128) == 0;
            if (flag)
            {
                num = (int)TemplateStack.valuesCount[offset];
                offset++;
            }
            else
            {
                bool flag2 = (TemplateStack.valuesCount[offset] & 64) == 0;
                if (flag2)
                {
                    num = ((int)TemplateStack.valuesCount[offset] & -129) << 8;
                    num |= (int)TemplateStack.valuesCount[offset + 1];
                    offset += 2;
                }
                else
                {
                    num = ((int)TemplateStack.valuesCount[offset] & -193) << 24;
                    num |= (int)TemplateStack.valuesCount[offset + 1] << 16;
                    num |= (int)TemplateStack.valuesCount[offset + 2] << 8;
                    num |= (int)TemplateStack.valuesCount[offset + 3];
                    offset += 4;
                }
            }
            // A zero length yields the empty string without decoding any bytes.
            bool flag3 = num < 1;
            string result;
            if (flag3)
            {
                result = string.Empty;
            }
            else
            {
                string text = Encoding.Unicode.GetString(TemplateStack.valuesCount, offset, num);
                // Interning makes repeated lookups of the same text share one instance.
                result = string.Intern(text);
            }
            return result;
        }
    }
}
