/*
 * Loads a length-prefixed string table from an embedded resource and reads strings from it by byte
 * offset. The static constructor fills the shared data array once, before GetString is first
 * called. Strings are stored as UTF-16 bytes.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	using System;
	using System.Reflection;
    using System.IO;
    using System.Text;

    internal class StringTable
    {
        #region Static Fields
        
        internal static byte[] data;
        #endregion

        #region Static

        /// <summary>
        /// The resource name is kept as Base64 and turned back into UTF-8 text at run time. The
        /// stream's bytes are then passed through ResourceDecoder.Decode.
        /// </summary>
        static StringTable()
        {
            if (data == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = ResourceDecoder.Decode(97L, resourceStream);
            }
        }
        #endregion

        #region Static Methods

        internal static string GetString(int offset)
        {
            int length = 0;

			// The top bits of the first byte choose the prefix size. If the 0x80 bit is clear, the
			// prefix is one byte. If 0x80 is set and 0x40 is clear, it is two bytes: for example
			// 0x81 0x02 gives (0x01 << 8) | 0x02 = 258. If both bits are set, it is four bytes
			// with the top two bits masked off.
			if ((data[offset] & 0x80) == 0)
			{
                length = data[offset];
                offset++;
            }
			else if ((data[offset] & 0x40) == 0)
			{
                length = (data[offset] & ~0x80) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
			else
			{
                length = (data[offset] & ~0xc0) << 0x18;
                length |= data[offset + 1] << 0x10;
                length |= data[offset + 2] << 0x8;
                length |= data[offset + 3];
                offset += 0x4;
            }

			if (length < 1)
			{
                return string.Empty;
            }

            // The length counts bytes, not characters, so each UTF-16 character takes two of them.
            string result = Encoding.Unicode.GetString(data, offset, length);

            return result;
        }
        #endregion
    }
}
