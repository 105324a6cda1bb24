/*
 * A static constructor loads a manifest resource from the executing assembly, passes it through
 * ResourceDecoder.Decode, and stores the resulting bytes in data. GetString then reads a
 * length-prefixed UTF-16 string from any offset in that block. The static constructor runs before
 * the first use of data, so callers need no separate initialization step.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;

using CGPoint = System.Drawing.PointF;
using CGSize = System.Drawing.Size;
using CGRect = System.Drawing.Rectangle;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Provides strings stored in the embedded resource.
    /// </summary>
    internal class ResourceStrings
    {
        /// <summary>
        /// Loads the string data from the embedded resource.
        /// </summary>
        static ResourceStrings()
        {
            if (data == null)
            {
                // The resource name is kept as base64 and turned into UTF-8 text before the
                // lookup.
                string encoded = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                byte[] bytes = Convert.FromBase64String(encoded);
                string resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                Stream stream = assembly.GetManifestResourceStream(resourceName);

                data = ResourceDecoder.Decode(97, stream);
            }
        }

        /// <summary>
        /// String data.
        /// </summary>
        internal static byte[] data;

        /// <summary>
        /// Decodes the string stored at the given offset.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;

            // The prefix has three forms. If the top bit is clear, one byte holds a length of
            // 0–127. If the first two bits are 10, two bytes hold 14 bits. If they are 11, four
            // bytes hold 30 bits. Example: 0x81 0x02 gives (0x01 << 8) | 0x02 = 258.
            if ((ResourceStrings.data[offset] & 0x80) == 0)
            {
                length = ResourceStrings.data[offset];
                offset += 1;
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
                length |= ResourceStrings.data[offset + 1] << 16;
                length |= ResourceStrings.data[offset + 2] << 8;
                length |= ResourceStrings.data[offset + 3];
                offset += 4;
            }

            // A zero length returns an empty string without reading any text bytes.
            if (length < 1)
                return string.Empty;

            // The length counts bytes, not characters. Because the text is UTF-16, a length of 258
            // yields 129 characters.
            string result = Encoding.Unicode.GetString(ResourceStrings.data, offset, length);
            return result;
        }
    }
}
