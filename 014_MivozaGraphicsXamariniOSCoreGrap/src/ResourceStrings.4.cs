/*
 * Holds one byte array and reads length-prefixed UTF-16 strings from it by byte offset. The static
 * constructor loads the array once from an embedded resource, whose name is stored Base64-encoded,
 * and passes it through ResourceDecoder.Decode.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class ResourceStrings
    {
        #region Public **Static *Methods
        static ResourceStrings()
        {
            if (ResourceStrings.data == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                ResourceStrings.data = ResourceDecoder.Decode(97, resourceStream);
            }
        }
        #endregion Public **Static *Methods

        #region Internal **Static ~Methods
        /// <summary>
        /// The first byte picks the prefix size. A clear top bit means one byte and a length of
        /// 0..127. Top bits 10 mean two bytes with 14 length bits, and 11 means four bytes with 30
        /// bits. The length counts bytes: 0x81 0x04 gives 260 bytes, which is 130 UTF-16
        /// characters, starting two bytes on. A zero length gives an empty string.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;

            if ((ResourceStrings.data[offset] & 0x80) == 0)
            {
                length = ResourceStrings.data[offset];
                offset++;
            }
            else if ((ResourceStrings.data[offset] & 0x40) == 0)
            {
                length = (ResourceStrings.data[offset] & ~0x80) << 8;
                length |= ResourceStrings.data[offset + 1];

                offset += 2;
            }
            else
            {
                length = (ResourceStrings.data[offset] & ~0xC0) << 24;
                length |= (int)ResourceStrings.data[offset + 1] << 16;
                length |= (int)ResourceStrings.data[offset + 2] << 8;
                length |= (int)ResourceStrings.data[offset + 3];

                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            string text = System.Text.Encoding.Unicode.GetString(ResourceStrings.data, offset, length);
            return text;
        }

        #endregion Internal **Static ~Methods

        #region Internal **Static #Fields
        internal static byte[] data;
        #endregion Internal **Static #Fields
    }
}
