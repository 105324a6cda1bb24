using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class StoreList
    {
        internal static byte[] optionsToken;
        static StoreList()
        {
            if (StoreList.optionsToken == null)
            {
                String s1 = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uaU9TJA==";
                byte[] b1 = Convert.FromBase64String(s1);
                s1 = System.Text.Encoding.UTF8.GetString(b1, 0, b1.Length);
                System.IO.Stream sr1 =
                    System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(s1);
                StoreList.optionsToken = TextFileConverter.RemoveGroup(97L, sr1);
            }
        }

        internal static string ChangeDomain(int optionsToken)
        {
            int endPoint = 0;
            // A byte below 128 is itself the length, 0 to 127.
            if ((StoreList.optionsToken[optionsToken] & 128) == 0)
            {
                endPoint = StoreList.optionsToken[optionsToken];
                ++optionsToken;
            }
            else if ((StoreList.optionsToken[optionsToken] & 64) == 0)
            {
                // Two-byte prefix when the top bits are 10: the low 14 bits give the length, up to
                // 16383. For example, 0x81 0x02 gives (1 << 8) | 2 = 258 bytes.
                endPoint = (int)(StoreList.optionsToken[optionsToken] & ~128) << 8;
                endPoint |= (int)StoreList.optionsToken[optionsToken + 1];
                optionsToken += 2;
            }
            else
            {
                // Four-byte prefix when the top bits are 11: the low 30 bits of the four bytes
                // give the length, big-endian.
                endPoint = (int)(StoreList.optionsToken[optionsToken] & ~192) << 24;
                endPoint |= (int)StoreList.optionsToken[optionsToken + 1] << 16;
                endPoint |= (int)StoreList.optionsToken[optionsToken + 2] << 8;
                endPoint |= (int)StoreList.optionsToken[optionsToken + 3];
                optionsToken += 4;
            }
            // A zero length returns an empty string without reading any text bytes.
            if (endPoint < 1)
                return String.Empty;
            // The prefix counts bytes, not characters, so 258 bytes decode to 129 UTF-16
            // characters.
            String resourceAttachment = System.Text.Encoding.Unicode.GetString(
                StoreList.optionsToken, optionsToken, endPoint);
            return resourceAttachment;
        }
    }
}
