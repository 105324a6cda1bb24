/*
 * Loads a byte table once from an embedded assembly resource and reads strings out of it. Each
 * string sits at a caller-given offset as a length prefix followed by UTF-16 bytes. The static
 * constructor fills the table before any read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class TextFileContext
    {
        static TextFileContext()
        {
            if (userDataAvailable == null)
            {
                string n = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                byte[] d = Convert.FromBase64String(n);
                n = Encoding.UTF8.GetString(d,0,d.Length);
                // The resource name comes from Base64 text, and the stream and 97L go to
                // OutlineInvoker.ProcessBuilder, whose result becomes the table.
                Stream c = Assembly.GetExecutingAssembly().GetManifestResourceStream(n);
  userDataAvailable = OutlineInvoker.ProcessBuilder(97L, c);
            }
        }
        
          internal static readonly byte[] userDataAvailable;

        internal static string CloneMenu(int userDataAvailable)
        {
            int b = 0;

            // If the high bit is clear, the prefix is one byte (0–127). If the top bits are 10, it
            // is two bytes with 14 value bits, and 11 means four bytes with 30 value bits. For
            // example, 0x81 0x02 gives 258.
            if ((TextFileContext.userDataAvailable[userDataAvailable] & 0x80) == 0)
            {
                b = TextFileContext.userDataAvailable[userDataAvailable];
                userDataAvailable++;
            }
            else if ((TextFileContext.userDataAvailable[userDataAvailable] & 0x40) == 0)
            {
                b = (TextFileContext.userDataAvailable[userDataAvailable] & ~0x80) << 8;
                b |= TextFileContext.userDataAvailable[userDataAvailable + 1];

                userDataAvailable += 2;
            }
            else
            {
                b = (TextFileContext.userDataAvailable[userDataAvailable] & ~0xC0) << 24;
                b |= TextFileContext.userDataAvailable[userDataAvailable + 1] << 16;
                b |= TextFileContext.userDataAvailable[userDataAvailable + 2] << 8;
                b |= TextFileContext.userDataAvailable[userDataAvailable + 3];

                userDataAvailable += 4;
            }
            // The prefix counts bytes, not characters, so 258 bytes give 129 characters.
            if (b < 1)
                return string.Empty;
            string a = Encoding.Unicode.GetString(TextFileContext.userDataAvailable, userDataAvailable, b);
            return string.Intern(a);
        }
    }
}
