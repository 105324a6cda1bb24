/*
 * Wraps a TrueType font for PDF output. It is built either from an existing COS font dictionary or
 * from a font file or stream parsed by OtfStreamParser, which also produces the COS dictionary
 * through BatchBuildCondition. When a parsed font program (otfFont) is present, widths, kerning
 * and glyph ids come from it. Otherwise widths come from the triple table that SearchAction builds
 * from the /Widths, W or DW entries. DisconnectNetwork must run after cosFont is assigned, because
 * it rebuilds that table and the PdfFontMetrics from the dictionary. Text goes out as single-byte
 * encoded strings when PrintCommand is true and as two-byte glyph ids otherwise, and glyph usage
 * is recorded through HidePackage and the W array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Specifies the characteristics of TrueType font.
    /// </summary>
    public class PdfTrueTypeFont
        : PdfFont
    {
        /// <summary>
        /// Parsed font program. It stays null when the dictionary constructor is told not to load,
        /// or when no FontFile2 stream exists; several members check for null, while others such as
        /// AttachPartition, OrderTeltanex and GetGlyphOutline assume it is set.
        /// </summary>
        protected OtfFont otfFont;
        /// <summary>
        /// Feature set passed to every glyph lookup (EnableImage, CheckOutline, EditView); in
        /// SearchConnection its NavigateRegistry values are also appended to the parser's list.
        /// </summary>
        internal PdfTrueTypeFontFeatures rootContainer;
        /// <summary>
        /// Flat width table of (first code, last code, width) triples, filled by SearchAction and
        /// read by GetCharWidth only when otfFont is null.
        /// </summary>
        private ushort[] containerCache;
        /// <summary>
        /// When true, FreeConfig also hands the text itself to HidePackage, not just the glyph
        /// indexes.
        /// </summary>
        protected bool enableTextCopy;
        private bool cancelEnabled;
        private string outputList;

        /// <summary>
        /// Wraps a font dictionary read from a document; rootContainer decides whether an embedded
        /// FontFile2 program is parsed, and UpdateMethod passes false so it can attach its own
        /// program afterwards.
        /// </summary>
        internal PdfTrueTypeFont(PdfCosDictionary versionCache, bool rootContainer)
        {
            this.rootContainer = new PdfTrueTypeFontFeatures();
            this.cosFont = versionCache;
            var descriptor = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (descriptor != null)
            {
                var fontStream = descriptor[PdfNames.FontFile2] as PdfCosStream;
                if (fontStream != null && rootContainer)
                {
                    // The embedded program is parsed from offset 0 of the decoded stream, and the
                    // font name is then taken from the program rather than from the descriptor.
                    var fontStreamParser = new OtfStreamParser(fontStream.DecodedStream, 0, null);
                    this.otfFont = fontStreamParser.LoadFont();
                    this.outputList = this.otfFont.DisconnectNetwork;
                }
                else
                {
                    // Without a loaded program, the name comes from the dictionary: the first
                    // character of the read value is dropped and, if the separator string is
                    // found, only the text after its first occurrence is kept.
                    this.outputList = versionCache.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(68906), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(131)).Substring(1);
                    var ind = this.outputList.IndexOf (MivaFen.Xamarin.Android.FunctionResolver.OpenNode(24875));
                    if (ind != -1)
                        this.outputList = this.outputList.Substring (ind + 1);
                }
            }
            // The encoding name is read either directly from /Encoding or from /BaseEncoding
            // inside an encoding dictionary; when neither exists, an empty name is passed to
            // SearchConnection.
            var encodingName = versionCache[PdfNames.Encoding] as PdfCosName;
            if (encodingName == null)
            {
                var encodingDic = versionCache[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDic != null)
                    encodingName = encodingDic[PdfNames.BaseEncoding] as PdfCosName;
            }
            string enc = encodingName != null ? encodingName.Value : "";
            this.encoding = PdfEncoding.SearchConnection(enc);
            this.enableTextCopy = true;
            // Must come after cosFont and encoding are set, since it reads the widths and
            // descriptor from CosFont to build the width table and metrics.
            this.DisconnectNetwork();
        }

        internal PdfTrueTypeFont(string versionCache, int rootContainer, double containerCache, bool cancelEnabled, bool outputList, PdfTrueTypeFontFeatures activeCancel)
        {
            // The file is opened for shared reading and closed as soon as SearchConnection
            // returns.
            using (var classNameFile = new FileStream(versionCache, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                SearchConnection(classNameFile, rootContainer, containerCache, cancelEnabled, outputList, activeCancel);
            }
        }

        internal PdfTrueTypeFont(Stream versionCache, int rootContainer, double containerCache, bool cancelEnabled, bool outputList, PdfTrueTypeFontFeatures activeCancel)
        {
            // The caller keeps ownership of the stream; this constructor does not dispose it.
            this.SearchConnection(versionCache, rootContainer, containerCache, cancelEnabled, outputList, activeCancel);
        }

        internal PdfTrueTypeFont(PdfTrueTypeFont versionCache)
            : base()
        {
            // Copies size, font program, dictionary, metrics, encoding and flags from the source;
            // outputList is not copied, so Name stays unset, and a new default feature set
            // replaces the source's.
            this.Size = versionCache.Size;
            this.otfFont = versionCache.DisposeIcon;
            this.cosFont = versionCache.CosFont;
            this.fontMetrics = versionCache.fontMetrics;
            this.encoding = versionCache.ReduceAction;
            this.enableTextCopy = versionCache.enableTextCopy;
            this.cancelEnabled = versionCache.cancelEnabled;
            this.rootContainer = new PdfTrueTypeFontFeatures();
        }

        internal OtfFont DisposeIcon
        {
            get { return otfFont; }
            set { otfFont = value; }
        }

        internal override bool RegisterTreeNode
        {
            get
            {
                // Returning false sends NavigateDrive to the base implementation for this class.
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font is bold.
        /// </summary>
		public override bool Bold
        {
            // Setting Bold rewrites BaseFont and FontName through IncreaseDeployment, so the
            // dictionary must already exist.
            get { return bold; }
            set
            {
                bold = value;
                IncreaseDeployment();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font is italic.
        /// </summary>
		public override bool Italic
        {
            get { return italic; }
            set
            {
                italic = value;
                this.IncreaseDeployment();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether font should be embedded in smallest possible subset which can cover all rendered characters.
        /// </summary>
		public bool EnableFontSubset
        {
            // Setting the flag forwards it to the font program and then adds or strips the
            // '+'-separated name prefix through ConnectRegistry; otfFont must be loaded.
            get { return cancelEnabled; }
            set
            {
                cancelEnabled = value;
                this.otfFont.DisposeIcon = cancelEnabled;
                ConnectRegistry(cancelEnabled);
            }
        }

        internal override double AttachAspect
        {
            get
            {
                // Reads one descriptor metric (default -1), falls back to a second metric, and
                // then to 750. The chosen value is scaled to the font size: for example, Size 12
                // and 700 give 12 * 700 / 1000 = 8.4.
                var ret = 750d;
                PdfCosDictionary descriptor = null;
                // The descriptor sits in the top dictionary when PrintCommand is true, and in the
                // first DescendantFonts entry otherwise.
                if (PrintCommand == true)
                    descriptor = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                else
                {
                    var descFont = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                    var font = descFont[0] as PdfCosDictionary;
                    descriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
                ret = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66394), -1d);
                if (ret < 0)
                {
                    ret = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66443), -1d);
                    if (ret < 0)
                        ret = 750d;
                }
                return this.Size * ret / 1000d;
            }
        }

        internal override double SplitTeltanex
        {
            get
            {
                // The line height is the font size unless ascent plus absolute descent exceeds
                // 1000 units. For example, ascent 900 and descent -300 give 1200 / 1000 * 12 =
                // 14.4 at size 12.
                var height = Size;
                var range = fontMetrics.Ascent + Math.Abs(fontMetrics.Descent);
                if (range > 1000)
                    height = range / 1000d * Size;
                return height;
            }
        }

        internal override bool PrintCommand
        {
            get
            {
                // Compares a dictionary entry, read with an empty default, against a fixed value.
                // True selects the top-dictionary paths (single-byte encoding, /Widths), and false
                // selects the DescendantFonts paths with two-byte glyph ids.
                return this.CosFont.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(439), "") == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20241) ;
				}
		}

        internal int AttachPartition
        {
            get
            {
                // Design units per em from the program's head table; throws if no program is
                // loaded.
                return this.otfFont.HeadTable.UnitsPerEm;
            }
        }

        public string Name
        {
            get
            {
                return outputList;
            }
        }

        void SearchConnection(Stream versionCache, int rootContainer, double containerCache, bool cancelEnabled, bool outputList, PdfTrueTypeFontFeatures activeCancel)
        {
            // Shared setup for the file and stream constructors. A null feature set is replaced by
            // a default one before it is stored.
            this.Size = containerCache;
            if (activeCancel == null)
                activeCancel = new PdfTrueTypeFontFeatures();
            this.rootContainer = activeCancel;
            int[] traceListTypes = OtfParser.versionCache;
            if (this.rootContainer != null)
            {
                int[] ind = this.rootContainer.NavigateRegistry();
                if (ind.Length > 0)
                {
                    // Concatenates the parser's base list with the feature list, base entries
                    // first. For example, 3 base values plus 2 feature values give a 5-element
                    // array.
                    int[] neww = new int[traceListTypes.Length + ind.Length];
                    Array.Copy(traceListTypes, neww, traceListTypes.Length);
                    Array.Copy(ind, 0, neww, traceListTypes.Length, ind.Length);
                    traceListTypes = neww;
                }
            }
            var fontStreamParser = new OtfStreamParser(versionCache, rootContainer, traceListTypes);
            // Parsing is done with the feature set and the outputList flag; BatchBuildTreeNode
            // then builds the COS dictionary from the parsed program.
            this.otfFont = fontStreamParser.QuoteSolution(this.rootContainer, outputList);

            BatchBuildTreeNode(cancelEnabled, outputList);
        }

        void BatchBuildTreeNode(bool versionCache, bool rootContainer)
        {
            // The field is set to true whatever versionCache is; both flags only reach
            // BatchBuildCondition, which produces cosFont.
            this.cancelEnabled = true;
            this.enableTextCopy = true;
            this.encoding = MivaFen.Xamarin.Android.MenuItemSet.SplitXmlFile;
            this.outputList = this.otfFont.DisconnectNetwork;
            this.cosFont = this.otfFont.BatchBuildCondition(versionCache, rootContainer);
            // Runs last, because it needs the freshly built cosFont to derive widths and metrics.
            this.DisconnectNetwork();
        }

        void IncreaseDeployment()
        {
            // Any existing suffix after the last comma is cut off first, so toggling styles
            // repeatedly does not stack suffixes. For example, a name "X,Y" becomes "X" before the
            // style strings are appended.
            string baseFont = this.cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            int ind = baseFont.LastIndexOf(',');
            if (ind != -1)
                baseFont = baseFont.Substring(0, ind);
            if (bold || italic)
            {
                baseFont += MivaFen.Xamarin.Android.FunctionResolver.OpenNode(68811);
                if (bold)
                    baseFont += MivaFen.Xamarin.Android.FunctionResolver.OpenNode(68814);
                if (italic)
                    baseFont += MivaFen.Xamarin.Android.FunctionResolver.OpenNode(68823);
            }
            // The same name is written to the top BaseFont, to the first descendant's BaseFont
            // when the top dictionary has no descriptor, and to the descriptor's FontName.
            this.cosFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
            var desc = this.cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (desc == null)
            {
                var arr = this.cosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (arr != null)
                {
                    if (arr.Length > 0)
                    {
                        var fnt = arr[0] as PdfCosDictionary;
                        fnt[PdfNames.BaseFont] = new PdfCosName(baseFont);
                        desc = fnt[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }
            if (desc != null)
                desc[PdfNames.FontName] = new PdfCosName(baseFont);
        }

        void DisconnectNetwork()
        {
            // Rebuilds the width table first, then looks for the descriptor in the top dictionary
            // and falls back to the first descendant font.
            this.SearchAction();
            var descriptor = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (descriptor == null)
            {
                var arr = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (arr != null)
                {
                    var asc = arr[0] as PdfCosDictionary;
                    if (asc != null)
                        descriptor = asc[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }
            if (descriptor != null)
            {
                // The font name drops the first character of the read value before EnableMenu is
                // applied. Each of the nine metrics defaults to 0 when absent.
                string nameStr = MivaFen.Xamarin.Android.FunctionSettings.EnableMenu(descriptor.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66375), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(131)).Substring(1));
                PdfCosArray fontBBox = descriptor[PdfNames.FontBBox] as PdfCosArray;
                // A missing FontBBox becomes an all-zero box. If no descriptor is found at all,
                // fontMetrics keeps its previous value.
                if (fontBBox == null)
                    fontBBox = new PdfCosArray(new double[] { 0, 0, 0, 0 });
                double m1 = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66394), 0);
                double m2 = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66409), 0);
                double m3 = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66426), 0);
                double m4 = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66443), 0);
                double m5 = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66464), 0);
                double m6 = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66481), 0);
                double m7 = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66494), 0);
                double m8 = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66507), 0);
                double m9 = descriptor.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66526), 0);
                this.fontMetrics = new PdfFontMetrics(nameStr, m1, m2, m3, m4, m5, m6, m7, m8, m9, fontBBox.DeleteBuilder());
            }
        }

        void SearchAction()
        {
            // Builds the triple table with the precedence /Widths, then W, then DW; a dictionary
            // with none of them yields an empty table.
            var widthsDic = new List<ushort>();
            PdfCosArray wArray = null;
            PdfCosNumber dwValue = null;

            var widthsArray = CosFont[PdfNames.Widths] as PdfCosArray;
            if (widthsArray == null)
            {
                var descFont = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (descFont != null)
                {
                    var fontsDictionary = descFont[0] as PdfCosDictionary;
                    if (fontsDictionary != null)
                    {
                        wArray = fontsDictionary[PdfNames.W] as PdfCosArray;
                        dwValue = fontsDictionary[PdfNames.DW] as PdfCosNumber;
                    }
                }
            }
            if (widthsArray != null)
            {
                // In the /Widths form each entry covers one code, counting up from the start code
                // (default 0). For example, start 32 and widths [250 333] give (32,32,250) and
                // (33,33,333).
                var beginChar = CosFont.PublishPartition(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(68836), 0);
                for (int i = 0; i < widthsArray.Length; i++)
                {
                    var width = widthsArray.GetElementAsNumber(i);
                    //add found character
                    widthsDic.Add((ushort)beginChar);
                    widthsDic.Add((ushort)beginChar);
                    widthsDic.Add((ushort)width);
                    beginChar++;
                }
            }
            else if (wArray != null)
            {
                ushort chr;
                ushort endChr;
                ushort wdth;
                int cnt, i;

                PdfCosObject item;
                PdfCosArray warr = null;

                cnt = wArray.Length;

                // Walks the W array in its two forms: "c [w1 w2 ...]" gives consecutive
                // single-code triples, and "c1 c2 w" gives one range triple. For example, [10 [500
                // 600] 20 30 700] gives (10,10,500), (11,11,600) and (20,30,700).
                for (i = 0; i < cnt; )
                {
                    chr = (ushort)wArray.GetElementAsNumber(i);

                    item = wArray[i + 1];
                    warr = item as PdfCosArray;
                    if (warr != null)
                    {
                        int wlength = warr.Length;
                        for (ushort j = 0; j < wlength; j++)
                        {
                            wdth = (ushort)warr.GetElementAsNumber(j);
                            widthsDic.Add((ushort)(chr + j));
                            widthsDic.Add((ushort)(chr + j));
                            widthsDic.Add(wdth);
                        }
                        // The list form consumes two entries and the range form consumes three,
                        // which keeps i on the next start code.
                        i += 2;
                    }
                    else
                    {
                        endChr = (ushort)wArray.GetElementAsNumber(i + 1);
                        wdth = (ushort)wArray.GetElementAsNumber(i + 2);

                        widthsDic.Add(chr);
                        widthsDic.Add(endChr);
                        widthsDic.Add(wdth);
                        i += 3;
                    }
                }
            }
            else if (dwValue != null)
            {
                // A default width applies to the whole 0 to 0xFFFF code range, and it is used only
                // when no W array exists.
                widthsDic.Add(0);
                widthsDic.Add(0xFFFF);
                widthsDic.Add((ushort)dwValue.Value);
            }
            this.containerCache = widthsDic.ToArray();
        }

        internal PdfTrueTypeFont UpdateMethod()
        {
            var fnt = this as PdfTrueTypeFont;
            if (otfFont == null)
            {
                var descriptor = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                if (descriptor != null)
                {
                    var fontStream = descriptor[PdfNames.FontFile2] as PdfCosStream;
                    if (fontStream != null)
                    {
                        var fontStreamParser = new OtfStreamParser(fontStream.DecodedStream, 0, null);
                        otfFont = fontStreamParser.LoadFont();
                    }
                    else
                    {
                        // Without an embedded FontFile2 stream, the program is looked up through
                        // OtfParser by ReplacePath.
                        var ms = OtfParser.EnableMenu(ReplacePath, 0);
                        if (ms != null)
                        {
                            var fontStreamParser = new OtfStreamParser(ms);
                            otfFont = fontStreamParser.LoadFont();
                            ms = null;
                        }
                    }
                }
            }
            if (otfFont != null)
            {
                //clone font
                fnt = new PdfTrueTypeFont(CosFont, false);
                fnt.otfFont = otfFont;
                fnt.cosFont = otfFont.BatchBuildCondition(true, true);
                fnt.Size = Size;
                fnt.DisconnectNetwork();
            }
            return fnt;

        }

        internal override double NavigateDrive(string versionCache)
        {
            if (this.RegisterTreeNode)
            {
                double ret = 0;
                if (versionCache != null)
                {
                    if (versionCache.Length == 1)
                    {
                        ret = GetCharWidth(versionCache[0]);
                    }
                    else
                    {
                        // Sums glyph widths plus the pair adjustment between each glyph and the
                        // one before it. For example, widths 500 and 600 with an adjustment of -50
                        // give 1050; at Size 10 that is 1050 * 10 / 1000 = 10.5.
                        var prevOtf = otfFont.EnableImage(Convert.ToInt32(versionCache[0], CultureInfo.InvariantCulture), rootContainer);
                        ret = otfFont.InsertBookmark(prevOtf);
                        for (int i = 1; i < versionCache.Length; i++)
                        {
                            var otf = otfFont.EnableImage(Convert.ToInt32(versionCache[i], CultureInfo.InvariantCulture), rootContainer);
                            var cw = otfFont.InsertBookmark(otf);
                            ret += cw;
                            var off = otfFont.UpdateMethod(prevOtf, otf);
                            ret += off;
                            prevOtf = otf;
                        }
                    }
                }
                var spacing = 0d;
                // Extra width is added only when the font is both bold and italic: Size / 10 *
                // 0.39, which is 0.39 at size 10.
                if (this.Bold == true)
                {
                    if (this.Italic == true)
                        spacing = this.Size / 10 * 0.39;
                }
                return ret * Size / 1000d + spacing;
            }
            return base.NavigateDrive(versionCache);
        }

        /// <summary>
        /// Encodes the given string according to font encoding.
        /// </summary>
        /// <param name="text">Text to encode</param>
        /// <returns>Encoded text.</returns>
        public override byte[] EncodeString(string text)
        {
            if (text == null)
                throw new ArgumentNullException(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(68857));

            byte[] ret = null;
            // In the PrintCommand case the text is first passed through DeleteLine and then
            // encoded with the fixed encoding from MenuItemSet.
            if (this.PrintCommand == true)
            {
                text = this.DeleteLine(text);
                ret = MivaFen.Xamarin.Android.MenuItemSet.SplitXmlFile.AttachAspect(text);
            }
            else if (otfFont != null)
            {
                int gi;
                // Writes two bytes per character, holding the glyph id high byte first, so id
                // 0x0123 becomes 0x01, 0x23. A negative id leaves both bytes at 0.
                ret = new byte[text.Length * 2];

                for (int i = 0; i < text.Length; i++)
                {
                    gi = otfFont.EnableImage(text[i], rootContainer);
                    if (gi >= 0)
                    {
                        ret[2 * i] = (byte)(gi >> 8 & 255);
                        ret[2 * i + 1] = (byte)(gi & 255);
                    }
                }
            }
            else
                ret = encoding.AttachAspect(text);
            return ret;
        }

        internal override byte[] SortCommand(PdfEncoding versionCache, string rootContainer, double[] containerCache, bool cancelEnabled)
        {
            byte[] ret = null;
            // This path uses the encoding field rather than the encoding argument.
            if (this.PrintCommand == true)
                return base.SortCommand(encoding, rootContainer, containerCache, cancelEnabled);

            StringBuilder sb = new StringBuilder(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(25674));
            if (otfFont != null)
            {
                var codes = MivaFen.Xamarin.Android.DirectoryInvoker.NavigateMenuItem(rootContainer);
                // Text becomes code points and then glyph ids through CheckOutline. Without
                // positions, glyphs with negative ids are skipped.
                var newCodes = otfFont.CheckOutline(codes, this.rootContainer);

                if (containerCache == null || containerCache.Length == 0)
                {
                    for (int i = 0; i < newCodes.Length; i++)
                    {
                        if (newCodes[i] >= 0)
                            sb.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66545), newCodes[i] >> 8 & 255, newCodes[i] & 255);
                    }
                }
                else
                {
                    // With positions, the first entry is the starting point. For each later glyph,
                    // the previous glyph's advance is Size * width / 1000. A NaN position means
                    // "follow on naturally", so cur only moves by that advance.
                    double cur = containerCache[0];
                    double dx;
                    double charSize;
                    for (int i = 0; i < newCodes.Length; i++)
                    {
                        // Glyphs past the end of the position array get no adjustment, and cur is
                        // not updated for them.
                        if (i > 0 && i < containerCache.Length)
                        {
                            charSize = Size * TestContext(newCodes[i - 1]) / 1000;
                            dx = containerCache[i];
                            if (double.IsNaN(dx))
                                dx = cur + charSize;
                            else
                            {
                                sb.Append(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(25677));
                                // A set position closes the string, emits an adjustment and
                                // reopens it. For example, at Size 10 with cur 0, a previous width
                                // of 500 (advance 5) and dx 6, tj = -(6 - 0 - 5) * 1000 / 10 =
                                // -100.
                                double tj = -(dx - cur - charSize) * 1000 / this.Size;
                                sb.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66574), tj);
                                sb.Append(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(25674));
                            }
                            cur = dx;
                        }
                        var code = newCodes[i];
                        sb.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66545), code >> 8 & 255, code & 255);
                    }
                }
            }
            else
            {
                // Without a program, each encoded byte is formatted on its own through the same
                // fixed format string that EditFunction uses.
                ret = encoding.AttachAspect(rootContainer);
                for (int i = 0; i < ret.Length; i++)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(68866), ret[i]);
                }
            }
            sb.Append(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(25677));
            ret = MivaFen.Xamarin.Android.MenuItemSet.SplitXmlFile.AttachAspect(sb.ToString());
            return ret;
        }

        internal override byte[] EditFunction(string versionCache, double rootContainer, bool containerCache)
        {
            byte[] ret = null;

            if (this.PrintCommand == true)
                ret = base.EditFunction(versionCache, rootContainer, false);
            else
            {
                int cnt = 0;
                //count spaces
                for (int i = 0; i < versionCache.Length; i++)
                {
                    if (versionCache[i] == ' ')
                        cnt++;
                }
                String strDelta = "";
                if (cnt > 0)
                {
                    // Spreads the gap between the target width and the measured width evenly over
                    // the spaces, in thousandths of the font size. For example, target 100,
                    // measured 90, 2 spaces and Size 10 give 1000 * 10 / 2 / 10 = 500 before each
                    // space.
                    double delta = 1000.0 * (rootContainer - this.NavigateDrive(versionCache)) / cnt / Size;
                    strDelta = string.Format(CultureInfo.InvariantCulture, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66597), delta);
                }
                StringBuilder sb = new StringBuilder(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(25674));
                if (otfFont == null)
                {
                    var bytes = encoding.AttachAspect(versionCache);
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        if (bytes[i] == (byte)' ')
                            sb.Append(strDelta);
                        sb.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(68866), bytes[i]);
                    }
                }
                else if(containerCache && versionCache.Length > 1)
                {
                    var prevCode = otfFont.EnableImage(Convert.ToInt32(versionCache[0]), this.rootContainer);
                    sb.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66545), prevCode >> 8 & 255, prevCode & 255);
                    for (int i = 1; i < versionCache.Length; i++)
                    {
                        var currentCode = otfFont.EnableImage(Convert.ToInt32(versionCache[i]), this.rootContainer);
                        // A non-zero pair adjustment is written negated before the current glyph,
                        // matching the direction used in the positioned output.
                        var offset = otfFont.UpdateMethod(prevCode, currentCode);
                        if(offset != 0)
                            sb.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(68881),-offset);

                        if (versionCache[i] == ' ')
                            sb.Append(strDelta);
                        sb.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66545), currentCode >> 8 & 255, currentCode & 255);
                        prevCode = currentCode;
                    }
                }
                else
                {
                    for (int i = 0; i < versionCache.Length; i++)
                    {
                        if (versionCache[i] == ' ')
                            sb.Append(strDelta);
                        int ind = otfFont.EnableImage(Convert.ToInt32(versionCache[i]), this.rootContainer);
                        // An unmapped character is written as glyph 0 instead of being skipped, so
                        // the output keeps one glyph per character.
                        if (ind == -1)
                            ind = 0;
                        sb.AppendFormat(CultureInfo.InvariantCulture, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(66545), ind >> 8 & 255, ind & 255);
                    }
                }
                sb.Append(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(25677));
                ret = MivaFen.Xamarin.Android.MenuItemSet.SplitXmlFile.AttachAspect(sb.ToString());
            }
            return ret;
        }

        internal void OrderTeltanex(int versionCache)
        {
            // Marks the glyph as used in the program; in the DescendantFonts case it also makes
            // sure the W array covers it, assuming DescendantFonts[0] and its W array exist.
            otfFont.HidePackage(versionCache);
            if (!PrintCommand)
            {
                var descFont = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                var fontsDictionary = descFont[0] as PdfCosDictionary;
                var wArray = fontsDictionary[PdfNames.W] as PdfCosArray;
                UpdateWidthsForGlyph(versionCache, wArray);
            }
        }

        /// <summary>
        /// Same as OrderTeltanex, for several glyphs at once.
        /// </summary>
        internal void TestActivity(int[] versionCache)
        {
            // The glyphs are marked in one HidePackage call, then each one is checked against W in
            // turn.
            otfFont.HidePackage(versionCache);
            if (!PrintCommand)
            {
                var descFont = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                var fontsDictionary = descFont[0] as PdfCosDictionary;
                var wArray = fontsDictionary[PdfNames.W] as PdfCosArray;
                for (int i = 0; i < versionCache.Length; i++)
                {
                    UpdateWidthsForGlyph(versionCache[i], wArray);
                }
            }
        }

        protected void UpdateWidthsForGlyph(int glyphIndex, PdfCosArray wArray)
        {
            // Scans W for a range entry "start end width" or a list entry "start [widths]" that
            // covers the glyph; negative glyph ids are ignored.
            var isFounded = false;
            if (glyphIndex >= 0)
            {
                for (int i = 0; i < wArray.Length; i++)
                {
                    var start = wArray.GetElementAsNumber(i);
                    var end = wArray.InsertBookmark(i + 1) as PdfCosNumber;
                    if(end != null)
                    {
                        if (start <= glyphIndex && glyphIndex <= end.Value)
                        {
                            isFounded = true;
                            break;
                        }
                        // Together with the loop's own increment, this skips three entries for the
                        // range form and two for the list form.
                        i += 2;
                    }
                    else
                    {
                        var warr = wArray[i + 1] as PdfCosArray;
                        if (warr != null)
                        {
                            if (start <= glyphIndex && glyphIndex < start + warr.Length)
                            {
                                isFounded = true;
                                break;
                            }
                            i++;
                        }
                    }
                }
                if (isFounded == false)
                {
                    // An uncovered glyph is appended as "glyph [width]" using the program's width.
                    // For example, W = [5 [500 600]] covers glyphs 5 and 6, so glyph 7 is appended
                    // as 7 [w].
                    var cw = otfFont.InsertBookmark(glyphIndex);
                    var widths = new PdfCosArray( new double[] { cw });
                    wArray.Add(new PdfCosNumber(glyphIndex));
                    wArray.Add(widths);
                }
            }
        }

        internal override void FreeConfig(string versionCache)
        {
            if (otfFont != null)
            {
                // Does nothing without a loaded program; otherwise it maps the text to glyphs,
                // records them and their widths, and, when enableTextCopy is set, also passes the
                // text so it can be recorded alongside them.
                var cd = MivaFen.Xamarin.Android.DirectoryInvoker.NavigateMenuItem(versionCache);
                int[] newIndexes = otfFont.CheckOutline(cd, rootContainer);
                this.TestActivity(newIndexes);
                if (enableTextCopy == true)
                    otfFont.HidePackage(versionCache, rootContainer);
            }
        }

        internal ushort TestContext(int versionCache)
        {
            // Returns the glyph width as an unsigned 16-bit value, or 0 when no program is loaded;
            // IncreaseIcon adds these widths up for an array of glyphs.
            ushort ret = 0;
            if (this.otfFont != null)
            {
                ret = (ushort)otfFont.InsertBookmark(versionCache);
            }
            return ret;
        }

        internal int IncreaseIcon(int[] versionCache)
        {
            int w = 0;
            for (int i = 0; i < versionCache.Length; i++)
            {
                w += TestContext(versionCache[i]);
            }
            return w;
        }

        internal void ConnectRegistry(bool versionCache)
        {
            // A '+' in BaseFont marks the subset name form. Enabling adds a tag from the program
            // only when no '+' exists, and disabling keeps the fixed prefix plus the text after
            // the first '+'. For example, "A+B" becomes the prefix followed by "B".
            var name = cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            int i = name.IndexOf('+');
            if (versionCache == true)
            {
                if (i < 0)
                    name = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(131) + this.otfFont.NavigateControl() + name.Substring(1);
            }
            else
            {
                if (i >= 0)
                    name = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(131) + name.Substring(i + 1);
            }
            ResolveOutline(new PdfCosName(name));
        }

        void ResolveOutline(PdfCosName versionCache)
        {
            // The new name is written to the top BaseFont and, if there are descendants, to the
            // first descendant's BaseFont. FontName is then set on the descriptor of whichever
            // dictionary was reached last.
            var cd = this.cosFont;
            cd[PdfNames.BaseFont] = versionCache;
            var arr = cd[PdfNames.DescendantFonts] as PdfCosArray;
            if (arr != null)
            {
                cd = arr[0] as PdfCosDictionary;
                cd[PdfNames.BaseFont] = versionCache;
            }
            var desc = cd[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (desc != null)
                desc[PdfNames.FontName] = versionCache;
        }

        /// <summary>
        /// Gets the em width of the glyph.
        /// </summary>
        /// <param name="glyph">Glyph identifier.</param>
        /// <returns>Glyph width.</returns>
        public int GetGlyphEmWidth(int glyph)
        {
            // Returns 0 when no program is loaded; otherwise the value comes from ReplaceTreeNode.
            var ret = 0;
            if (this.otfFont != null)
                ret = this.otfFont.ReplaceTreeNode(glyph);
            return ret;
        }

        /// <summary>
        /// Force keeping of glyphs for chars
        /// </summary>
        /// <param name="chars">Array of chars to update.</param>
        public void UpdateCharsSubset(char[] chars)
        {
            // Goes through FreeConfig, so nothing is recorded when no program is loaded.
            string s = new string(chars);
            this.FreeConfig(s);
        }

        /// <summary>
        /// Force keeping of glyphs
        /// </summary>
        /// <param name="glyphs">Array of glyph ids to keep.</param>
        public void UpdateGlyphsSubset(int[] glyphs)
        {
            // Passes the ids straight to TestActivity, which requires a loaded program.
            this.TestActivity(glyphs);
        }

        /// <summary>
        /// Get the width of the symbol.
        /// </summary>
        /// <param name="charCode">Character code.</param>
        /// <returns>Symbol width.</returns>
		public override double GetCharWidth(char charCode)
        {
            // With a program, the character is mapped to a glyph and that glyph's width is read.
            // Otherwise the first triple whose range contains the code wins. A missing entry, or a
            // width of 0, becomes 1000: with a table entry (32,32,250), ' ' gives 250 and 'A'
            // gives 1000.
            double width = 0;
            if (this.otfFont != null)
            {
                var gid = this.otfFont.EnableImage(charCode, rootContainer);
                width = this.otfFont.InsertBookmark(gid);
            }
            else
            {
                if (containerCache != null)
                {
                    for (int i = 0; i < containerCache.Length; i += 3)
                    {
                        if (charCode >= containerCache[i] && charCode <= containerCache[i + 1])
                        {
                            width = containerCache[i + 2];
                            break;
                        }
                    }
                }
                if (width == 0)
                    width = 1000;
            }
            return width;
        }

        /// <summary>
        /// Get the glyph outline
        /// </summary>
        /// <param name="codePoint">Character code.</param>
        /// <returns>Symbol outline as <see cref="PdfPath"/>.</returns>
        public PdfPath GetGlyphOutline(int codePoint)
        {
            PdfPath ret = null;
            // Maps the code point to a glyph with the feature set; an unmapped code (-1) returns
            // null instead of an outline.
            int glyph = this.otfFont.EditView(codePoint, this.rootContainer);
            if (glyph != -1)
                ret = this.otfFont.HidePage(glyph);
            return ret;
        }
    }
}
