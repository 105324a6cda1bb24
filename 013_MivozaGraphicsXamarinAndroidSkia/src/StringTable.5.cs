/*
 * Loads a byte table once, in the static constructor, from a manifest resource whose name is
 * stored as Base64-encoded UTF-8. ResourceDecoder reads that resource. GetString then reads
 * length-prefixed UTF-16 strings at a byte offset in the table.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	class StringTable
	{
		internal static byte[] stringData;
		static StringTable()
		{
			if (stringData == null)
			{
				string s = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ=";
				byte[] l = Convert.FromBase64String(s);
				s = System.Text.Encoding.UTF8.GetString(l, 0, l.Length);
				System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
				stringData = ResourceDecoder.ReadResource(97, stream);
			}
		}

        /// <summary>
        /// The first byte selects the size of the prefix. If its top bit is clear, the length is
        /// that byte, 0 to 127. If the prefix begins 10, the length is 14 bits over two big-endian
        /// bytes; if it begins 11, it is 30 bits over four bytes. The length counts bytes of
        /// UTF-16LE, so a prefix of 0x06 yields 3 characters. A length of zero returns an empty
        /// string.
        /// </summary>
        internal static String GetString(int offset)
        {
            int l = 0;

            if ((StringTable.stringData[offset] & 0x80) == 0)
            {
                l = StringTable.stringData[offset];
                offset++;
            }
            else if ((StringTable.stringData[offset] & 0x40) == 0)
            {
                l = (StringTable.stringData[offset] & ~0x80) << 8;
                l |= StringTable.stringData[offset + 1];
                offset += 2;
            }
            else
            {
                l = (StringTable.stringData[offset] & ~0xC0) << 24;
                l |= StringTable.stringData[offset + 1] << 16;
                l |= StringTable.stringData[offset + 2] << 8;
                l |= StringTable.stringData[offset + 3];
                offset += 4;
            }

            if (l < 1)
            {
                return String.Empty;
            }

            String x = System.Text.Encoding.Unicode.GetString(StringTable.stringData, offset, l);
            return x;
        }
	}
}
