/*
 * Loads a string table from an embedded resource once, in the static constructor, and returns
 * strings from it by byte offset. The resource name is stored as Base64 text, and the resource
 * bytes pass through LineInfo.FreeDialog before use.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Xamarin.Android
{
    #region Internal classes

    internal class NetworkOptions
    {
        internal static byte[] versionCache;

        static NetworkOptions()
        {
            if (versionCache == null)
            {
                string trace = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                var value = Convert.FromBase64String(trace);
                trace = Encoding.UTF8.GetString(value, 0, value.Length);
                Stream diskContainer = Assembly.GetExecutingAssembly().GetManifestResourceStream(trace);
                versionCache = LineInfo.FreeDialog(97, diskContainer);
            }
        }

        /// <summary>
        /// The length prefix depends on the top bits of the first byte. With the top bit clear,
        /// that byte alone holds the length (0–127). Bits 10 give a 14-bit big-endian length over
        /// two bytes, so 0x81 0x02 means 258. Bits 11 give a 30-bit length over four bytes. The
        /// length counts bytes of UTF-16LE text, and a length of 0 returns an empty string.
        /// </summary>
        internal static string OpenNode(int offset)
        {
            int length = 0;
            if ((NetworkOptions.versionCache[offset] & 128) == 0)
            {
                length = NetworkOptions.versionCache[offset];
                offset++;
            }
            else if ((NetworkOptions.versionCache[offset] & 64) == 0)
            {
                length = ((NetworkOptions.versionCache[offset] & ~128) << 8);
                length |= NetworkOptions.versionCache[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((NetworkOptions.versionCache[offset] & ~192) << 24);
                length |= (NetworkOptions.versionCache[offset + 1] << 16);
                length |= (NetworkOptions.versionCache[offset + 2] << 8);
                length |= NetworkOptions.versionCache[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return String.Empty;
            }

            string trace = Encoding.Unicode.GetString(NetworkOptions.versionCache, offset, length);
            return trace;
        }
    }

    #endregion
}
