/*
 * Serves length-prefixed UTF-16 strings by byte offset from a table loaded once, in the static
 * constructor, from an embedded resource. The constructor runs before the first OpenNode call,
 * including the one made when SolutionInvoker sets up its fields.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Таблиця рядків із вбудованого ресурсу.
    /// </summary>
    internal class TemplateDesigner
    {
        internal static byte[] versionCache;

        static TemplateDesigner()
        {
            if (versionCache == null)
            {
                // The resource name is stored Base64-encoded and is turned back into UTF-8 text
                // before the lookup.
                string programKey = @"WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";
                byte[] iterator = System.Convert.FromBase64String(programKey);
                programKey = System.Text.Encoding.UTF8.GetString(iterator, 0, iterator.Length);

                Stream output = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(programKey);
                // ServerDictionary.FreeDialog drops a three-byte header, reads a mask byte, and
                // inverts the remaining bytes when bit 0x20 of the inverted mask is set.
                versionCache = ServerDictionary.FreeDialog(0x61, output);
            }
        }

        /// <summary>
        /// Reads a length prefix at byte offset structure: top bit clear gives 7 bits in one byte,
        /// bits 10 give 14 bits over two bytes, bits 11 give 30 bits over four. That many bytes
        /// follow as UTF-16LE, so 0x06 at offset 4 yields three characters from bytes 5 to 10; a
        /// zero length gives an empty string.
        /// </summary>
        internal static string OpenNode(int structure)
        {
            int x = 0;

            // Формат кодування Condensed
            // Bit 7 = 0
            // число не може бути більше 7 біт (127)
            if ((versionCache[structure] & 0x80) == 0)
            {
                x = versionCache[structure];
                structure++;
            }
            // Bit 7 = 1
            // Bit 6 = 0
            else if ((versionCache[structure] & 0x40) == 0)
            {
                x = (versionCache[structure] & 0x7F) << 8;
                x |= versionCache[structure + 1];
                structure += 2;
            }
            // Bit 7 = 1
            // Bit 6 = 1
            else
            {
                x = (versionCache[structure] & 0x3F) << 24;
                x |= versionCache[structure + 1] << 16;
                x |= versionCache[structure + 2] << 8;
                x |= versionCache[structure + 3];
                structure += 4;
            }

            if (x < 1)
            {
                return string.Empty;
            }

            string description = Encoding.Unicode.GetString(versionCache, structure, x);
            return description;
        }
    }
}
