/*
 * Loads one embedded manifest resource when the class is first used, decodes it through
 * PageContext.DecodeResource, and serves UTF-16 strings from it by byte offset. Each string is
 * stored as a 1-, 2- or 4-byte length prefix followed by that many bytes.
 */
using System;
using System.Text;
using System.IO;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class ToolboxDesigner
    {
        #region Private Static Fields

        internal static byte[] resourceData;

        #endregion Private Static Fields

        static ToolboxDesigner()
        {
            if (resourceData == null)
            {

                // The resource name is built from a Base64-encoded UTF-8 string.
                string resourceName = Encoding.UTF8.GetString(Convert.FromBase64String("WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk"));
                Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                resourceData = PageContext.DecodeResource(97, stream);

            }

        }

        #region Methods

        internal static string GetString(int offset)
        {
            int length = 0;

            // Top bit clear: a single byte holds a length of 0 to 127.
            if ((ToolboxDesigner.resourceData[offset] & 0x80) == 0)
            {
                length = ToolboxDesigner.resourceData[offset];

                offset++;
            }
            else if ((ToolboxDesigner.resourceData[offset] & 0x40) == 0)
            {
                length = ((ToolboxDesigner.resourceData[offset] & ~0x80) << 8);
                length |= (ToolboxDesigner.resourceData[offset + 1]);

                offset += 2;
            }
            else
            {
                length = ((ToolboxDesigner.resourceData[offset] & ~0xC0) << 24);
                length |= (ToolboxDesigner.resourceData[offset + 1] << 16);
                length |= (ToolboxDesigner.resourceData[offset + 2] << 8);
                length |= (ToolboxDesigner.resourceData[offset + 3] << 0);

                offset += 4;
            }

            if (length < 1)
            {
                return string.Empty;
            }

            // length counts bytes, so 258 bytes become 129 UTF-16 characters.
            string text = Encoding.Unicode.GetString(ToolboxDesigner.resourceData, offset, length);

            return text;
        }
        #endregion Methods
    }
}
