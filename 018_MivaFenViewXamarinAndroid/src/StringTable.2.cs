/*
 * Loads an encoded string blob once, in the static constructor, from an embedded manifest resource
 * whose name is stored Base64-encoded, and serves strings by byte offset. Each entry is a length
 * prefix followed by that many bytes of UTF-16 little-endian text.
 */
using System;

namespace MivaFen.View.Xamarin.Android {

    internal class StringTable {

        internal static byte[] stringData;

        static StringTable() {
            if (stringData == null) {
                string s = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                byte[] data = Convert.FromBase64String(s);
                s = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                System.IO.Stream st = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
                stringData = ResourceDecoder.Decode(97, st);
            }
        }

        internal static string GetString(int offset) {
            int length = 0;
            // The top bits pick the prefix size: 0 gives a 7-bit one-byte length, 10 a 14-bit
            // two-byte length and 11 a 30-bit four-byte length. For example, bytes 0x81 0x00 mean
            // 256 bytes, which is 128 characters.
            if ((stringData[offset] & 0x80) == 0) {
                length = stringData[offset];
                offset++;
            } else if ((stringData[offset] & 0x40) == 0) {
                length = (stringData[offset] & 0x7F) << 8;
                length |= stringData[offset + 1];
                offset += 2;
            } else {
                length = (stringData[offset] & 0x3F) << 24;
                length |= stringData[offset + 1] << 16;
                length |= stringData[offset + 2] << 8;
                length |= stringData[offset + 3];
                offset += 4;
            }
            if (length < 1) {
                return string.Empty;
            }
            string result = System.Text.Encoding.Unicode.GetString(
              stringData, offset, length);
            return result;
        }
    }
}
