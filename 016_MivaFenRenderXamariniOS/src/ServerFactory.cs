/*
 * Loads a byte table once from an embedded manifest resource and reads length-prefixed UTF-16
 * strings from it by offset. The static constructor builds the resource name from a Base64 UTF-8
 * literal, opens that resource and passes it through PartitionQueue.ShowClient. QuoteComponent
 * then reads a string at a given offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ServerFactory
    {
        /// <summary>
        /// Shared table read by QuoteComponent, e.g. from StreamContext; it is filled before any
        /// QuoteComponent call because the static constructor runs first.
        /// </summary>
        internal static byte[] wrapperPosition = null;

        static ServerFactory()
        {
            if (wrapperPosition == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uaU9TJA==";
                byte[] resource = System.Convert.FromBase64String(resourceName);

                resourceName = System.Text.Encoding.UTF8.GetString(resource, 0, resource.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                wrapperPosition = PartitionQueue.ShowClient(97, resourceStream);
            }
        }

        /// <summary>
        /// The top bits of the byte at offset pick the prefix size. With 0x80 clear, one byte gives
        /// a length of 0-127. With 10 in the top bits, two bytes give 14 bits, e.g. 0x81 0x02 gives
        /// (0x01 &lt;&lt; 8) | 0x02 = 258. With 11, four bytes give 30 bits. The length counts
        /// UTF-16 bytes, so 258 bytes decode to 129 characters; a length of 0 returns an empty
        /// string.
        /// </summary>
        internal static string QuoteComponent(int offset)
        {
            int length = 0;
            if ((ServerFactory.wrapperPosition[offset] & 0x80) == 0)
            {
                length = ServerFactory.wrapperPosition[offset];
                ++offset;
            }
            else if ((ServerFactory.wrapperPosition[offset] & 0x40) == 0)
            {
                length = (ServerFactory.wrapperPosition[offset] & ~0x80) << 8;
                length |= ServerFactory.wrapperPosition[offset + 1];
                offset += 2;
            }
            else
            {
                length = (ServerFactory.wrapperPosition[offset] & ~0xC0) << 24;
                length |= ServerFactory.wrapperPosition[offset + 1] << 16;
                length |= ServerFactory.wrapperPosition[offset + 2] << 8;
                length |= ServerFactory.wrapperPosition[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            string value = System.Text.Encoding.Unicode.GetString(ServerFactory.wrapperPosition, offset, length);
            return value;
        }
    }
}
