/*
 * Loads one embedded resource through ImageInvoker into the shared data array when the class is
 * first used. It then serves length-prefixed UTF-16 strings from that array by byte offset.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    using System;
    using System.IO;
    using System.Reflection;

    internal class MenuItemContext
    {
        internal static byte[] data = null;

        static MenuItemContext()
        {
            if (data == null)
            {
                // The manifest resource name is stored as Base64 text of UTF-8 bytes.
                string objectName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLkFuZHJvaWQuU2tpYSQ="; var decodedBytes = Convert.FromBase64String(objectName); objectName = System.Text.Encoding.UTF8.GetString(decodedBytes, 0, decodedBytes.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(objectName);
                data = ImageInvoker.ReadResource(97, stream);
            }
        }

        internal static string GetString(int offset)
        {
            int length = 0;
            // The top bits of the first byte choose the prefix size: 0 means a 7-bit length in one
            // byte, 10 a 14-bit length in two, and 11 a 30-bit length in four. The length counts
            // bytes, so 0x81 0x00 means 256 bytes.
            if ((data[offset] & 128) == 0)
            {
                length = (data[offset]);
                offset++;
            }
            else if ((data[offset] & 64) == 0)
            {
                length = ((data[offset] & (~128)) << 8);
                length |= data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((data[offset] & (~192)) << 24);
                length |= (data[offset + 1] << 16);
                length |= (data[offset + 2] << 8);
                length |= (data[offset + 3]);
                offset += 4;
            }
            if (length < 1) return string.Empty;
            string value = System.Text.Encoding.Unicode.GetString(data, offset, length);
            return value;
        }
    }
}
