using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class GroupConverter
    {
        /// <summary>
        /// Decoded string table; every offset passed to ExtractEditor points into this array.
        /// </summary>
        internal readonly static byte[] lastPropStore;

        static GroupConverter()
        {
            if (GroupConverter.lastPropStore == null)
            {
                System.Text.StringBuilder resourceStringBuilder = new StringBuilder();
                resourceStringBuilder.Append(@"WGZpbml1bS5HcmFwaGljcy5XcGYuR2RpJA==");
                var arguments6 = System.Convert.FromBase64String(resourceStringBuilder.ToString());
                resourceStringBuilder.Clear();
                resourceStringBuilder.Append(System.Text.Encoding.UTF8.GetString(arguments6, 0, arguments6.Length));
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceStringBuilder.ToString());
                // Loaded once per type, before any string lookup can run.
                GroupConverter.lastPropStore = DialogSite.LoadSolution(97L, resourceStream);
            }
        }

        /// <summary>
        /// Reads a big-endian length prefix at offset: high bit clear means one byte (0..127), bits
        /// 10 mean two bytes with 14 bits of length, bits 11 mean four bytes. The length counts
        /// bytes of UTF-16 text.
        /// </summary>
        internal static string ExtractEditor(int offset)
        {
            int index = 0;
            if ((GroupConverter.lastPropStore[offset] & 128) == 0)
            {
                index = GroupConverter.lastPropStore[offset];
                offset += 1;
            }
            else if ((GroupConverter.lastPropStore[offset] & 64) == 0)
            {
                index = ((GroupConverter.lastPropStore[offset] & (-129)) << 8);
                index |= GroupConverter.lastPropStore[offset + 1];
                offset += 2;
            }
            else
            {
                index = ((GroupConverter.lastPropStore[offset] & (-193)) << 24);
                index |= (GroupConverter.lastPropStore[offset + 1] << 16);
                index |= (GroupConverter.lastPropStore[offset + 2] << 8);
                index |= GroupConverter.lastPropStore[offset + 3];
                offset += 4;
            }

            // A zero length yields an empty string without decoding.
            if (index < 1)
            {
                return string.Empty;
            }

            string resultString = System.Text.Encoding.Unicode.GetString(GroupConverter.lastPropStore, offset, index);
            // Interning makes repeated lookups of the same offset share one instance.
            return string.Intern(resultString);
        }
    }
}
