using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class ProjectEventArgs
    {
        internal static readonly byte[] rootUserData;

        /// <summary>
        /// The table is loaded once, when the type is initialized, from a manifest resource whose
        /// name is stored Base64-encoded.
        /// </summary>
        static ProjectEventArgs()
        {
            if (rootUserData == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuR2RpJA==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                rootUserData = DialogDesigner.SplitAspect(97L, stream);
            }
        }

        public ProjectEventArgs()
        {
        }

        /// <summary>
        /// Offset points at a big-endian length prefix. If the top bit is clear, one byte holds 0
        /// to 127. If the top bits are 10, two bytes hold a 14-bit length. If they are 11, four
        /// bytes hold a 30-bit length. The length counts bytes of UTF-16 text: for example, 0x81
        /// 0x02 gives 258 bytes, which is 129 characters.
        /// </summary>
        internal static string SelectPage(int offset)
        {
            int length = 0;
            if ((byte)(rootUserData[offset] & 128) == 0)
            {
                length = rootUserData[offset];
                offset++;
            }
            else if ((byte)(rootUserData[offset] & 64) == 0)
            {
                length = (rootUserData[offset] & -129) << 8;
                length |= rootUserData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (rootUserData[offset] & -193) << 24;
                length |= rootUserData[offset + 1] << 16;
                length |= rootUserData[offset + 2] << 8;
                length |= rootUserData[offset + 3];
                offset += 4;
            }
            // A zero length returns an empty string without reading any text bytes.
            if (length < 1)
            {
                return string.Empty;
            }
            string text = Encoding.Unicode.GetString(rootUserData, offset, length);
            // Interning means repeated reads of the same offset share one string instance.
            return string.Intern(text);
        }
    }
}
