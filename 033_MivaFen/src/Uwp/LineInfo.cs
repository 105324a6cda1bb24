/*
 * Parses a byte buffer from a DiskResolver into a header (ControlInvoker) and tagged entries
 * (EmulatorContext), and rejects the buffer unless three header fields match fixed four-character
 * signatures. ProcessMemory then builds a SymbolSite from either one curve entry or three curves
 * plus three colorants. Static helpers read big-endian 16-, 32- and 64-bit values and small
 * records from byte arrays, write ints and longs as little-endian bytes, format numbers as
 * fixed-width hex, and render byte arrays as a hex dump. Both parsed fields are set only by
 * RegisterStream during construction.
 */
using System;
using System.IO;
using System.Text;

namespace MivaFen.Uwp
{
    internal abstract class LineInfo
    {
        #region constants
        /// <summary>
        /// Several names share a value, such as keywordsToken, optionsList, dataLength and
        /// userDataCache, all 8, so a number alone does not identify its constant; inside the
        /// static helpers keywordsToken means the parameter, not this constant.
        /// </summary>
        internal const int keywordsToken = 8;
        internal const int idInitialized = 32;
        internal const int pathAvailable = 64;
        internal const int handler = 16;
        internal const int nodeMap = 2;
        internal const int wrapperAvailable = 1;
        internal const int childGenerator = 1;
        internal const int filterCollection = 4;
        internal const int optionsList = 8;
        internal const int rootCategory = 2;
        internal const int messageEnabled = 2;
        internal const int dataLength = 8;
        internal const int firstLine = 4;
        internal const int previousManager = 0;
        internal const int previousUri = 1;
        internal const int colorList = 4;
        internal const int childUri = 0;
        internal const int currentUrl = 1;
        internal const int userDataCache = 8;
        internal const int valuesHandle = 0;
        internal const int captionCount = 2;
        #endregion

        #region Tags

        /// <summary>
        /// Packed by OrderTreeNode with the first character in the high byte, the same order the
        /// big-endian PublishEditor reads, so values read from the buffer compare directly.
        /// </summary>
        internal static readonly int pathHeader = OrderTreeNode("bXYZ");
        internal static readonly int childPropStore = OrderTreeNode("bTRC");
        internal static readonly int containerMap = OrderTreeNode("cprt");
        internal static readonly int colorSet = OrderTreeNode("mntr");
        internal static readonly int addressCache = OrderTreeNode("Gray");
        internal static readonly int keywordsID = OrderTreeNode("kTRC");
        internal static readonly int firstName = OrderTreeNode("gXYZ");
        internal static readonly int pathInstance = OrderTreeNode("gTRC");

        internal static readonly int lastWrapper = OrderTreeNode("scnr");
        internal static readonly int lineInstance = OrderTreeNode("wtpt");
        internal static readonly int reason = OrderTreeNode("desc");

        internal static readonly int previousValues = OrderTreeNode("acsp");
        internal static readonly int currentCaption = OrderTreeNode("psca");
        internal static readonly int colorHeader = OrderTreeNode("rXYZ");

        internal static readonly int rootUri = OrderTreeNode("rTRC");
        internal static readonly int addressPosition = OrderTreeNode("RGB ");
        internal static readonly int lastLine = OrderTreeNode("XYZ ");

        #endregion
        /// <summary>
        /// Raw buffer from the resolver; both parsed views are built from this same array.
        /// </summary>
        private readonly byte[] dataHeader;
        private ControlInvoker uriToken;
        private EmulatorContext childOptions;

        /// <summary>
        /// Construction throws when the buffer fails the signature checks in RegisterStream.
        /// </summary>
        protected internal LineInfo(DiskResolver keywordsToken)
        {
            dataHeader = keywordsToken.EditOptions;
            RegisterStream(dataHeader);
        }

        #region  properties
        /// <summary>
        /// Private shortcuts to header fields, used only by the checks in RegisterStream.
        /// </summary>
        private int CloseOptions
        {
            get { return uriToken.reason; }
        }

        private int ConnectPage
        {
            get { return uriToken.lastWrapper; }
        }

        private int SortProject
        {
            get { return uriToken.previousValues; }
        }


