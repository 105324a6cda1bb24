/*
 * Decodes byte sequences that mix single-byte and two-byte codes into glyph lists or strings, and
 * implements single-byte encodings that turn characters into bytes and back through two parallel
 * tables. In those encodings, the character at position i of firstLine and the byte at
 * previousManager[i] stand for each other, so every lookup in either direction goes through that
 * shared index. The Windows ANSI table can be extended with multi-character mappings. Also writes
 * a signature dictionary as an indirect object, recording where its ByteRange and Contents values
 * land in the output stream.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
    #region EmulatorLoader
    internal partial class EmulatorLoader : ServerResolver
    {
        #region internal override members

        /// <summary>
        /// Each byte falls into one of three classes: below 128 is itself, the listed lead-byte
        /// ranges start a two-byte code, and 161–223 look up rootCategory. Bytes 128, 133, 134, 160
        /// and 235–255 yield no glyph and are dropped. For example, [0x41, 0x88, 0x9F] gives 'A'
        /// and then one glyph for code 136*256+159 = 34975.
        /// </summary>
        internal override List<PdfTextGlyph> FormatMemory(byte[] keywordsToken)
        {
            List<PdfTextGlyph> result = new List<PdfTextGlyph>();

            for (int i = 0; i < keywordsToken.Length; i++)
            {
                PdfTextGlyph entry = null;

                if (keywordsToken[i] < 128)
                {
                    entry = new PdfTextGlyph();
                    entry.PublishFile = keywordsToken[i];
                    entry.Text = ((char)keywordsToken[i]).ToString();

                }
                else if (((keywordsToken[i] >= 129) && (keywordsToken[i] <= 132))
                          || ((keywordsToken[i] >= 135) && (keywordsToken[i] <= 159))
                          || ((keywordsToken[i] >= 224) && (keywordsToken[i] <= 234)))
                {
                    // A lead byte with no trail byte after it ends decoding, and that dangling
                    // byte produces nothing.
                    if (i + 1 >= keywordsToken.Length)
                    {
                        break;
                    }
                    entry = new PdfTextGlyph();
                    // The combined code is both the glyph's PublishFile and the key into
                    // messageEnabled; Dictionary's indexer throws KeyNotFoundException if the key
                    // is absent.
                    entry.PublishFile = keywordsToken[i] * 256 + keywordsToken[i + 1];
                    // Only two-byte glyphs set PrintActivity to 2; single-byte glyphs keep its
                    // default.
                    entry.PrintActivity = 2;
                    entry.Text = ((char)messageEnabled[entry.PublishFile]).ToString();
                    // Skips the trail byte, which was already consumed into the code.
                    i++;
                }
                else if (keywordsToken[i] >= 161 && keywordsToken[i] <= 223)
                {
                    entry = new PdfTextGlyph();
                    entry.PublishFile = keywordsToken[i];
                    // The offset makes the table zero-based: byte 161 reads entry 0 and byte 223
                    // reads entry 62, so rootCategory needs at least 63 entries.
                    entry.Text = ((char)rootCategory[keywordsToken[i] - 161]).ToString();
                }

                if (entry != null)
                {
                    result.Add(entry);
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same byte classes and tables as FormatMemory but appends characters directly,
        /// so the two methods must change together to keep glyphs and text in agreement.
        /// </summary>
        internal override string ResolveControl(byte[] keywordsToken)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < keywordsToken.Length; i++)
            {
                if (keywordsToken[i] < 128)
                {
                    sb.Append((char)keywordsToken[i]);
                }
                else if (((keywordsToken[i] >= 129) && (keywordsToken[i] <= 132))
                          || ((keywordsToken[i] >= 135) && (keywordsToken[i] <= 159))
                          || ((keywordsToken[i] >= 224) && (keywordsToken[i] <= 234)))
                {
                    if (i + 1 >= keywordsToken.Length)
                    {
                        break;
                    }
                    sb.Append((char)messageEnabled[keywordsToken[i] * 256 + keywordsToken[i + 1]]);
                    i++;
                }
                else if (keywordsToken[i] >= 161 && keywordsToken[i] <= 223)
                {
                    sb.Append((char)rootCategory[keywordsToken[i] - 161]);
                }
            }

            return sb.ToString();
        }

        #endregion

        #region private members

        /// <summary>
        /// rootCategory belongs to each instance, while messageEnabled is static and shared by
        /// every EmulatorLoader.
        /// </summary>
        private int[] rootCategory;

        private static Dictionary<int, int> messageEnabled;

        #endregion
    }
    #endregion

    #region VectorSite
    internal class VectorSite : PdfEncoding
    {
        #region internal override members
        /// <summary>
        /// Finds the position whose byte equals the code and replaces the character at that
        /// position in firstLine with the given text; a code not in previousManager changes
        /// nothing.
        /// </summary>
        internal override void EnableControl(int keywordsToken, string idInitialized)
        {
            int index = System.Array.IndexOf<byte>(previousManager, (byte)keywordsToken);
            if (index != -1)
            {
                string left = firstLine.Substring(0, index);
                string right = firstLine.Substring(index + 1);

                firstLine = left + idInitialized + right;
            }
        }

        /// <summary>
        /// Returns a position in firstLine, or -1 if absent; it equals the byte value only when
        /// previousManager is the identity table, as in ViewProvider.
        /// </summary>
        internal override int RegisterOutline(char keywordsToken)
        {
            return this.firstLine.IndexOf(keywordsToken);
        }

        /// <summary>
        /// Expects the code to be present in previousManager, since the found position indexes
        /// firstLine directly.
        /// </summary>
        internal override char[] IncreaseXmlFile(int keywordsToken)
        {
            int index = System.Array.IndexOf<byte>(this.previousManager, (byte)keywordsToken);
            return new char[] { firstLine[index] };
        }

        /// <summary>
        /// Returns null for null input; otherwise produces one byte per character.
        /// </summary>
        internal override byte[] InsertActivity(string keywordsToken)
        {
            if (keywordsToken == null)
            {
                return null;
            }
            byte[] convertedText = new byte[keywordsToken.Length];

            for (int i = 0; i < keywordsToken.Length; i++)
            {
                int charIndex = firstLine.IndexOf(keywordsToken[i]);
                // Prefers the table byte, then the character's own value if it fits in a byte,
                // then 32. Where a character occurs more than once in firstLine, IndexOf picks the
                // first position. With ViewProvider, 'A' gives 65, 'é' is found in the table, and
                // a character above 255 that is missing from it gives 32.
                convertedText[i] = charIndex >= 0 ? previousManager[charIndex] : keywordsToken[i] <= 255 ? (byte)keywordsToken[i] : ((byte)32);
            }

            return convertedText;
        }

        /// <summary>
        /// Writes into the buffer starting at offset pathAvailable and returns the number of
        /// characters written, which is the smaller of the text length and the room left in the
        /// buffer after the offset; empty or null text writes nothing and returns 0.
        /// </summary>
        internal override int InsertActivity(string keywordsToken, byte[] idInitialized, int pathAvailable)
        {
            if (string.IsNullOrEmpty(keywordsToken))
            {
                return 0;
            }

            // The count is limited by the room left in the buffer after the offset.
            int converterLenth = System.Math.Min(keywordsToken.Length, idInitialized.Length - pathAvailable);

            for (int i = 0; i < converterLenth; i++)
            {
                int charIndex = firstLine.IndexOf(keywordsToken[i]);
                // Same three-step choice as the one-argument overload, written at i +
                // pathAvailable.
                idInitialized[i + pathAvailable] = charIndex >= 0 ? previousManager[charIndex] : keywordsToken[i] <= 255 ? (byte)keywordsToken[i] : ((byte)32);
            }

            return converterLenth;
        }


        /// <summary>
        /// Decodes pathAvailable bytes starting at idInitialized by reverse lookup in
        /// previousManager; each byte must appear in that table, and the range must lie inside the
        /// array.
        /// </summary>
        internal override string CopyDevice(byte[] keywordsToken, int idInitialized, int pathAvailable)
        {
            if (keywordsToken == null)
            {
                return null;
            }

            char[] pdfChars = new char[pathAvailable];

            for (int i = idInitialized; i < (idInitialized + pathAvailable); i++)
            {
                int charIndex = System.Array.IndexOf<byte>(this.previousManager, keywordsToken[i]);
                pdfChars[i - idInitialized] = this.firstLine[charIndex];
            }

            return new string(pdfChars);
        }

        /// <summary>
        /// True only if every character has a position in firstLine; null or empty text counts as
        /// encodable.
        /// </summary>
        internal override bool ConnectOptions(string keywordsToken)
        {
            if (keywordsToken != null)
            {
                for (int i = 0; i < keywordsToken.Length; i++)
                {
                    if (this.firstLine.IndexOf(keywordsToken[i]) == -1)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion

        #region protected members

        protected string firstLine;

        protected byte[] previousManager;
        #endregion

        #region internal constructor
        /// <summary>
        /// The byte table starts as 256 zeros; derived classes must fill it and set firstLine
        /// before any lookup works.
        /// </summary>
        internal VectorSite()
        {
            previousManager = new byte[256];
        }
        #endregion
    }
    #endregion

    #region ViewProvider
    internal class ViewProvider : VectorSite
    {
        #region internal properties
        /// <summary>
        /// Returns one shared instance created when the type is initialized, rather than a new
        /// encoding per caller.
        /// </summary>
        internal static ViewProvider CopyPane => wrapperAvailable;
        #endregion

        #region internal constructor

        internal ViewProvider()
        {
            // Paired with the identity table below, the character at position i encodes as byte i.
            firstLine = "\0\x1\x2\x3\x4\x5\x6\a\b\t\n\v\f\r\xE\xF\x10\x11\x12\x13\x14\x15\x16\x17\x18\x19\x1A\x1B\x1C\x1D\x1E\x1F !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007f€ ‚ƒ„…†‡ˆ‰Š‹Œ Ž  ‘’“”•–—˜™š›œšžŸ\u00a0¡¢£¤¥¦§¨©ª«¬\u00ad®¯°±²³´µ¶·¸¹º»¼½¾¿ÀÁÂÃÄÅÆÇÈÉÊËÌÍÎÏÐÑÒÓÔÕÖ×ØÙÚÛÜÝÞßàáâãäåæçèéêëìíîïðñòóôõö÷øùúûüýþÿ";

            // Identity mapping, so byte value and table position are the same number.
            for (int i = 0; i < previousManager.Length; i++)
            {
                previousManager[i] = (byte)i;
            }

            // Sets the inherited name to the standard PDF encoding name for this table.
            name = "/WinAnsiEncoding";
        }
        #endregion

        #region private static

        private static ViewProvider wrapperAvailable = new ViewProvider();
        #endregion
    }
    #endregion

    #region ResourceConverter
    internal class ResourceConverter : ViewProvider
    {
        #region internal override methods
        /// <summary>
        /// One-character replacements edit the base table in place. Longer strings go into
        /// previousUri keyed by code, leaving firstLine unchanged.
        /// </summary>
        internal override void EnableControl(int keywordsToken, string idInitialized)
        {
            if (idInitialized.Length == 1)
            {
                base.EnableControl(keywordsToken, idInitialized);
                return;
            }
            previousUri[keywordsToken] = idInitialized.ToCharArray();
        }

        /// <summary>
        /// Multi-character overrides win over the base table; of this class's members, only this
        /// lookup reads previousUri.
        /// </summary>
        internal override char[] IncreaseXmlFile(int keywordsToken)
        {
            if (previousUri.ContainsKey(keywordsToken))
            {
                return previousUri[keywordsToken];
            }
            else
            {
                return base.IncreaseXmlFile(keywordsToken);
            }
        }
        #endregion


        #region private members

        private Dictionary<int, char[]> previousUri;

        #endregion

        #region internal constructor
        /// <summary>
        /// The ViewProvider constructor runs first, so the WinAnsi tables are filled before the
        /// name is replaced.
        /// </summary>
        internal ResourceConverter()
        {
            previousUri = new Dictionary<int, char[]>();
            name = "/WinAnsiExtEncoding";
        }
        #endregion
    }
    #endregion

    #region NodeResolver
    internal class NodeResolver : MivaFen.Core.Cos.PdfCosDictionaryContainer
    {
        #region internal override members
        /// <summary>
        /// Writing always goes through WriteNoCheck, which emits the whole indirect object.
        /// </summary>
        internal override void TestForm(ControlTree keywordsToken, long idInitialized)
        {
            WriteNoCheck(keywordsToken, idInitialized);
        }

        /// <summary>
        /// Writes the object as "number 0 obj", "&lt;&lt;", entries, "&gt;&gt;", "endobj". Before
        /// doing so, it resets Contents and ByteRange to placeholders. WriteNoCheck reads
        /// valuesHandle, which only the signature constructor assigns.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            // The placeholder size comes from the signature, so the space reserved for Contents
            // depends on it.
            int contentsLength = valuesHandle.CheckLine();

            ControlTree wrapper = saveContextObj as ControlTree;
            // All-zero bytes give a Contents value of the required length without any real
            // signature data.
            byte[] zeroContentBytes = new byte[contentsLength];
            string contentsHexString = PageScope.ExitAssembly(zeroContentBytes);
            this[MivaFen.Core.PdfNames.Contents] = new GroupAttribute(contentsHexString);
            // A fixed-width bracket with spaces reserves room for the range numbers in the written
            // object.
            this[MivaFen.Core.PdfNames.ByteRange] = new GroupAttribute("[                                ]");

            // Records where this object starts in the stream, keyed by its object number.
            wrapper.ProcessCondition[this.CloseOptions] = wrapper.ViewSelection.Position;
            PathList.CheckLine(wrapper.ViewSelection, new long[] { this.CloseOptions });
            PathList.Disable(wrapper.ViewSelection, "0 obj\n");
            PathList.Disable(wrapper.ViewSelection, "<<\n");

            foreach (var entry in this.AttachSelection)
            {
                // Nested dictionary containers are written as indirect references ("number 0 R")
                // rather than inline.
                var dictionary = entry.Value as MivaFen.Core.Cos.PdfCosDictionaryContainer;
                if (dictionary != null)
                {
                    PathList.Disable(wrapper.ViewSelection, entry.Key.Value + " ");
                    PathList.CheckLine(wrapper.ViewSelection, new long[] { dictionary.CloseOptions });
                    PathList.Disable(wrapper.ViewSelection, "0 R\n");
                    continue;
                }

                PathList.Disable(wrapper.ViewSelection, entry.Key.Value + " ");

                if (entry.Key.Equals(MivaFen.Core.PdfNames.ByteRange))
                {
                    // Captured after the key and before the value, so it marks where the ByteRange
                    // value begins.
                    this.childPropStore = wrapper.ViewSelection.Position;
                }

                if (entry.Key.Equals(MivaFen.Core.PdfNames.Contents))
                {
                    // Start of the Contents value; pathHeader, captured after TestForm, marks its
                    // end.
                    this.captionCount = wrapper.ViewSelection.Position;
                }

                entry.Value.TestForm(wrapper, objectNumber);

                if (entry.Key.Equals(MivaFen.Core.PdfNames.Contents))
                {
                    this.pathHeader = wrapper.ViewSelection.Position;
                }
            }
            PathList.Disable(wrapper.ViewSelection, ">>");
            PathList.Disable(wrapper.ViewSelection, "\nendobj\r\n");
        }

        #endregion

        #region internal constructor

        /// <summary>
        /// Builds from an existing dictionary by passing each value through ProcessMemory. A string
        /// Contents is then replaced with its ExitAssembly form built from the raw bytes.
        /// </summary>
        internal NodeResolver(MivaFen.Core.Cos.PdfCosDictionary keywordsToken)
        {
            foreach (string key in keywordsToken.Keys)
            {
                this[key] = keywordsToken[key].ProcessMemory();
            }

            MivaFen.Core.Cos.PdfCosString contents = keywordsToken[MivaFen.Core.PdfNames.Contents] as MivaFen.Core.Cos.PdfCosString;
            if (contents != null)
            {
                string contentsHexString = PageScope.ExitAssembly(contents.BinaryValue);
                this[MivaFen.Core.PdfNames.Contents] = new GroupAttribute(contentsHexString);
            }
        }

        /// <summary>
        /// Keeps the signature so WriteNoCheck can ask it for the Contents size.
        /// </summary>
        internal NodeResolver(MivaFen.DigitalSignatures.PdfBaseDigitalSignature keywordsToken)
        {
            valuesHandle = keywordsToken;
        }
        #endregion

        #region private members
        private MivaFen.DigitalSignatures.PdfBaseDigitalSignature valuesHandle;

        /// <summary>
        /// Stream positions set during WriteNoCheck; they stay 0 until the object has been written.
        /// </summary>
        private long captionCount;

        private long pathHeader;

        private long childPropStore;
        #endregion

        #region internal members
        /// <summary>
        /// Exposes the recorded start of the Contents value.
        /// </summary>
        internal long HideDockingPane
        {
            get
            {
                return captionCount;

            }
            set
            {
                captionCount = value;
            }
        }

        /// <summary>
        /// Exposes the recorded end of the Contents value.
        /// </summary>
        internal long DisposeFile
        {
            get
            {
                return pathHeader;
            }
            set
            {
                pathHeader = value;
            }
        }

        /// <summary>
        /// Exposes the recorded start of the ByteRange value.
        /// </summary>
        internal long DetachTextFile
        {
            get
            {
                return childPropStore;
            }
            set
            {
                childPropStore = value;
            }
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// A name that writes its stored value text as-is when serialized.
    /// </summary>
    internal class ControlManager : MivaFen.Core.Cos.PdfCosName
    {
        public ControlManager(string keywordsToken) : base(keywordsToken)
        { }

        internal override void TestForm(ControlTree keywordsToken, long idInitialized)
        {
            PathList.Disable(keywordsToken.ViewSelection, value);
        }
    }

    /// <summary>
    /// A number whose TestForm writes nothing to the output.
    /// </summary>
    internal class ComponentLayout : MivaFen.Core.Cos.PdfCosNumber
    {
        internal ComponentLayout(double keywordsToken) : base(keywordsToken)
        { }

        internal override void TestForm(ControlTree keywordsToken, long idInitialized)
        {

        }
    }
}
