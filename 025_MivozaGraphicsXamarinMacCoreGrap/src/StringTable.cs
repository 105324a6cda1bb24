/*
 * Loads a byte table once, from an embedded resource whose name is stored as Base64, and returns
 * the strings it holds by offset.
 */
using CoreGraphics;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics {
    internal class StringTable {
        internal static byte[] data;

        static StringTable() {
            if (data == null) {
                var text = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";
                var bytes = Convert.FromBase64String(text);
                text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
                data = ResourceDecoder.Decode(97L, manifestResourceStream);
            }
        }

        /// <summary>
        /// Reads a length prefix at offset, then that many bytes as UTF-16 little-endian text. A
        /// first byte with bit 7 clear is a one-byte length up to 127; top bits 10 give a 14-bit
        /// length over two bytes; top bits 11 give a 30-bit length over four bytes. For example,
        /// 0x81 0x00 gives 256 bytes, or 128 characters. A zero length returns an empty string.
        /// </summary>
        internal static string GetString(int offset) {
            int length = 0;

            if ((data[offset] & 128) == 0) {
                length = data[offset];
                offset++;
            } else if ((data[offset] & 64) == 0) {
                length = ((int)(data[offset] & -129) << 8);
                length |= (int)data[offset + 1];
                offset += 2;
            } else {
                length = ((int)(data[offset] & -193) << 24);
                length |= (int)data[offset + 1] << 16;
                length |= (int)data[offset + 2] << 8;
                length |= (int)data[offset + 3];
                offset += 4;
            }

            if (length < 1) {
                return string.Empty;
            }

            var result = Encoding.Unicode.GetString(data, offset, length);

            return result;
        }
    }
}
