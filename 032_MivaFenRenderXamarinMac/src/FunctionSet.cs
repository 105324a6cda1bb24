/*
 * Static byte and string helpers used by the renderer. These cover a bad-character substring
 * search and a range compare over byte arrays, the whitespace and delimiter tests that
 * BitmapOptions relies on, byte-wise escaping of text, and decoding of '#' plus two hex digits.
 * The rest are a doubling array fill, cryptographic random bytes and strings, and a lenient enum
 * parse.
 */
namespace MivaFen.Render.Xamarin.Mac {
    internal class FunctionSet {
        
        private FunctionSet() {
        }
        
        /// <summary>
        /// Character table for DisposeResource, which indexes it only with values 0 to 61.
        /// </summary>
        private static string alphabet = MethodInvoker.ExtractTreeNode(19);
        
        /// <summary>
        /// Returns the first index at or after start where pattern occurs in data, or -1 if there
        /// is none. skip records, for each pattern byte, the distance from its last occurrence to
        /// the end of the pattern; bytes not in the pattern stay 0. On a mismatch at index, the
        /// window shifts so that byte's last occurrence lines up, moving at least 1. Example: for
        /// pattern "abc" in "xxabc", at 0 the byte 'a' mismatches the last slot and the shift is
        /// 2-0 = 2; position 2 then matches.
        /// </summary>
        internal static int ExtractTreeNode(byte[] data, int start, byte[] pattern) {
            int position = 0;
            byte[] skip = new byte[256];
            position = 0;
            for (; position < pattern.Length; position++) {
                skip[((int)(pattern[position]))] = ((byte)(((pattern.Length - position) 
                            - ((byte)(1)))));
            }
            position = start;
            while ((position <= (data.Length - pattern.Length))) {
                int index = (pattern.Length - 1);
                while (((index >= 0) 
                            && (pattern[index] == data[(position + index)]))) {
                    index = (index - 1);
                }
                if ((index < 0)) {
                    return position;
                }
                position = (position + System.Math.Max((skip[((int)(data[(position + index)]))]
                                - (pattern.Length - (1 + index))), 1));
            }
            return -1;
        }
        
        /// <summary>
        /// Returns true when count bytes match from the two offsets; a count of 0 gives true.
        /// </summary>
        internal static bool RemoveXmlFile(byte[] first, int firstOffset, byte[] second, int secondOffset, int count) {
            bool equal = true;
            for (int i = 0; (i < count); i++) {
                if ((first[(firstOffset + i)] != second[(secondOffset + i)])) {
                    equal = false;
                    break;
                }
            }
            return equal;
        }
        
