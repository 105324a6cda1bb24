/*
 * Loads a byte table once from an embedded resource, whose name is held in Base64, through
 * PaneSettings, and returns length-prefixed UTF-16 strings found at given offsets in it.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Skia
{
    internal class TeltanexInvoker
    {
        static TeltanexInvoker()
        {
            if (TeltanexInvoker.stringTable is null)
            {
                string s = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
                byte[] base64Str = System.Convert.FromBase64String(s);
                s = Encoding.UTF8.GetString(base64Str, 0, base64Str.Length); 

                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
                   
                TeltanexInvoker.stringTable =  PaneSettings.ReadResource(97L, manifestResourceStream);
            }
        }

        internal static readonly byte[] stringTable;
        /// <summary>
        /// The prefix is one byte (0–127) when the top bit is clear, two bytes with 14 value bits
        /// when it starts 10, else four bytes with 30 value bits; bytes 0x81 0x04 give (0x01
        /// &lt;&lt; 8) | 0x04 = 260 bytes, that is 130 characters.
        /// </summary>
        internal static string ConnectActivity(int offset)
        {
            int index = 0;
            if (((int)TeltanexInvoker.stringTable[offset] & 0x80) == 0)
            {
                index = (int)TeltanexInvoker.stringTable[offset];
                ++offset;
            }
            else if (((int)TeltanexInvoker.stringTable[offset] & 0x40) == 0)
            {
                index = ((int)TeltanexInvoker.stringTable[offset] & ~0x80) << 8;
                index = index | (int)TeltanexInvoker.stringTable[offset + 1];
                offset += 2;
            }
            else
            {
                index = ((int)TeltanexInvoker.stringTable[offset] & ~0xc0) << 24;
                index = index | ((int)TeltanexInvoker.stringTable[offset + 1] << 16);
                index = index | ((int)TeltanexInvoker.stringTable[offset + 2] << 8);
                index = index | (int)TeltanexInvoker.stringTable[offset + 3];
                offset += 4;
            }
            if (index < 1)
                return string.Empty;
            // The prefix counts bytes, not characters; interning makes repeated lookups of one
            // offset return the same string instance.
            string s = Encoding.Unicode.GetString(TeltanexInvoker.stringTable, offset, index);
            return string.Intern(s);
        }


    }
}
