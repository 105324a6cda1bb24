/*
 * Loads a byte table once from an embedded resource and reads length-prefixed UTF-16 strings from
 * it by offset.
 */
using System;
using System.IO;
using System.Reflection;

namespace MivaFen.Render.Xamarin.Android
{
    class StreamSettings
    {
        static StreamSettings()
        {
            if (lK == null)
            {
                // The resource name is stored in Base64 and decoded as UTF-8 before lookup, and
                // the resource stream is passed to ConditionSet.SortStub to fill lK.
                string id = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";
                byte[] ids = Convert.FromBase64String(id);
                id = System.Text.Encoding.UTF8.GetString(ids, 0, ids.Length);
                Stream licenseInfo = Assembly.GetExecutingAssembly().GetManifestResourceStream(id);
                lK = ConditionSet.SortStub(0x0061, licenseInfo);
            }
        }
        internal static byte[] lK;

        internal static string ReadString(int i)
        {
            int length = 0;
            // With the top bit clear the length is one byte (0 to 127), with top bits 10 it is 14
            // bits over two bytes, and with 11 it is 30 bits over four bytes; for example, 0x81
            // 0x02 gives 258.
            if ((lK[i] & 0x80) == 0)
            {
                length = lK[i];
                i++;
            }
            else if ((lK[i] & 0x40) == 0)
            {
                length = (lK[i] & ~0x80) << 8;
                length |= lK[i + 1];
                i += 2;
            }
            else
            {
                length = ((lK[i]) & ~0xC0) << 24;
                length |= (lK[i + 1]) << 16;
                length |= (lK[i + 2]) << 8;
                length |= lK[i + 3];
                i += 4;
            }
            if (length < 1) return string.Empty;
            // length counts bytes, so 258 bytes decode to 129 characters.
            string data = System.Text.Encoding.Unicode.GetString(lK, i, length);
            return data;
        }
    }
}
