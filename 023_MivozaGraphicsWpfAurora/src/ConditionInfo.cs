/*
 * Loads a byte table once, in the static constructor, from an embedded manifest resource whose
 * name is held Base64-encoded. ResolveXmlFile reads a length-prefixed UTF-16 string from that
 * table at a given offset and interns it. The length prefix takes 1, 2 or 4 bytes, chosen by the
 * top two bits of its first byte.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ConditionInfo
    {
        internal static readonly byte[] nextValues;

        static ConditionInfo()
        {
            if (nextValues == null)
            {
                string text = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                byte[] bytes = System.Convert.FromBase64String(text);
                text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
                nextValues = ProjectSettings.OpenCondition(97L, stream);
            }
        }

        internal static string ResolveXmlFile(int offset)
        {
            int num = 0;

            // Top bit clear: the byte itself is the length, 0 to 127.
            if ((ConditionInfo.nextValues[offset] & 0x80) == 0)
            {
                num = ConditionInfo.nextValues[offset];
                offset++;
            }
            else if ((ConditionInfo.nextValues[offset] & 0x40) == 0)
            {
                // Bits 10: a 14-bit length over two bytes. For example, 0x81 0x02 gives
                // (0x01<<8)|0x02 = 258.
                num = (ConditionInfo.nextValues[offset] & ~0x80) << 8;
                num |= ConditionInfo.nextValues[offset + 1];
                offset += 2;
            }
            else
            {
                // Bits 11: a 30-bit length over four bytes.
                num = (ConditionInfo.nextValues[offset] & ~0xC0) << 24;
                num |= ConditionInfo.nextValues[offset + 1] << 16;
                num |= ConditionInfo.nextValues[offset + 2] << 8;
                num |= ConditionInfo.nextValues[offset + 3];
                offset += 4;
            }

            if (num < 1)
            {
                return string.Empty;
            }

            // num counts bytes, not characters; a prefix of 0x0A gives 10 bytes, which is 5 UTF-16
            // characters.
            string text = Encoding.Unicode.GetString(ConditionInfo.nextValues, offset, num);
            return string.Intern(text);
        }
    }
}