        /// <summary>
        /// Virtual accessors; EnableDomain goes through them, but ProcessMemory reads the
        /// childOptions field directly, so an override does not change the entries it uses.
        /// </summary>
        internal virtual ControlInvoker TestForm
        {
            get { return (uriToken); }
        }

        internal virtual EmulatorContext FreeSymbol
        {
            get { return (childOptions); }
        }

        #endregion

        /// <summary>
        /// Converts the string with PageDictionary.ConnectPlugin and reads the first four resulting
        /// bytes as a big-endian int, so the result needs at least four bytes.
        /// </summary>
        internal static int ViewAddin(string keywordsToken)
        {
            return PublishEditor(PageDictionary.ConnectPlugin(keywordsToken), 0);
        }

        /// <summary>
        /// Three consecutive big-endian ints at offsets 0, 4 and 8, so twelve bytes from
        /// idInitialized must exist.
        /// </summary>
        internal static DatabaseStack SplitToolbar(byte[] keywordsToken, int idInitialized)
        {
            var splitKey1 = PublishEditor(keywordsToken, idInitialized);
            var splitKey2 = PublishEditor(keywordsToken, idInitialized + 4);
            var splitKey3 = PublishEditor(keywordsToken, idInitialized + 8);
            return new DatabaseStack(splitKey1, splitKey2, splitKey3);
        }

        /// <summary>
        /// Four raw bytes, taken unchanged with no byte-order handling.
        /// </summary>
        internal static DialogContext CloseGroup(byte[] keywordsToken, int idInitialized)
        {
            var key1 = keywordsToken[idInitialized];
            var key2 = keywordsToken[idInitialized + 1];
            var key3 = keywordsToken[idInitialized + 2];
            var key4 = keywordsToken[idInitialized + 3];
            return new DialogContext(key1, key2, key3, key4);
        }

        /// <summary>
        /// Six big-endian 16-bit values at two-byte steps, twelve bytes in all.
        /// </summary>
        internal static OutlineEditor JoinFile(byte[] keywordsToken, int idInitialized)
        {
            var key1 = ViewView(keywordsToken, idInitialized);
            var key2 = ViewView(keywordsToken, idInitialized + 2);
            var key3 = ViewView(keywordsToken, idInitialized + 4);
            var key4 = ViewView(keywordsToken, idInitialized + 6);
            var key5 = ViewView(keywordsToken, idInitialized + 8);
            var key6 = ViewView(keywordsToken, idInitialized + 10);
            return new OutlineEditor(key1, key2, key3, key4, key5, key6);
        }

        /// <summary>
        /// Copies pathAvailable bytes from idInitialized, reversed when handler is true, and hands
        /// them to PageDictionary.Disable. Example: bytes 41 42 43 at offset 4 with length 3 are
        /// copied as 41 42 43, or as 43 42 41 when reversed.
        /// </summary>
        internal static string FreeProject(byte[] keywordsToken,int idInitialized, int pathAvailable, bool handler)
        {
            var kk = new byte[pathAvailable];
            int i1, i2;
            if (!handler)
            {
                i1 = 1;
                i2 = idInitialized;
            }
            else
            {
                i1 = -1;
                i2 = idInitialized + pathAvailable - 1;
            }
            for (int i = 0, k = i2; i < pathAvailable; i++, k += i1)
                kk[i] = keywordsToken[k];
            return new string(PageDictionary.Disable(kk));
        }

        /// <summary>
        /// When pathAvailable is true the first byte is the low byte, otherwise the high byte.
        /// Example: bytes 12 34 give 0x1234 big-endian and 0x3412 little-endian; results of 0x8000
        /// and above turn negative in the cast to short.
        /// </summary>
        internal static short ViewView(byte[] keywordsToken, int idInitialized, bool pathAvailable)
        {
            int value1 = keywordsToken[idInitialized] & 0xff;
            int value2 = keywordsToken[idInitialized + 1] & 0xff;
            return (short)(pathAvailable ? (value2 << 8) | value1 : (value1 << 8) | value2);
        }

