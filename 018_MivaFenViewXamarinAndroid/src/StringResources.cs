/*
 * Loads a byte blob once, in the static constructor, from a manifest resource whose name is stored
 * Base64-encoded, and passes it through ResourceDecoder. GetString reads length-prefixed UTF-16
 * strings at given byte offsets into that blob.
 */
namespace MivaFen.View.Xamarin.Android
{
    internal class StringResources
    {
        static StringResources()
        {
            if (data == null) { string rs = @"WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk"; byte[] key = System.Convert.FromBase64String(rs); rs = System.Text.Encoding.UTF8.GetString(key, 0, key.Length); System.IO.Stream strstr = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(rs); data = ResourceDecoder.Decode(97L, strstr); }
        }

        internal static byte[] data;

        internal static string GetString(int offset)
        {
            // The prefix length depends on the top bits of the first byte. With the high bit
            // clear, one byte gives 0 to 127. With the pattern 10, two bytes carry 14 bits. With
            // the pattern 11, four bytes carry 30 bits. The length counts bytes, not characters.
            // Example: 0x81 0x04 gives (1 << 8) | 4 = 260 bytes, which is 130 UTF-16 characters.
            int length = 0; if ((StringResources.data[offset] & 128) == 0) { length = StringResources.data[offset]; offset++; } else if ((StringResources.data[offset] & 64) == 0) { length = (StringResources.data[offset] & ~128) << 8; length |= StringResources.data[offset + 1]; offset += 2; } else { length = (StringResources.data[offset] & ~192) << 24; length |= StringResources.data[offset + 1] << 16; length |= StringResources.data[offset + 2] << 8; length |= StringResources.data[offset + 3]; offset += 4; }
            if (length < 1) { return string.Empty; }
            string str = System.Text.Encoding.Unicode.GetString(StringResources.data, offset, length);
            return str;
        }
    }
}
