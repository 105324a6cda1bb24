using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class StubConverter
    {
        /// <summary>
        /// Decoded string table, built once when the type is first used.
        /// </summary>
        internal readonly static byte[] valuesEnabled;

        static StubConverter()
        {
            if (valuesEnabled == null)
            {
                string a = "WGZpbml1bS5HcmFwaGljcy5XcGYuR2RpJA==";
                byte[] b = Convert.FromBase64String(a);
                a = Encoding.UTF8.GetString(b, 0, b.Length);

                Stream c = Assembly.GetExecutingAssembly().GetManifestResourceStream(a);
                valuesEnabled = ImageLayout.Build(97, c);
            }
        }

        /// <summary>
        /// Reads a string at a byte offset. A length prefix of 1, 2 or 4 bytes is chosen by the top
        /// two bits of the first byte, e.g. 0x81 0x02 gives length 0x0102 = 258.
        /// </summary>
        internal static string ViewDomain(int valuesEnabled)
        {
            int a = 0;
            if ((StubConverter.valuesEnabled[valuesEnabled] & (int)128) == (int)(0))
            {

                a = StubConverter.valuesEnabled[valuesEnabled];
                valuesEnabled++;
            }
            else
            {
                if ((StubConverter.valuesEnabled[valuesEnabled] & 64) == 0)
                {
                    a = (StubConverter.valuesEnabled[valuesEnabled] & ~(128 + 64)) << 8;
                    a |= StubConverter.valuesEnabled[valuesEnabled + 1];
                    valuesEnabled += 2;
                }
                else
                {
                    a = (StubConverter.valuesEnabled[valuesEnabled] & ~(128 + 64)) << 24;
                    a |= StubConverter.valuesEnabled[valuesEnabled + 1] << 16;
                    a |= StubConverter.valuesEnabled[valuesEnabled + 2] << 8;
                    a |= StubConverter.valuesEnabled[valuesEnabled + 3];
                    valuesEnabled += 4;
                }
            }
            // A zero length yields an empty string without touching the bytes that follow.
            if (a < 1)
            {
                return string.Empty;
            }


            // The length counts bytes of UTF-16 text, so it should be even.
            string b = Encoding.Unicode.GetString(StubConverter.valuesEnabled, valuesEnabled, a);
            // Interning makes repeated reads of the same entry share one instance.
            return string.Intern(b);
        }
    }
}