        internal static short ViewView(byte[] keywordsToken, int idInitialized)
        {
            int value1 = keywordsToken[idInitialized] & 0xff;
            int value2 = keywordsToken[idInitialized + 1] & 0xff;
            return (short)((value1 << 8) | value2);
        }

        /// <summary>
        /// Writes the int least significant byte first. Example: 0x01020304 becomes {04, 03, 02,
        /// 01}.
        /// </summary>
        internal static byte[] ShowGroup(int keywordsToken)
        {
            var data = new byte[4];

            for (int i = 0; i < 4; ++i)
            {
                data[i] = (byte)(keywordsToken & (0xff));
                keywordsToken >>= 8;
            }

            return data;

        }

        /// <summary>
        /// Fills the given array, or a new four-byte one when null; a supplied array needs at least
        /// four elements and only its first four change.
        /// </summary>
        internal static byte[] ShowGroup(int keywordsToken, byte[] idInitialized)
        {
            idInitialized = idInitialized ?? new byte[4];

            for (int i = 0; i < 4; ++i)
            {
                idInitialized[i] = (byte)(keywordsToken & (0xff));
                keywordsToken >>= 8;
            }

            return idInitialized;

        }


        internal static byte[] ResolveXmlFile(long keywordsToken)
        {
            return ResolveXmlFile(keywordsToken, new byte[8]);
        }

        /// <summary>
        /// Same scheme as the int version: null is replaced by a new eight-byte array, and a
        /// supplied one needs at least eight elements.
        /// </summary>
        internal static byte[] ResolveXmlFile(long keywordsToken, byte[] idInitialized)
        {
            idInitialized = idInitialized ?? new byte[8];

            for (int i = 0; i < 8; ++i)
            {
                idInitialized[i] = (byte)(keywordsToken & (0xffL));
                keywordsToken >>= 8;
            }

            return idInitialized;

        }

        /// <summary>
        /// Masking with 0xFFFF removes the sign extension of the short reads before shifting.
        /// Example: bytes 00 00 01 02 give 0x00000102 big-endian and 0x02010000 little-endian.
        /// </summary>
        internal static int PublishEditor(byte[] keywordsToken, int idInitialized, bool pathAvailable)
        {
            var value1 = ViewView(keywordsToken, idInitialized, pathAvailable) & 0xFFFF;
            var value2 = ViewView(keywordsToken, idInitialized + 2, pathAvailable) & 0xFFFF;
            return pathAvailable ? (value2 << 16) | value1 : (value1 << 16) | value2;
        }

        internal static int PublishEditor(byte[] keywordsToken, int idInitialized)
        {
            var value1 = ViewView(keywordsToken, idInitialized) & 0xFFFF;
            var value2 = ViewView(keywordsToken, idInitialized + 2) & 0xFFFF;
            return (value1 << 16) | value2;

        }



        /// <summary>
        /// The 0xffffffffL masks stop a negative lower half from filling the upper 32 bits through
        /// sign extension.
        /// </summary>
        internal static long ExtractIcon(byte[] keywordsToken, int idInitialized)
        {
            long value1 = (PublishEditor(keywordsToken, idInitialized) & (0xffffffffL));
            long value2 = (PublishEditor(keywordsToken, idInitialized + 4) & (0xffffffffL));
            return (value1 << 32) | value2;
        }

        /// <summary>
        /// Two lowercase hex digits with a leading zero under 16. Example: 10 gives "0a", 255 gives
        /// "ff".
        /// </summary>
        internal static string IncreaseDevice(byte keywordsToken)
        {
            var ss = ((keywordsToken >= 0 && keywordsToken < 16) ? "0" : "") + System.Convert.ToString(keywordsToken, 16);
            if (ss.Length > 2)
                ss = ss.Substring(ss.Length - 2);
            return ss;
        }

