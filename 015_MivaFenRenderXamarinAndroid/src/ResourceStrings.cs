/*
 * Loads one embedded resource into a shared byte array once, and GetString reads length-prefixed
 * UTF-16 text from that array at a byte offset.
 */
using System;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Reads the strings stored in an embedded resource.
    /// </summary>
    internal class ResourceStrings
    {
        /// <summary>
        /// Filled by the static constructor before any member of the class is used.
        /// </summary>
        internal static byte[] data;
        static ResourceStrings()
        {
            if (ResourceStrings.data == null)
            {
                // Base64 text of the resource name, decoded as UTF-8 before lookup; the resource
                // stream is passed with 97L to FormInvoker.EnableMenu, and its result becomes
                // data.
                string name = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uQW5kcm9pZCQ=";
                var bytes = System.Convert.FromBase64String(name);
                name = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                ResourceStrings.data = FormInvoker.EnableMenu(97L, stream);
            }
        }
        /// <summary>
        /// A high bit of 0 means a one-byte length up to 127; leading bits 10 mean a two-byte
        /// length, e.g. 0x81 0x02 gives 258; leading bits 11 mean a four-byte length. The length
        /// counts bytes of UTF-16 little-endian text, and a length of zero gives an empty string.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((ResourceStrings.data[offset] & 128) == 0)
            {
                length = ResourceStrings.data[offset];
                offset++;
            }
            else if ((ResourceStrings.data[offset] & 64) == 0)
            {
                length = ((ResourceStrings.data[offset] & ~128) << 8);
                length |= ResourceStrings.data[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((ResourceStrings.data[offset] & ~192) << 24);
                length |= (ResourceStrings.data[offset + 1] << 16);
                length |= (ResourceStrings.data[offset + 2] << 8);
                length |= ResourceStrings.data[offset + 3];
                offset += 4;
            }

            if (length < 1)
                return string.Empty;

            var text = Encoding.Unicode.GetString(ResourceStrings.data, offset, length);
            return text;
        }
    }
}
