/*
 * Loads a byte table once from an embedded resource and reads length-prefixed UTF-16 strings out
 * of it by offset. The static constructor opens the manifest resource and passes it through
 * PluginService.SelectControl. SearchEditor decodes a variable-length length header, then reads
 * that many bytes and interns the result.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Wpf
{
    internal class PackageInvoker
    {
        internal static readonly byte[] logPosition;

        static PackageInvoker()
        {
            if (logPosition == null)
            {
                // The Base64 literal is decoded to UTF-8 text that serves as the manifest resource
                // name.
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
                byte[] base64EncodedBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length);
                Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                logPosition = PluginService.SelectControl(97L, resourceStream);
            }
        }

        /// <summary>
        /// Header forms: a clear top bit means a one-byte length of 0–127; top bits 10 mean a
        /// 14-bit length over two bytes; top bits 11 mean a 30-bit length over four bytes. Example:
        /// bytes 0x81 0x02 give (0x01&lt;&lt;8)|0x02 = 258.
        /// </summary>
        internal static string SearchEditor(int offset)
        {
            int strLength = 0;

            if ((PackageInvoker.logPosition[offset] & 0x80) == 0)
            {
                strLength = PackageInvoker.logPosition[offset];
                offset++;
            }
            else if ((PackageInvoker.logPosition[offset] & 0x40) == 0)
            {
                strLength = (PackageInvoker.logPosition[offset] & ~0x80) << 8;
                strLength = strLength | PackageInvoker.logPosition[offset + 1];
                offset += 2;
            }
            else
            {
                strLength = (PackageInvoker.logPosition[offset] & ~0xC0) << 24;
                strLength = strLength | PackageInvoker.logPosition[offset + 1] << 16;
                strLength = strLength | PackageInvoker.logPosition[offset + 2] << 8;
                strLength = strLength | PackageInvoker.logPosition[offset + 3];
                offset += 4;
            }

            if (strLength < 1)
            {
                return string.Empty;
            }

            // The length counts bytes, so 258 bytes decode to 129 UTF-16 characters; interning
            // makes equal strings share one instance.
            string result = System.Text.Encoding.Unicode.GetString(PackageInvoker.logPosition, offset, strLength);
            return string.Intern(result);
        }
    }
}
