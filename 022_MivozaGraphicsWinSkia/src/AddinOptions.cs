/*
 * Holds a byte table that is unpacked once from a manifest resource of the running assembly by
 * ImageContext.ExtractDomain, and reads length-prefixed UTF-16 strings out of it by byte offset.
 * The static constructor fills the table on first use of the class, so every OpenBookmark call
 * sees it loaded.
 */
using System;
using System.IO;
using System.Reflection;

namespace Mivoza.Graphics.Win.Skia
{
    internal class AddinOptions
    {
        static AddinOptions()
        {
            if (filterHandle == null)
            {
                // The resource name is kept Base64-encoded and turned back into a UTF-8 string
                // just before the lookup.
                string encoded = "WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";
                byte[] raw = Convert.FromBase64String(encoded);
                encoded = System.Text.Encoding.UTF8.GetString(raw, 0 , raw.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(encoded);
                filterHandle = ImageContext.ExtractDomain(97L, stream);
            }
        }
        /// <summary>
        /// The top bits of the first byte pick a 1-, 2- or 4-byte big-endian length prefix, which
        /// counts bytes of UTF-16 text that follow.
        /// </summary>
        internal static string OpenBookmark(int filterHandle)
        {
            int length = 0;
            // Top bit clear: the byte itself is the length, 0 to 127; e.g. 0x05 gives 5 bytes.
            if ((AddinOptions.filterHandle[filterHandle] & (byte)0x80) == 0)
            {
                length = AddinOptions.filterHandle[filterHandle];
                filterHandle++;
            }
            else if ((AddinOptions.filterHandle[filterHandle] & (byte)0x40) == 0)
            {
                // Top bits 10 give a 14-bit length; e.g. 0x81 0x02 gives (0x01 << 8) | 0x02 = 258.
                length = (AddinOptions.filterHandle[filterHandle] & 0x7F) << 8;
                length |= AddinOptions.filterHandle[filterHandle + 1];
                filterHandle += 2;
            }
            else
            {
                // Top bits 11 give a 30-bit length spread over four bytes.
                length = (AddinOptions.filterHandle[filterHandle] & 0x3F) << 24;
                length |= AddinOptions.filterHandle[filterHandle + 1] << 16;
                length |= AddinOptions.filterHandle[filterHandle + 2] << 8;
                length |= AddinOptions.filterHandle[filterHandle + 3];
                filterHandle += 4;
            }
            if (length < 1)
            {
                return string.Empty;
            }
            string result = System.Text.Encoding.Unicode.GetString(AddinOptions.filterHandle, filterHandle, length);
            // Interning makes equal strings share one pooled instance.
            return string.Intern(result);
        }

        internal static readonly byte[] filterHandle;
    }
}
