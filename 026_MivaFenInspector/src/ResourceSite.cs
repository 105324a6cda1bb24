/*
 * Converts text into encoded byte payloads and measures it for layout, as the abstract base of
 * several converters that a static factory chooses between. SavePage and AddMethod rewrite braces
 * and RTF-style control words into markup tags. EditBuilder wraps that markup, optionally adding
 * per-character offset groups, and hands it to a ServerContext's DetachStore for bytes, which
 * BuildBitmap then trims. DetachVector scales the per-character widths from CopyMethod by
 * SaveEmulator, and both line fitting in ExitToolbar and the offset maths depend on it;
 * SaveEmulator starts at zero, so every width is zero until it is set. PublishBookmark picks a
 * subclass from a dictionary's vendor entry, and PublishProcess writes a text prolog plus code
 * definitions into a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;

namespace MivaFen.Inspector
{
    public abstract partial class ResourceSite
    {
        /// <summary>
        /// Six-character string built in the constructor from random character codes.
        /// </summary>
        protected string addressAvailable;
        private double publishPane;
        private double batchBuildNetwork;
        protected ServerContext categoryEnabled;
        protected AddinProvider childAddress;
        protected AddinHelper logHeader;
        /// <summary>
        /// Size that scales every width; the constructor does not set it, so it stays zero until
        /// SaveEmulator is assigned.
        /// </summary>
        private double saveEmulator;
        protected bool dataHeader;
        protected bool categorySet;
        private bool findIcon;
        private bool processControl;
        private double editView;

        /// <summary>
        /// Seeds a random generator from a fresh GUID plus the tick count, builds addressAvailable
        /// from six draws and sets the two size defaults.
        /// </summary>
        internal ResourceSite()
        {
            this.attachBitmap = (FileTable)32385;
            byte[] bytes = Guid.NewGuid().ToByteArray();
            int seed = 43;
            int index = 0;

            // Only the eight even-indexed GUID bytes are summed. The shift (7 - index) & 7 gives
            // weights 128, 32, 8 and 2 for indexes 0 to 6 and repeats them for 8 to 14, so seed
            // stays between 43 and 86743.
            while (index < bytes.Length)
            {
                seed += bytes[index] * (1 << ((7 - index) & 7));
                checked { index += 2; }
            }

            Random random = new Random(Environment.TickCount + seed);
            // Each draw is 0 to 10 plus a step of 11, so the six codes fall in disjoint bands
            // 0–10, 11–21, 22–32, 33–43, 44–54 and 55–65. If every draw is 0, the codes are 0, 11,
            // 22, 33, 44 and 55.
            int code1 = random.Next(11) + 0;
            int code2 = random.Next(11) + 11;
            int code3 = random.Next(11) + 22;
            int code4 = random.Next(11) + 33;
            int code5 = random.Next(11) + 44;
            int code6 = random.Next(11) + 55;

            // Each code is cast to char, so the string always has exactly six characters, and the
            // first two are always control characters below 32.
            this.addressAvailable = String.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}{4}{5}",
                (char)code1, (char)code2, (char)code3, (char)code4, (char)code5, (char)code6);

            this.publishPane = 8.5;
            this.batchBuildNetwork = 11.0;
        }

        private FileTable attachBitmap;

        public FileTable AttachBitmap
        {
            get { return this.attachBitmap; }
            set { this.attachBitmap = value; }
        }

        public double PublishPane
        {
            get { return this.publishPane; }
            set { this.publishPane = value; }
        }

        public double BatchBuildNetwork
        {
            get { return this.batchBuildNetwork; }
            set { this.batchBuildNetwork = value; }
        }

        internal ServerContext AddStub
        {
            get { return this.categoryEnabled; }
            set { this.categoryEnabled = value; }
        }

        /// <summary>
        /// Read-only here: childAddress has no setter in this class, so only code with access to
        /// the protected field can assign it.
        /// </summary>
        public AddinProvider DetachClient
        {
            get { return this.childAddress; }
        }

        public AddinHelper ViewPane
        {
            get { return this.logHeader; }
        }

        internal virtual bool RemoveGroup
        {
            get { return false; }
        }

        internal virtual bool DetachRegistry
        {
            get { return false; }
        }

        /// <summary>
        /// When the markup contains "shapetype", everything up to ten characters past the match
        /// start is replaced by "&lt;object&gt;&lt;v:". Example: in "ab shapetype x:y" the match is
        /// at 3, the text from index 13 is kept, and the result is "&lt;object&gt;&lt;v:x:y".
        /// Without a match the text is returned unchanged.
        /// </summary>
        internal string ListControl
        {
            get
            {
                string text = this.ExtractSelection;
                int index = text.IndexOf("shapetype");

                if (index >= 0)
                {
                    text = "<object><v:" + text.Substring(index + 10);
                }

                return text;
            }
        }

        /// <summary>
        /// Reads the "rtf:instream" entry through logHeader, so logHeader must be set before this
        /// or ListControl is read.
        /// </summary>
        internal string ExtractSelection
        {
            get { return this.logHeader.CleanPackage("rtf:instream", ""); }
        }

        /// <summary>
        /// Both factors are fixed in the base class and can be overridden.
        /// </summary>
        internal virtual double DisposeGroup
        {
            get { return 0.9473684210526315; }
        }

        internal virtual double SaveAspect
        {
            get { return 0.9473684210526315; }
        }

        /// <summary>
        /// Encodes through the two-argument EditBuilder, which takes the no-positions path with
        /// TreeNodeQueue.AddAssembly unless a subclass overrides it. It returns every byte except
        /// the last five.
        /// </summary>
        public virtual byte[] BuildBitmap(string html)
        {
            if (html == null)
            {
                throw new ArgumentNullException("html");
            }
            else
            {
                byte[] bytes = this.EditBuilder(html, false);
                // Needs at least five encoded bytes: with fewer, this length is negative and the
                // array allocation throws.
                byte[] dst = new byte[bytes.Length - 5];
                Array.Copy(bytes, 0, dst, 0, dst.Length);
                return dst;
            }
        }

        internal virtual bool OrderComponent
        {
            get { return false; }
        }

        /// <summary>
        /// Passing null positions selects the plain path of the overload below; the flag is handed
        /// on unchanged.
        /// </summary>
        internal byte[] EditBuilder(string text, bool flag)
        {
            return this.EditBuilder(TreeNodeQueue.AddAssembly, text, (double[])null, flag);
        }

        /// <summary>
        /// Without positions the markup is wrapped and encoded whole. With positions, each
        /// character after the first may be preceded by an offset group that shifts it away from
        /// where its predecessor's width would place it.
        /// </summary>
        internal virtual byte[] EditBuilder(ServerContext context, string text, double[] positions, bool flag)
        {
            byte[] src;

            if (positions == null || positions.Length == 0)
            {
                // The braces are added after SavePage runs, so they stay literal instead of
                // becoming document tags.
                text = "{" + this.SavePage(text) + "}";
                src = context.DetachStore(text);
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("{");
                // positions[0] only sets the starting point: the first character never gets an
                // offset group, and characters at or beyond positions.Length get none either.
                double previous = positions[0];

                for (int index = 0; index < text.Length; ++index)
                {
                    if (index > 0 && index < positions.Length)
                    {
                        // Expected advance of the previous character, its width times SaveEmulator
                        // over 200. Example: SaveEmulator 10 and the base width 600 give 30.
                        double advance = this.SaveEmulator * this.CopyMethod(text[index - 1]) / 200.0;
                        double position = positions[index];

                        // A NaN position means no explicit place is given. The character is
                        // assumed to sit at the expected advance and no group is written, so the
                        // next offset is measured from there.
                        if (double.IsNaN(position))
                        {
                            position = previous + advance;
                        }
                        else
                        {
                            // Each explicit position closes the open group, writes the offset
                            // control word and opens a new group. The doubled braces in the format
                            // string emit one literal brace.
                            builder.Append("}");
                            // Gap between the given and the expected position, negated and scaled
                            // by 1440 over SaveEmulator. Example: previous 0, advance 30, position
                            // 35 and SaveEmulator 10 give -(35 - 0 - 30) * 1440 / 10 = -720. A
                            // SaveEmulator of zero yields an infinity or NaN here instead of an
                            // exception, because the arithmetic is double.
                            double adjustment = -(position - previous - advance) * 1440.0 / this.SaveEmulator;
                            // The AppendFormat call formats the number with the invariant culture,
                            // so the decimal separator does not depend on the user's locale.
                            builder.AppendFormat(CultureInfo.InvariantCulture, "{{\\rt{0}", adjustment);
                            builder.Append("{");
                        }

                        // previous moves to the given or assumed position, so each offset is
                        // relative to the prior character and not to positions[0].
                        previous = position;
                    }

                    // Text characters pass through AddMethod one at a time, so braces taken from
                    // the text become tags and never mix with the literal braces this method
                    // writes.
                    builder.Append(this.AddMethod(text[index]));
                }

                builder.Append("}");
                src = context.DetachStore(builder.ToString());
            }

            return src;
        }

        /// <summary>
        /// Counts the line feeds, converts the text with SavePage, replaces each line feed with a
        /// break sequence and encodes the braced result with TreeNodeQueue.AddAssembly.
        /// </summary>
        internal virtual byte[] FreeView(string text, double width, bool flag)
        {
            int lineCount = 0;

            for (int index = 0; index < text.Length; ++index)
            {
                if (text[index] == '\n')
                {
                    checked { ++lineCount; }
                }
            }

            text = this.SavePage(text);
            double spacing = 720.0;

            if (lineCount > 0)
            {
                // Divides the leftover width by the number of line feeds. The width is measured
                // after SavePage, so tag characters count toward it. Example: width 100, measured
                // width 40, two line feeds and SaveEmulator 10 give 20 * 60 / 2 / 10 = 60.
                spacing = 20.0 * (width - this.DetachVector(text)) / (double)lineCount / this.SaveEmulator;
                string lineBreak = string.Format(CultureInfo.InvariantCulture, "</w:t><w:br/><w:t>", spacing);
                // SavePage leaves line feeds untouched, so they are still present to be replaced
                // here.
                text = text.Replace("\n", lineBreak);
            }

            text = "{" + text + "}";
            return TreeNodeQueue.AddAssembly.DetachStore(text);
        }

        /// <summary>
        /// The six prefixed forms are replaced before the bare braces; in the other order the
        /// generic "{" rule would break them up first. No inserted tag contains a brace, so later
        /// steps never rewrite earlier output. Example: "{\b1 x}" becomes "&lt;w:b&gt;x" followed
        /// by the closing tags.
        /// </summary>
        internal string SavePage(string text)
        {
            StringBuilder builder = new StringBuilder(text);
            builder.Replace("{\\b1 ", "<w:b>");
            builder.Replace("{\\i1 ", "<w:i>");
            builder.Replace("{\\u1 ", "<w:u>");
            builder.Replace("{\\sub ", "<w:sz w:val=\"10\"/>");
            builder.Replace("{\\super ", "<w:sz w:val=\"10\"/>");
            builder.Replace("{\\strike ", "<w:strike/>");
            builder.Replace("{", "<w:document><w:body><w:p><w:r>");
            builder.Replace("}", "</w:r></w:p></w:body></w:document>");
            return builder.ToString();
        }

        /// <summary>
        /// Single-character counterpart of SavePage, used by the positioned path of EditBuilder.
        /// The braces map to the same sequences as in SavePage, and any unlisted character comes
        /// back unchanged as a string.
        /// </summary>
        internal string AddMethod(char character)
        {
            string str = "";

            switch (character)
            {
                case '\b':
                    str = "<w:sz w:val=\"10\"/>";
                    break;
                case '\t':
                    str = "<w:sz w:val=\"10\"/>";
                    break;
                case '\n':
                    str = "<w:i>";
                    break;
                case '\f':
                    str = "<w:strike/>";
                    break;
                case '\r':
                    str = "<w:u>";
                    break;
                case '{':
                    str = "<w:document><w:body><w:p><w:r>";
                    break;
                case '}':
                    str = "</w:r></w:p></w:body></w:document>";
                    break;
                case '\\':
                    str = "<w:b>";
                    break;
                default:
                    str = character.ToString();
                    break;
            }

            return str;
        }

        /// <summary>
        /// Does nothing in this class.
        /// </summary>
        internal virtual void CloneMenuItem(string text)
        {
        }

        /// <summary>
        /// Returns how many characters of text fit on one line of the given width, counting a
        /// consumed line break and any trimmed leading spaces. A negative count signals that the
        /// first text run alone is too wide.
        /// </summary>
        protected internal virtual int ExitToolbar(string text, double width, OptionsLoader options)
        {
            int length = 0;
            int pieceLength = 0;
            int trimmed = 0;
            double lineWidth = 0.0;
            char[] trimChars = new char[1] { ' ' };
            char[] breakChars = new char[2] { '\x000A', '\x000D' };
            bool isText = false;
            bool isFirst = true;
            string rest;

            // Leading spaces are skipped only when options.EditSymbol equals
            // QueueEditor.lastPropStore, and they are still counted in the result through trimmed.
            if (options.EditSymbol != QueueEditor.lastPropStore)
            {
                rest = text;
            }
            else
            {
                rest = text.TrimStart(trimChars);
                trimmed = text.Length - rest.Length;
            }

            while (true)
            {
                // Each pass takes one piece: a single '\r' or '\n', a '\r\n' pair as one
                // two-character piece, or the text up to the next break or the end.
                int breakIndex = rest.IndexOfAny(breakChars);
                string piece;

                if (breakIndex >= 0)
                {
                    if (breakIndex == 0)
                    {
                        pieceLength = 1;

                        if ((rest[0] == '\r') && (rest.Length > 1) && (rest[1] == '\n'))
                        {
                            pieceLength = 2;
                        }

                        isText = false;
                    }
                    else
                    {
                        pieceLength = breakIndex;
                        isText = true;
                    }

                    piece = rest.Substring(0, pieceLength);
                    rest = rest.Substring(pieceLength);
                }
                else
                {
                    piece = rest;
                    pieceLength = piece.Length;
                    rest = "";
                    isText = true;
                }

                // Break pieces are measured too and add to lineWidth, but only text pieces can end
                // the line for being too wide.
                double pieceWidth = this.DetachVector(piece);

                // The first text piece is always taken whatever its width, so a line never comes
                // back empty because its first run is too long; that case is handled below.
                if (isText && lineWidth + pieceWidth > width && !isFirst)
                {
                    break;
                }

                lineWidth += pieceWidth;
                length += pieceLength;

                if (isText && isFirst)
                {
                    isFirst = false;

                    if (pieceWidth > width)
                    {
                        // With ProcessMenu, length restarts at zero and counts this piece's
                        // characters one by one until the next would overflow. Example:
                        // SaveEmulator 10 makes each base character 6 wide, so for "abcdef" at
                        // width 20 three characters fit (18) and the fourth would reach 24, giving
                        // 3. The reset also drops any break pieces counted earlier.
                        if (options.ProcessMenu)
                        {
                            double fitWidth = 0.0;
                            double charWidth = 0.0;
                            length = 0;
                            checked
                            {
                                for (; length < piece.Length; ++length)
                                {
                                    charWidth = this.DetachVector(piece.Substring(length, 1));

                                    if (fitWidth + charWidth > width)
                                    {
                                        break;
                                    }

                                    fitWidth += charWidth;
                                }
                            }
                        }
                        else
                        {
                            // Without ProcessMenu the full count is negated as a flag, so "abcdef"
                            // above returns -6 plus trimmed.
                            length = -length;
                        }

                        break;
                    }
                }

                // The loop stops right after a piece that starts with '\n' or '\t', or a CR-LF
                // piece. A lone '\r' break does not end the line here.
                if (piece != "" && (piece[0] == '\n' || piece[0] == '\t' || piece == "\r\n"))
                {
                    // The break piece has already been added to length, so the returned count
                    // includes it. Example: "ab\ncd" with room for everything returns 3.
                    break;
                }

                // Running out of text ends the line. An input of only trimmed spaces returns its
                // own length, and an empty input returns 0.
                if (rest == "")
                {
                    break;
                }
            }

            return checked(length + trimmed);
        }

        public double SaveEmulator
        {
            get { return this.saveEmulator; }
            set { this.saveEmulator = value; }
        }

        public virtual bool ShowConnection
        {
            get { return this.dataHeader; }
            set { this.dataHeader = value; }
        }

        public virtual bool SelectProcess
        {
            get { return this.categorySet; }
            set { this.categorySet = value; }
        }

        public bool FindIcon
        {
            get { return this.findIcon; }
            set { this.findIcon = value; }
        }

        public bool ProcessControl
        {
            get { return this.processControl; }
            set { this.processControl = value; }
        }

        public double EditView
        {
            get { return this.editView; }
            set { this.editView = value; }
        }

        /// <summary>
        /// Base width of 600 for every character. DetachVector, and through it EditBuilder and
        /// ExitToolbar, all go through this overridable method.
        /// </summary>
        public virtual double CopyMethod(char character)
        {
            return 600.0;
        }

        /// <summary>
        /// Width of the text at SaveEmulator: the character widths are in thousandths of the size.
        /// </summary>
        internal double DetachVector(string text)
        {
            double width = 0.0;

            for (int index = 0; index < text.Length; index++)
            {
                width += this.CopyMethod(text[index]);
            }

            // Example: "abc" at SaveEmulator 10 with the base width gives 3 * 600 * 10 / 1000 =
            // 18.
            return width * this.SaveEmulator / 1000.0;
        }

        /// <summary>
        /// Chooses a converter subclass from the dictionary's "vendor" entry. An unlisted vendor,
        /// or the third case without a font match and without a "data" list, gives null.
        /// </summary>
        internal static ResourceSite PublishBookmark(AddinHelper dictionary)
        {
            ResourceSite resourceSite = null;
            string vendor = dictionary.CleanPackage("vendor", "");
            string stream = dictionary.CleanPackage("rtf:instream", "");

            switch (vendor)
            {
                case "Microsoft\\ Corporation":
                    // Without an AddinHelper under SelectionLoader.log a TeltanexConverter is
                    // always used. The default for SelectionLoader.windowID is stored only after
                    // that converter is constructed, and only if the key is empty.
                    AddinHelper assist = dictionary[SelectionLoader.log] as AddinHelper;

                    if (assist == null)
                    {
                        resourceSite = new TeltanexConverter(dictionary);

                        if (dictionary[SelectionLoader.windowID] == null)
                        {
                            dictionary[SelectionLoader.windowID] = SelectionLoader.parentTimer;
                        }
                    }
                    else
                    {
                        int index = Array.IndexOf<string>(StandardFontMetrics.fontNames, stream);

                        // EmulatorInvoker needs both a known name in StandardFontMetrics.fontNames
                        // and a SelectionLoader.managerPosition entry; missing either falls back
                        // to TeltanexConverter.
                        if (index == -1 || dictionary[SelectionLoader.managerPosition] == null)
                        {
                            resourceSite = new TeltanexConverter(dictionary);
                        }
                        else
                        {
                            resourceSite = new EmulatorInvoker(dictionary);
                        }
                    }

                    break;
                case "Corel\\ Corporation":
                    resourceSite = new ViewScope(dictionary, false);
                    break;
                case "Xinha":
                    // IndexOf returns -1 when the name is absent, and the test is > 0, so a name
                    // matching only the first entry of CjkFontTables.FontNames does not select
                    // ActivatorOptions.
                    if (Array.IndexOf<string>(MivaFen.NetCore.CjkFontTables.FontNames, stream) > 0)
                    {
                        resourceSite = new ActivatorOptions(dictionary);
                    }
                    else
                    {
                        SolutionList data = dictionary.UncheckDirectory("data", null);

                        if (data != null)
                        {
                            // Only the first entry of the data list is read, and both outcomes of
                            // the "text/html" test create a ViewScope with true.
                            AddinHelper entry = data[0] as AddinHelper;
                            vendor = entry.CleanPackage("vendor", "");

                            if (vendor == "text/html")
                            {
                                resourceSite = new ViewScope(dictionary, true);
                            }
                            else
                            {
                                resourceSite = new ViewScope(dictionary, true);
                            }
                        }
                    }

                    break;
            }

            return resourceSite;
        }

        /// <summary>
        /// Writes a fixed text prolog, then one definition line per entry of codes in the
        /// dictionary's enumeration order, grouped in blocks of at most 128, then a closing line.
        /// Everything goes into a DirectoryContext stream wrapped in a WindowType.
        /// </summary>
        internal static WindowType PublishProcess(Dictionary<int, int[]> codes)
        {
            // One 4096-byte buffer is reused for every line: each line is encoded into it from
            // offset 0, and only the returned byte count is written.
            byte[] buffer = new byte[4096];
            DirectoryContext directoryContext = new DirectoryContext();
            string line = "abortpath curveto pop setrgbcolor\r\nclip dict putsettime showpage stringwidth translate\r\nclippath div exch scale  stroke\r\ncurrentfile dup moveto setdash\r\ncurrentpoint eofill fill setfileposition\r\ngrestore findfont neg setfont\r\ngsave fstat idiv setgray  lineto\r\ngstate index pdfmark\r\n/ReEncode{\r\n/ncd exch def /psf default_psf def/asz array psf length def\r\n0 1 psf length 1 sub{dup psf exch get dup type/stringtype eq\r\n{dup length/wm 3 - array copy /Differences aload pop{/df exch def\r\n/gn eq 0 eq{/gn exch def/df 2 sub def}if\r\ndup xcheck{\r\n cvx ncd gn get dup null eq\r\n { pop dup /Times-Roman 1 selectfont true charpath flattenpath\r\n currentpoint newpath moveto} \r\n {exch /CharStrings get /codecara known {dup /CharStrings get /codecara get exec} \r\nif setcachedevice dup xcheck{stroke}\r\nif }\r\nifelse\r\n}{2 copy get ncd 3 -1 roll gn\r\n\r\n%%EndSetup\r\n";
            int byteCount = TreeNodeQueue.AddAssembly.DetachStore(line, buffer, 0);
            directoryContext.Write(buffer, 0, byteCount);
            line = "11/4a{exch ncd 3 1 roll gn put}bind for\r\ndup dup 4 -1 roll put\r\n}{pop}ifelse}ifelse}for/wm 3 -1 roll 4 add[1.05 -1.17 -26.75 0 0 0]put\r\nwm -1 roll systemdict/makefont get exec/fd exch definefont pop}bind for\r\nljcur -1 def /copytagcurve{ljcur}bind def\r\n%%EndProlog";
            byteCount = TreeNodeQueue.AddAssembly.DetachStore(line, buffer, 0);
            directoryContext.Write(buffer, 0, byteCount);

            int remaining = codes.Count;

            if (remaining > 0)
            {
                // Each block holds up to 128 entries, opened by a line announcing its size and
                // closed by a fixed trailer. Example: 300 entries give blocks of 128, 128 and 44;
                // with no entries, neither header nor trailer is written.
                int blockSize = Math.Min(remaining, 128);
                int left = blockSize;
                line = string.Concat(blockSize.ToString(), " array/codecara exch def");
                byteCount = TreeNodeQueue.AddAssembly.DetachStore(line, buffer, 0);
                directoryContext.Write(buffer, 0, byteCount);

                foreach (KeyValuePair<int, int[]> keyValuePair in codes)
                {
                    if (keyValuePair.Value.Length == 1)
                    {
                        if (keyValuePair.Value[0] <= 0xFFFF)
                        {
                            // The doubled braces print literal ones, so key 5 with value 65 gives
                            // "/c5 {\065}def".
                            line = string.Format("/c{0} {{\\0{1}}}def", keyValuePair.Key, keyValuePair.Value[0]);
                        }
                        else
                        {
                            // Values above 0x10FFFF make char.ConvertFromUtf32 throw, ending the
                            // whole write with an exception.
                            string surrogates = char.ConvertFromUtf32(keyValuePair.Value[0]);
                            line = string.Format("/c{0} load def", keyValuePair.Key, (int)surrogates[0], (int)surrogates[1]);
                        }
                    }
                    else
                    {
                        // Several values build one line: the opening, one fragment per value, then
                        // the closing text.
                        line = string.Format("/c{0}{{", keyValuePair.Key);

                        for (int index = 0; index < keyValuePair.Value.Length; ++index)
                        {
                            if (keyValuePair.Value[index] <= 0xFFFF)
                            {
                                line += string.Format("\\0{0}{1}", keyValuePair.Key, keyValuePair.Value[index]);
                            }
                            else
                            {
                                string surrogates = char.ConvertFromUtf32(keyValuePair.Value[index]);
                                line += string.Format("(codecara ){0} get show", keyValuePair.Key, (int)surrogates[0], (int)surrogates[1]);
                            }
                        }

                        line += "}ifelse}bind def";
                    }

                    byteCount = TreeNodeQueue.AddAssembly.DetachStore(line, buffer, 0);
                    directoryContext.Write(buffer, 0, byteCount);

                    left -= 1;

                    // When a block's count runs out, the trailer is written, and if entries remain
                    // the next header follows before the loop continues.
                    if (left == 0)
                    {
                        byteCount = TreeNodeQueue.AddAssembly.DetachStore("{load def}copytag\r\n[/codecara load def/c0{/.notdef codecara 0 get exec}bind def\r\n", buffer, 0);
                        directoryContext.Write(buffer, 0, byteCount);
                        remaining -= blockSize;

                        if (remaining > 0)
                        {
                            blockSize = Math.Min(remaining, 128);
                            left = blockSize;
                            line = string.Concat(blockSize.ToString(), " array/codecara exch def");
                            byteCount = TreeNodeQueue.AddAssembly.DetachStore(line, buffer, 0);
                            directoryContext.Write(buffer, 0, byteCount);
                        }
                    }
                }
            }

            // Written whether or not any codes were given.
            line = "end\r\n%%EndData";
            byteCount = TreeNodeQueue.AddAssembly.DetachStore(line, buffer, 0);
            directoryContext.Write(buffer, 0, byteCount);
            WindowType arg = new WindowType();
            arg[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
            // The result carries the SelectionLoader.queryHandle entry set just above, plus
            // whatever StubService.DisposeMethod returns for the filled stream.
            arg.RemoveImage = StubService.DisposeMethod((Stream)directoryContext);
            return arg;
        }
    }
}
