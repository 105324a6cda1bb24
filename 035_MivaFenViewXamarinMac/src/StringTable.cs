/*
 * Loads an internal string table from an embedded assembly resource once, using
 * StringTableDecoder, and returns strings stored at given byte offsets with a length prefix of
 * variable size.
 */
using System;
using System.Text;
using System.Reflection;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the table of the internal strings.
    /// </summary>
    internal class StringTable
    {
        #region Privates

		internal static byte[] data;
		static StringTable()
        {
            if (data == null)
            {
                // The resource name is held as Base64 and turned into UTF-8 text before the
                // manifest lookup.
                var resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";

                var resourceNameBytes = Convert.FromBase64String(resourceName);

                resourceName = Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);

                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                data = StringTableDecoder.Decode(97, stream);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets string value from internal list by integer value. 
        /// </summary>
        /// <param name="offset">Offset of the string in the table.</param>
        /// <returns>String value.</returns>
        internal static string GetString(int offset)
		{
            int length = 0;
            // A clear high bit means a one-byte length from 0 to 127. A set high bit with a clear
            // next bit means two bytes, so 0x81 0x02 gives 258. Otherwise four bytes are read.
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset += 1;
            }
            else if ((data[offset] & 0x40) == 0)
            {
                length = (data[offset] & ~0x80) << 8;
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (data[offset] & ~0xC0) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }

            // A zero length returns an empty string without reading any text bytes.
            if (length < 1)
            {
                return String.Empty;
            }

            // The length counts bytes, not characters: 10 bytes of UTF-16 little-endian give 5
            // characters.
            var result = Encoding.Unicode.GetString(data, offset, length);

            return result;
        }

        #endregion
    }
}