        /// <summary>
        /// Pads to four hex digits; a negative short yields its two's-complement digits, so -1
        /// gives "ffff" and 0x1f gives "001f".
        /// </summary>
        internal static string IncreaseDevice(short keywordsToken)
        {
            string ss;
            if (keywordsToken >= 0 && keywordsToken < 16)
            {
                ss = "000" + System.Convert.ToString(keywordsToken, 16);
            }
            else if (keywordsToken >= 0 && keywordsToken < 256)
                ss = "00" + System.Convert.ToString(keywordsToken, 16);
            else if (keywordsToken >= 0 && keywordsToken < 0x1000)
                ss = "0" + System.Convert.ToString(keywordsToken, 16);
            else
                ss = "" + System.Convert.ToString(keywordsToken, 16);
            if (ss.Length > 4) ss = ss.Substring(ss.Length - 4);
            return ss;
        }

        /// <summary>
        /// Eight-digit form of the same scheme: 0x1234 gives "00001234" and -1 gives "ffffffff".
        /// </summary>
        internal static string IncreaseDevice(int keywordsToken)
        {
            string ss;
            if (keywordsToken >= 0 && keywordsToken < 16)
            {
                ss = "0000000" + System.Convert.ToString(keywordsToken, 16);
            }
            else if (keywordsToken >= 0 && keywordsToken < 256)
                ss = "000000" + System.Convert.ToString(keywordsToken, 16);
            else if (keywordsToken >= 0 && keywordsToken < 0x1000)
                ss = "00000" + System.Convert.ToString(keywordsToken, 16);
            else if (keywordsToken >= 0 && keywordsToken < 0x10000)
                ss = "0000" + System.Convert.ToString(keywordsToken, 16);
            else if (keywordsToken >= 0 && keywordsToken < 0x100000)
                ss = "000" + System.Convert.ToString(keywordsToken, 16);
            else if (keywordsToken >= 0 && keywordsToken < 0x1000000)
                ss = "00" + System.Convert.ToString(keywordsToken, 16);
            else if (keywordsToken >= 0 && keywordsToken < 0x10000000)
                ss = "0" + System.Convert.ToString(keywordsToken, 16);
            else
                ss = "" + System.Convert.ToString(keywordsToken, 16);

            if (ss.Length > 8) ss = ss.Substring(ss.Length - 8);
            return ss;
        }



        /// <summary>
        /// Builds a hex dump of 16 bytes per row: address column, hex digits with a space after
        /// each pair, and a text column showing letters, '$' and '_' as themselves and anything
        /// else as '.'. A final row for the leftover bytes is always appended, so an empty array,
        /// or one whose length is a multiple of 16, still ends with a row of address and padding
        /// only.
        /// </summary>
        internal static string AttachSelection(byte[] keywordsToken)
        {
            int i, k, j;
            int pos = 0;
            var sb = new StringBuilder();
            int mm = keywordsToken.Length / 16;
            int lastRowLength = keywordsToken.Length % 16;
            var addr = new byte[8];

            for (j = 0; j < mm; j++)
            {
                var hexdata = new StringBuilder();
                var code = new StringBuilder();
                StringBuilder addrstr;
                for (i = 0; i < 8; i++)
                {
                    addr[i] = 0;
                }
                // The row offset in hex is written as UTF-8 digits into the right end of the
                // zeroed eight-byte buffer. Example: row 2 puts "20" in the last two positions.
                var convert = System.Convert.ToString(j * 16, 16);


                var conbytes = System.Text.Encoding.UTF8.GetBytes(convert);
                for (int s = 0, p = addr.Length - conbytes.Length; s < conbytes.Length; s++, p++)
                {
                    addr[p] = conbytes[s];
                }
                addrstr = new StringBuilder(new string(PageDictionary.Disable(addr)));

                for (k = 0; k < 16; k++)
                {
                    byte data = keywordsToken[pos++];
                    // pos is already advanced here, so the space follows the second byte of each
                    // pair.
                    hexdata.Append(IncreaseDevice(data)).Append((pos % 2 == 0) ? " " : "");
                    if (char.IsLetter((char)data) || ((char)data).CompareTo('$') == 0 || ((char)data).CompareTo('_') == 0)
                    {
                        code.Append((char)data);
                    }
                    else
                    {
                        code.Append(".");
                    }
                }
                sb.Append(addrstr).Append(" :  ").Append(hexdata).Append(":  ").Append(code).Append(Environment.NewLine);

            }
            var hexdata2 = new StringBuilder();
            var code2 = new StringBuilder();
            StringBuilder addrstr2;
            for (i = 0; i < 8; i++)
            {
                addr[i] = 0;
            }
            // j equals mm after the loop, so the last row's address continues after the full rows.
            var convert2 = System.Convert.ToString(j*16, 16);

            var conbytes2 = System.Text.Encoding.UTF8.GetBytes(convert2);
            for (int s = 0, p = addr.Length - conbytes2.Length; s < conbytes2.Length; s++, p++)
            {
                addr[p] = conbytes2[s];
            }
            // Unlike the full rows, this address is decoded with UTF8.GetString, so the zero bytes
            // ahead of the digits remain NUL characters.
            addrstr2 = new StringBuilder(Encoding.UTF8.GetString(addr,0,addr.Length));

            for (k = 0; k < lastRowLength; k++)
            {
                byte data = keywordsToken[pos++];
                hexdata2.Append(IncreaseDevice(data)).Append((pos % 2 == 0) ? " " : "");
                if (char.IsLetter((char)data) || ((char)data).CompareTo('$') == 0 || ((char)data).CompareTo('_') == 0)
                {
                    code2.Append((char)data);
                }
                else
                {
                    code2.Append(".");
                }
            }

            // Each missing byte slot is padded with two spaces, plus one more at even k, before
            // the text column is appended.
            for (k = lastRowLength; k < 16; k++)
            {
                hexdata2.Append("  ").Append((k % 2 == 0) ? " " : "");
            }


            sb.Append(addrstr2).Append(" :  ").Append(hexdata2).Append(":  ").Append(code2).Append(Environment.NewLine);
            return sb.ToString();
        }

