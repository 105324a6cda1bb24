/*
 * Reads 16- and 32-bit integers from a stream, with PageSite taking the high byte first and
 * BookmarkFactory the low byte first, while their base PackageDictionary supplies the stream,
 * single-byte and block reads, and fallback values. PaneAttribute gathers static helpers: a
 * byte-pattern search, byte-range comparison, byte-class tests, '#'-hex escaping and unescaping of
 * names, buffer filling, random bytes and strings, and enum lookup. ConditionTree is an attribute
 * holding four settable options. Stub drives the ViewDictionary in _cipher by setting it up in its
 * constructor, then transforming input and appending a final block.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MivaFen.Win {
    internal class PageSite : PackageDictionary {
        /// <summary>
        /// Shared scratch buffer that each read overwrites, so a result is only valid until the
        /// next call on the same instance.
        /// </summary>
        byte[] PageMap;
        internal PageSite(Stream s) : base(s) {
            this.PageMap = new byte[8];
        }

        internal override short RegisterClient() {
            int ww = lastPath.Read(PageMap, 0, 2);
            // High byte first: bytes 0x01,0x02 give 1*256+2 = 258, and 0xFF,0xFF gives 65535,
            // which the short cast turns into -1.
            return (short)(PageMap[1] + PageMap[0] * 256);
        }

        internal override ushort OrderDockingPane() {
            int ww = lastPath.Read(PageMap, 0, 2);
            return (ushort)(PageMap[1] + PageMap[0] * 256);
        }

        internal override Int32 SelectSolution() {
            int ww = lastPath.Read(PageMap, 0, 4);
            // Bytes 0x00,0x00,0x01,0x00 give 256; a first byte of 0x80 or more exceeds
            // Int32.MaxValue and, under C#'s default unchecked arithmetic, wraps to a negative
            // value.
            return PageMap[3] + PageMap[2] * 256 + PageMap[1] * 256 * 256 + PageMap[0] * 256 * 256 * 256;
        }

        internal override UInt32 DisconnectMemory() {
            int ww = lastPath.Read(PageMap, 0, 4);
            return (UInt32)(PageMap[3] + PageMap[2] * 256U + PageMap[1] * 256U * 256U + PageMap[0] * 256U * 256U * 256U);
        }
    }

    /// <summary>
    /// Base reader that owns the stream for its subclasses; its width-specific reads return -1 or 0
    /// unless a subclass overrides them.
    /// </summary>
    internal class PackageDictionary {
        protected Stream lastPath;
        internal PackageDictionary(Stream str) {
            this.lastPath = str;
        }

        internal Stream FindTemplate {
            get {
                return this.lastPath;
            }
        }

        internal virtual Int32 GenerateToolbar() {
            // Returns the byte as 0 to 255, or -1 at end of stream, as Stream.ReadByte does.
            int ww = lastPath.ReadByte();
            return ww;
        }

        /// <summary>
        /// Reads up to count bytes in one Read call: returns null when nothing is read and a
        /// trimmed copy on a short read, so asking for 10 bytes with 4 left yields a 4-byte array.
        /// </summary>
        internal byte[] SelectDisk(Int32 count) {
            byte[] data = new byte[count];

            Int32 nret = this.lastPath.Read(data, 0, data.Length);
            if (nret <= 0) return null;
            else if (nret != count) {
                byte[] buffer = new byte[nret];
                Buffer.BlockCopy(data, 0, buffer, 0, nret);
                data = buffer;
            }

            return data;
        }

        internal virtual short RegisterClient() {
            return -1;
        }

        internal virtual ushort OrderDockingPane() {
            return 0;
        }

        internal virtual Int32 SelectSolution() {
            return -1;
        }

        internal virtual UInt32 DisconnectMemory() {
            return 0U;
        }
    }

    internal class BookmarkFactory : PackageDictionary {

        byte[] PageMap;

        internal BookmarkFactory(Stream s) : base(s) {
            this.PageMap = new byte[8];
        }

        internal override short RegisterClient() {
            int ww = lastPath.Read(PageMap, 0, 2);
            // Low byte first, the reverse of PageSite: bytes 0x01,0x02 give 1+2*256 = 513.
            return (short)(PageMap[0] + PageMap[1] * 256);
        }

        internal override ushort OrderDockingPane() {
            int ww = lastPath.Read(PageMap, 0, 2);
            return (ushort)(PageMap[0] + PageMap[1] * 256);
        }

        internal override Int32 SelectSolution() {
            int ww = lastPath.Read(PageMap, 0, 4);
            return PageMap[0] + PageMap[1] * 256 + PageMap[2] * 256 * 256 + PageMap[3] * 256 * 256 * 256;
        }

        internal override UInt32 DisconnectMemory() {
            int ww = lastPath.Read(PageMap, 0, 4);
            return (UInt32)(PageMap[0] + PageMap[1] * 256U + PageMap[2] * 256U * 256U + PageMap[3] * 256U * 256U * 256U);
        }
    }


    internal class PaneAttribute {
        private PaneAttribute() { }

        /// <summary>
        /// Search for a pattern in an array of bytes.
        /// <br> -1 : not found |+ search pattern position +|</br>
        /// </summary>
        /// <param name="source">Target array of bytes </param>
        /// <param name="start">Starting index</param>
        /// <param name="pattern">Array of bytes which containt the value to search  </param>
        internal static Int32 ConnectActivity(byte[] source, int start, byte[] pattern) {
            // Scans right to left within each alignment and returns the first index at or after
            // start where pattern occurs, or -1; an empty pattern matches at start itself if start
            // is at most source.Length.
            int i = 0;

            byte[] jump_table = new byte[256];
            // Each byte's entry holds its distance from the pattern's end, and a later occurrence
            // overwrites an earlier one; bytes absent from the pattern keep 0. For "abc" the table
            // holds a=2, b=1, c=0.
            for (i = 0; i < pattern.Length; i++) jump_table[pattern[i]] = (byte)(pattern.Length - i - 1);

            i = start;
            while (i <= source.Length - pattern.Length) {
                int n = pattern.Length - 1;
                while (n >= 0 && (pattern[n] == source[i + n])) --n;

                if (n < 0)
                    return i;

                // Shift aligns the pattern's last occurrence of the mismatched source byte with
                // it, never less than 1. For "abc" mismatching at n=2 on source 'a': 2-3+1+2 = 2;
                // on a byte not in the pattern: 0-3+1+2 = 0, so the shift is 1.
                i += Math.Max((jump_table[source[i + n]] - pattern.Length) + 1 + n, 1);
            }

            return -1;
        }

        /// <summary>
        /// Compares length bytes from both offsets and stops at the first difference; a length of 0
        /// returns true.
        /// </summary>
        internal static bool RegisterClient(byte[] source, int sourceIndex, byte[] pattern, int patternIndex, int length) {
            bool ReturnVal = true;

            for (int i = 0; i < length; i++) {
                if (source[sourceIndex + i] != pattern[patternIndex + i]) {
                    ReturnVal = false;
                    break;
                }
            }

            return ReturnVal;
        }

        /// <summary>
        /// Takes an int, so the -1 end-of-stream value from ReadByte counts as not whitespace.
        /// </summary>
        internal static bool OrderDockingPane(int value) {
            //line break,carriage return,space,
            if (value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32)
                return true;

            return false;
        }

        internal static bool SelectSolution(int value) {
            //left parenthesis,right parenthesis
            //left angle bracket,right angle bracket
            //left square bracket,right square bracket
            //left curly brace,right curly brace,
            //solidus
            if (value == 40 || value == 41 ||
                value == 60 || value == 62 ||
                value == 91 || value == 93 ||
                value == 123 || value == 125 ||
                value == 47)
                return true;

            return false;
        }

        internal static string DisconnectMemory(string name) { return DisconnectMemory(name, false); }

        /// <summary>
        /// Encodes name as UTF-8 and passes printable ASCII through, while delimiter, whitespace,
        /// non-ASCII bytes and bytes 35 and 37 go through a format string. Thus "é" yields two
        /// escaped bytes. With hasPrefix the first byte is skipped and the output begins with a
        /// prefix string.
        /// </summary>
        internal static string DisconnectMemory(string name, bool hasPrefix) {
            StringBuilder builder = new StringBuilder(hasPrefix ? ActivatorEditor.ConnectActivity(525) : ""); byte[] bytes = Encoding.UTF8.GetBytes(name);
            for (int i = hasPrefix ? 1 : 0; i < bytes.Length; i++)
                if (SelectSolution(bytes[i]) || OrderDockingPane(bytes[i]) || bytes[i] > 127 || bytes[i] == 35 || bytes[i] == 37)
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(520274), bytes[i]);
                else
                    builder.Append((char)bytes[i]);

            return builder.ToString();
        }

        /// <summary>
        /// Reverses '#' escaping: "A#20B" becomes "A B". A '#' without two following characters, or
        /// followed by non-hex text, is kept as is, and each decoded pair becomes one char.
        /// </summary>
        internal static string GenerateToolbar(string value) {
            if (value == null)
                return "";

            StringBuilder builder = new StringBuilder();

            for (int i = 0; i < value.Length; i++) {
                if (value[i] == '#') {
                    if ((i + 2) < value.Length) {
                        int aa; if (Int32.TryParse(value.Substring(i + 1, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out aa)) {
                            builder.Append((char)aa);
                            i += 2;
                        } else
                            builder.Append(value[i]);
                    } else
                        builder.Append(value[i]);
                } else
                    builder.Append(value[i]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Sets 32 bytes directly, then copies the filled prefix forward in blocks that double. At
        /// each copy i equals blockSize, so only filled bytes are read. For 100 bytes: fill 0-31,
        /// copy to 32-63, then copy 36 bytes to 64-99.
        /// </summary>
        internal static void FindTemplate(byte[] buffer, byte value) {
            Int32 blockSize = 32; //base block
            int i = 0, n = Math.Min(blockSize, buffer.Length);

            while (i < n) buffer[i++] = value;

            n = buffer.Length;

            while (i < n) {
                Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(blockSize, n - i));
                i += blockSize;
                blockSize *= 2; //block x 2
            }
        }

        /// <summary>
        /// Fills the array from the cryptographic random generator, unlike FindComponent.
        /// </summary>
        internal static byte[] SelectDisk(Int32 length) {
            byte[] bytes = new byte[length];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                rng.GetBytes(bytes);

            return bytes;
        }

        private static string charset = ActivatorEditor.ConnectActivity(520289);
        internal static string FindComponent(Int32 length) {
            long memory = GC.GetTotalMemory(false);
            DateTime time = DateTime.Now;

            // The long seed is truncated to int; Next(0X3E) yields 0 to 61, so charset is read
            // only at its first 62 positions.
            Random randomizer = new Random((int)(memory + time.Ticks + Environment.TickCount));
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < length; i++) builder.Append(PaneAttribute.charset[randomizer.Next(0X3E)]);

            return builder.ToString();
        }

        /// <summary>
        /// Drops the first character before lookup, so "/Foo" is looked up as "Foo". IsDefined is
        /// case-sensitive, so Parse's ignoreCase never widens the match. T must be an enum or
        /// IsDefined throws, and a name of one character or less returns defaultValue.
        /// </summary>
        internal static T ReduceGroup<T>(string name, T defaultValue) {
            T val = defaultValue;
            if (name.Length > 1) {
                name = name.Substring(1);
                if (Enum.IsDefined(typeof(T), name))
                    val = (T)Enum.Parse(typeof(T), name, true);
            }
            return val;
        }

    }

    /// <summary>
    /// Hidden from editor member lists; it may be applied many times to almost any target, and it
    /// is not inherited.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage((AttributeTargets.Assembly | AttributeTargets.Class) | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
    public class ConditionTree : Attribute {
        private bool _applyToMembers = true;
        private bool _exclude = true;
        private string _feature = ActivatorEditor.ConnectActivity(520414);
        private bool _strip = true;

        public ConditionTree() { }

        public bool Exclude {
            get { return this._exclude; }
            set { this._exclude = value; }
        }

        public string Feature {
            get { return this._feature; }
            set { this._feature = value; }
        }

        public bool ApplyToMembers {
            get { return this._applyToMembers; }
            set { this._applyToMembers = value; }
        }

        public bool StripAfterObfuscation {
            get { return this._strip; }
            set { this._strip = value; }
        }
    }

    internal class Stub {
        private ViewDictionary _cipher;

        /// <summary>
        /// The ViewDictionary is set up once here with the mode, input and key, and every later
        /// call uses that state.
        /// </summary>
        public Stub(bool should_encrypt, byte[] key, byte[] input) {
            _cipher = new ViewDictionary();
            _cipher.DisconnectMemory(should_encrypt, input, key);

            if (should_encrypt) {
                byte[] headers = ConnectActivity(input);
            }
        }

        internal byte[] ConnectActivity(byte[] input)
        {
            return ConnectActivity(input, 0, input.Length);
        }

        internal byte[] ConnectActivity(byte[] input, int offset, int count)
        {
            // Output size comes from the ViewDictionary for count bytes; when it is not positive,
            // output stays null and null is returned.
            int n = _cipher.FindTemplate(count);
            byte[] output = null;

            if (n > 0)
                output = new byte[n];
            else
                n = 0;

            int n2 = _cipher.FindComponent(input, offset, count, output, 0);

            return output;
        }

        internal byte[] RegisterClient() {
            // The final block is sized by GenerateToolbar(0) and trimmed to the count ReduceGroup
            // reports, so a 16-byte buffer with 5 bytes written returns 5 bytes.
            byte[] finalBlock = new byte[_cipher.GenerateToolbar(0)];
            int n = 0;

            n = _cipher.ReduceGroup(finalBlock, 0);

            if (n != finalBlock.Length) {
                byte[] output = new byte[n];
                Array.Copy(finalBlock, 0, output, 0, n);

                return output;
            }
            return finalBlock;
        }

        /// <summary>
        /// Concatenates the transformed input and the final block. An exception while producing the
        /// final block is swallowed, so the result may hold only the first part.
        /// </summary>
        internal byte[] OrderDockingPane(byte[] input) {
            using (MemoryStream writer = new MemoryStream()) {
                byte[] temp = ConnectActivity(input, 0, input.Length);
                if (temp != null && temp.Length != 0)
                    writer.Write(temp, 0, temp.Length);

                try {
                    byte[] tempBlock = RegisterClient();
                    writer.Write(tempBlock, 0, tempBlock.Length);
                } catch { }
                return writer.ToArray();
            }
        }
    }
}
