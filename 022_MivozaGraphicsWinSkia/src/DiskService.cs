/*
 * Loads one embedded manifest resource in the static constructor and decodes it through
 * WindowTree.ResolveStream into a byte table. IncreaseFunction then returns strings from that
 * table by offset, where each string is stored as a variable-length byte count followed by UTF-16
 * text.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace Mivoza.Graphics.Win.Skia
{
    internal class DiskService
    {
        internal static readonly byte[] uriToken;

        static DiskService()
        {
            if (DiskService.uriToken == null) 
            {
                var func = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
                var temp = System.Convert.FromBase64String(func);
                        
                func = System.Text.Encoding.UTF8.GetString(temp, 0, temp.Length);

                Stream uriFactory = System.Reflection.Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream(func);

                DiskService.uriToken = WindowTree.ResolveStream(97L, uriFactory);
            }
        }


        internal static string IncreaseFunction(int uriToken) 
        {
            int num = 0;

            // The length prefix is one, two or four bytes long, chosen by the top bits of the
            // first byte: 0xxxxxxx is a one-byte length, 10xxxxxx adds one more byte, and 11xxxxxx
            // adds three more.
            if ((DiskService.uriToken[uriToken] & 0x80) == 0)
            {
                num = DiskService.uriToken[uriToken];
                uriToken++;
            }
            else if ((DiskService.uriToken[uriToken] & 64) == 0)
            {
                // Masking with -129 clears bit 7, so the bytes 0x81 0x04 give (0x01 << 8) | 0x04 =
                // 260 bytes of text.
                num = ((DiskService.uriToken[uriToken] & -129) << 8);
                num |= DiskService.uriToken[uriToken + 1];
                uriToken += 2;
            }
            else
            {
                // Masking with -193 clears bits 7 and 6, leaving the low six bits as the top byte
                // of the 32-bit length.
                num = ((DiskService.uriToken[uriToken] & -193) << 24);
                num |= (DiskService.uriToken[uriToken + 1] << 16);
                num |= (DiskService.uriToken[uriToken + 2] << 8);
                num |= DiskService.uriToken[uriToken + 3];
                uriToken += 4;
            }

            if (num < 1)
            {
                return string.Empty;
            }

            // The length counts bytes, not characters, because Encoding.Unicode is UTF-16.
            // Interning makes repeated lookups of one offset share a single string instance.
            var text = System.Text.Encoding.Unicode.GetString(DiskService.uriToken, uriToken, num);
            return string.Intern(text);
        }
    }
}
