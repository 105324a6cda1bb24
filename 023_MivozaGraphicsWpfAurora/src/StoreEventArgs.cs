using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Reads length-prefixed messages from an embedded table loaded once.
    /// </summary>
    internal class StoreEventArgs
    {
        internal static readonly byte[] data;

        static StoreEventArgs()
        {
            if (data == null)
            {
                // The resource name is stored Base64-encoded and decoded as UTF-8 before the
                // lookup.
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";

                byte[] resourceNameBytes = System.Convert.FromBase64String(resourceName);

                resourceName = Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);

                Stream manifestStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                // The table is the stream's bytes after XmlFileSet.InsertXmlFile.
                data = XmlFileSet.InsertXmlFile(97, manifestStream);
            }
        }

        /// <summary>
        /// offset must point at a length prefix. A clear top bit means 1 byte (0..127). Top bits 10
        /// mean 2 bytes carrying 14 bits. Top bits 11 mean 4 bytes carrying 30 bits. Example: 0x81
        /// 0x02 gives 258.
        /// </summary>
        internal static string OrderProcess(int offset)
        {
            int length = 0;
            if ((data[offset] & 128) == 0)
            {
                length = data[offset];
                offset++;
            }
            else
            {
                if ((data[offset] & 64) == 0)
                {
                    length = data[offset] & ~0x80;
                    length <<= 8;
                    length |= data[offset + 1];
                    offset += 2;
                }
                else
                {
                    length = data[offset] & ~0xc0;
                    length <<= 24;
                    length |= data[offset + 1] << 16;
                    length |= data[offset + 2] << 8;
                    length |= data[offset + 3];
                    offset += 4;
                }
            }
            
            // A zero length yields an empty string without reading any text.
            if (length < 1)
                return string.Empty;


            // length counts bytes of UTF-16 text, so 258 bytes give 129 characters.
            var result = Encoding.Unicode.GetString(data, offset, length);
            // Interned so that repeated lookups share one string instance.
            return string.Intern(result);
        }
    }
}
