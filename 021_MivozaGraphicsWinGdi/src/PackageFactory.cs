/*
 * Provides strings stored in a packed manifest resource. The static constructor decodes the
 * resource name from Base64 UTF-8, reads that resource and unpacks it through
 * ComponentService.InsertPlugin into stringData. EnableEmulator then reads one length-prefixed
 * UTF-16 string at a given byte offset in that table.
 */
using System;
using System.Text;

namespace Mivoza.Graphics.Win.Gdi
{
    internal class PackageFactory
    {
        static PackageFactory()
        {
            if (stringData == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uR2RpJA==";
                byte[] nameBytes = Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                stringData = ComponentService.InsertPlugin(97L, stream);
            }
        }

        /// <summary>
        /// The prefix gives a byte length: a clear top bit means one byte (0 to 127), top bits 10
        /// mean 14 bits over two bytes, and top bits 11 mean 30 bits over four bytes. For example,
        /// 0x81 0x00 gives 256 bytes, which is 128 characters.
        /// </summary>
        static internal string EnableEmulator(int windowInstance)
        {
            int length = 0;
            if ((PackageFactory.stringData[windowInstance] & 128) == 0)
            {
                length = PackageFactory.stringData[windowInstance];
                windowInstance++;
            }
            else if ((PackageFactory.stringData[windowInstance] & 64) == 0)
            {
                length = (PackageFactory.stringData[windowInstance] & ~128) << 8;
                length |= PackageFactory.stringData[windowInstance + 1];
                windowInstance += 2;
            }
            else
            {
                length = (PackageFactory.stringData[windowInstance] & ~192) << 24;
                length |= PackageFactory.stringData[windowInstance + 1] << 16;
                length |= PackageFactory.stringData[windowInstance + 2] << 8;
                length |= PackageFactory.stringData[windowInstance + 3];
                windowInstance += 4;
            }
            // A zero length returns the empty string without decoding.
            if (length < 1)
            {
                return string.Empty;
            }
            string result = Encoding.Unicode.GetString(PackageFactory.stringData, windowInstance, length);
            // Interning makes repeated lookups of the same text share one string instance.
            return string.Intern(result);
        }

        internal static readonly byte[] stringData;
    }
}