        /// <summary>
        /// Prefers the single curve stored under keywordsID; otherwise it needs an entry under
        /// rootUri and takes the other two curves and three colorants as returned, nulls included.
        /// With neither entry it throws a plain Exception.
        /// </summary>
        internal virtual SymbolSite ProcessMemory()
        {
            var grayCurve = (TemplateList)childOptions[keywordsID];
            if (grayCurve != null)
            {
                return (SymbolSite.CopyAction(grayCurve));
            }
            var redCurve = (TemplateList)childOptions[rootUri];
            if (redCurve != null)
            {
                var greenCurve = (TemplateList)childOptions[pathInstance];
                var blueCurve = (TemplateList)childOptions[childPropStore];
                var redColorant = (ControlLoader)childOptions[colorHeader];
                var greenColorant = (ControlLoader)childOptions[firstName];
                var blueColorant = (ControlLoader)childOptions[pathHeader];
                return (SymbolSite.CopyAction(redCurve, greenCurve, blueCurve, redColorant, greenColorant, blueColorant));
            }
            throw new Exception();
        }

        /// <summary>
        /// The stream goes first to the header object, then to the tagged entries, through the
        /// virtual accessors.
        /// </summary>
        internal virtual void EnableDomain(Stream keywordsToken)
        {
            TestForm.DetachOutline(keywordsToken);
            FreeSymbol.GenerateServer(keywordsToken);
        }

        /// <summary>
        /// Both fields are assigned before any check; then SortProject must equal previousValues,
        /// CloseOptions must equal lastWrapper or colorSet, and ConnectPage must equal lastLine, or
        /// a plain Exception aborts construction.
        /// </summary>
        private void RegisterStream(byte[] keywordsToken)
        {
            uriToken = new ControlInvoker(keywordsToken);
            childOptions = EmulatorContext.ExitAssembly(keywordsToken);
            if (SortProject != previousValues || (CloseOptions != lastWrapper && CloseOptions != colorSet) ||
                ConnectPage != lastLine)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Reversing the UTF-8 bytes makes BitConverter, on a little-endian platform, return an int
        /// whose high byte is the first character. Example: "desc" (64 65 73 63) becomes
        /// 0x64657363. The string must encode to at least four bytes.
        /// </summary>
        private static int OrderTreeNode(string keywordsToken)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(keywordsToken);
            Array.Reverse(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }




        /// <summary>
        /// Line separator read once when the type is initialized.
        /// </summary>
        static readonly string valuesCount = Environment.NewLine;
    }
}