        /// <summary>
        /// Whitespace bytes are NUL, tab, LF, FF, CR and space. Any other value, including -1 for
        /// end of stream, is false.
        /// </summary>
        internal static bool TestCommand(int value) {
            if ((value == 0)) {
                return true;
            }
            else {
                if ((value == 9)) {
                    return true;
                }
                else {
                    if ((value == 10)) {
                        return true;
                    }
                    else {
                        if ((value == 12)) {
                            return true;
                        }
                        else {
                            if ((value == 13)) {
                                return true;
                            }
                            else {
                                return (value == 32);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Delimiter bytes are ( ) &lt; &gt; [ ] { } and /. '%' is not included, so SearchImage
        /// tests byte 37 separately.
        /// </summary>
        internal static bool QuoteDomain(int value) {
            switch (value) {
                case 40:
                case 41:
                case 60:
                case 62:
                case 91:
                case 93:
                case 123:
                case 125:
                case 47:
                    return true;
                default:
                    return false;
            }
        }
        
        internal static string SearchImage(string text) {
            return FunctionSet.SearchImage(text, false);
        }
        
        /// <summary>
        /// Encodes text as UTF-8. Whitespace, delimiters, '#', '%' and bytes above 127 are written
        /// through the format string from MethodInvoker.ExtractTreeNode(4), and all other bytes are
        /// copied as characters. With skipFirst, the first UTF-8 byte is skipped and the builder
        /// starts with MethodInvoker.ExtractTreeNode(1).
        /// </summary>
        internal static string SearchImage(string text, bool skipFirst) {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(((skipFirst == true) ? MethodInvoker.ExtractTreeNode(1) : ""));
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            for (int i = ((skipFirst == true) ? 1 : 0); (i < bytes.Length); i++) {
                if ((((FunctionSet.QuoteDomain(bytes[i]) || FunctionSet.TestCommand(bytes[i])) 
                            || (bytes[i] > 127)) 
                            || ((bytes[i] == 35) 
                            || (bytes[i] == 37)))) {
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, MethodInvoker.ExtractTreeNode(4), bytes[i]);
                }
                else {
                    builder.Append(((char)(bytes[i])));
                }
            }
            return builder.ToString();
        }
        
        /// <summary>
        /// Replace #XX with character
        /// </summary>
        internal static string ToggleDockingPane(string text) {
            // A null text yields an empty string. A '#' is decoded only when two more characters
            // follow it and they parse as hex; otherwise it is copied. Example: "A#20B" becomes "A
            // B", with i moved past both digits.
            if ((text == null)) {
                return "";
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; (i < text.Length); i++) {
                if (((text[i] == '#') 
                            && ((i + 2) < text.Length))) {
                    int code;
                    if (int.TryParse(text.Substring((i + 1), 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out code)) {
                        builder.Append(((char)(code)));
                        i = (i + 2);
                        continue;
                    }
                }
                builder.Append(text[i]);
            }
            return builder.ToString();
        }
        
        /// <summary>
        /// Fills buffer with value. The first 32 bytes are set one by one, then each BlockCopy
        /// duplicates the filled prefix and the block size doubles. position equals blockSize at
        /// each copy, so the source range is always fully filled. Example for length 100: bytes
        /// 0-31 are set, 32 bytes are copied to 32-63, then 36 to 64-99.
        /// </summary>
        internal static void CleanNode(byte[] buffer, byte value) {
            int blockSize = 32;
            int position = 0;
            int end = System.Math.Min(blockSize, buffer.Length);
            while ((position < end)) {
                buffer[position++] = value;
            }
            end = buffer.Length;
            while ((position < end)) {
                System.Buffer.BlockCopy(buffer, 0, buffer, position, System.Math.Min(blockSize, (end - position)));
                position = (position + blockSize);
                blockSize = (blockSize * 2);
            }
        }
        
        /// <summary>
        /// Returns length bytes from a cryptographic random generator, which is disposed after this
        /// single use.
        /// </summary>
        internal static byte[] ProcessTemplate(int length) {
            byte[] bytes = new byte[length];
            using (System.Security.Cryptography.RandomNumberGenerator generator = System.Security.Cryptography.RandomNumberGenerator.Create()) {
                generator.GetBytes(bytes);
            }
            return bytes;
        }
        
        /// <summary>
        /// Builds a random string of length characters from alphabet. Bytes of 248 or more are
        /// drawn again because 248 = 4 * 62. That way each of the 62 indices is reached by exactly
        /// four accepted byte values, and none is favoured.
        /// </summary>
        internal static string DisposeResource(int length) {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            byte[] randomByte = new byte[1];
            using (System.Security.Cryptography.RandomNumberGenerator generator = System.Security.Cryptography.RandomNumberGenerator.Create()) {
                for (int i = 0; (i < length); i++) {
                    do {
                        generator.GetBytes(randomByte);
                    }
                    while ((randomByte[0] >= 248));
                    builder.Append(FunctionSet.alphabet[(randomByte[0] % 62)]);
                }
            }
            return builder.ToString();
        }
        
        /// <summary>
        /// Drops the first character of text and returns the enum member with that name. It returns
        /// defaultValue when text has one character or fewer, or when no member matches. IsDefined
        /// is case-sensitive, so only exact names pass even though Parse is told to ignore case.
        /// </summary>
        internal static T CloneVector<T>(string text, T defaultValue) {
            T result = defaultValue;
            if ((text.Length > 1)) {
                text = text.Substring(1);
                if (System.Enum.IsDefined(typeof(T), text)) {
                    result = ((T)(System.Enum.Parse(typeof(T), text, true)));
                }
            }
            return result;
        }
    }
}
