/*
 * Loads an embedded resource once through BuilderService into a shared byte table, then reads
 * length-prefixed UTF-16 strings from it by offset.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal class ContextInvoker
    {
        /// <summary>
        /// The resource is loaded once, here, before GeneratePackage can run.
        /// </summary>
        static ContextInvoker()
        {
            {
                if (uriCount == null)
                {
                    // The resource name is kept Base64-encoded and decoded as UTF-8 before lookup.
                    string pathToken = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uaU9TJA==";
                    byte[] buffer = Convert.FromBase64String(pathToken);
                    pathToken = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
                    Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(pathToken);
                    uriCount = BuilderService.QuoteCommand(97, resourceStream);
                }
            }
        }
        internal static byte[] uriCount;
        internal static string GeneratePackage(int uriCount)
        {
            int pathToken = 0;
            // High bit clear means a one-byte length, e.g. 0x0A gives 10 bytes, or 5 UTF-16
            // characters.
            if ((ContextInvoker.uriCount[uriCount] & 128) == 0)
            {
                pathToken = ContextInvoker.uriCount[uriCount];
                uriCount++;
            }
            else if ((ContextInvoker.uriCount[uriCount] & 64) == 0)
            {
                // Prefix bits 10 give a 14-bit length, e.g. 0x81 0x00 gives 256.
                pathToken = (ContextInvoker.uriCount[uriCount] & ~128) << 8;
                pathToken |= ContextInvoker.uriCount[uriCount + 1];
                uriCount += 2;
            }
            else
            {
                // Prefix bits 11 give a 30-bit length from the low six bits and the next three
                // bytes.
                pathToken = (ContextInvoker.uriCount[uriCount] & ~192) << 24;
                pathToken |= ContextInvoker.uriCount[uriCount + 1] << 16;
                pathToken |= ContextInvoker.uriCount[uriCount + 2] << 8;
                pathToken |= ContextInvoker.uriCount[uriCount + 3];
                uriCount += 4;
            }
            // A zero length returns an empty string without reading further.
            if (pathToken < 1)
                return string.Empty;
            string buffer = Encoding.Unicode.GetString(ContextInvoker.uriCount, uriCount, pathToken);
            return buffer;
        }
    }
}
