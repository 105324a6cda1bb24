/*
 * Loads a manifest resource once in the static constructor, whose name is stored in Base64.
 * ResourceSet.GenerateDockingPane turns that resource into a byte table. HideCondition reads
 * length-prefixed strings from that table.
 */
using System;
using System.IO;
using System.Reflection;

namespace MivaFen.View.Xamarin.Mac
{
    internal class SolutionService
    {
        internal static byte[] keywords;

        static SolutionService()
        {
            if (keywords == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
                byte[] data = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                Stream res = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                keywords = ResourceSet.GenerateDockingPane(97L, res);
            }
        }

        /// <summary>
        /// The first byte sets the prefix size. A clear top bit means a one-byte length of 0 to
        /// 127. A top-bits value of 10 means two bytes with 14 length bits. Otherwise it is four
        /// bytes with 30 length bits. The length counts UTF-16 bytes, so prefix 10 yields a
        /// 5-character string.
        /// </summary>
        internal static string HideCondition(int offset)
        {
            int length = 0;
            if ((keywords[offset] & 128) == 0)
            {
                length = keywords[offset];
                offset++;
            }
            else if ((keywords[offset] & 64) == 0)
            {
                length = (keywords[offset] & ~128) << 8;
                length |= keywords[offset + 1];
                offset += 2;
            }
            else
            {
                length = (keywords[offset] & ~192) << 24;
                length |= (keywords[offset + 1] << 16);
                length |= (keywords[offset + 2] << 8);
                length |= keywords[offset + 3];
                offset += 4;
            }
            // A zero length returns an empty string without decoding.
            if (length < 1)
            {
                return string.Empty;
            }
            else
            {
                string decodedString = System.Text.Encoding.Unicode.GetString(keywords, offset, length);
                return decodedString;
            }
        }
    }
}
