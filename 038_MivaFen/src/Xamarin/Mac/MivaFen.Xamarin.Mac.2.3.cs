/*
 * Parses binary tables from a seekable stream into object graphs, and also holds an XML-driven
 * loader and several plain data records. Each static parser records the stream position on entry.
 * It reads 16-bit header fields in a fixed order, passing a shared isValid flag by reference to
 * every read. It then seeks to entry position plus each nonzero offset to parse nested subtables,
 * and leaves a subtable null when its offset is zero. OutlineSerializer peeks at a leading format
 * word and hands the stream to one of two subtype parsers. ToolbarSerializer loads an XML document
 * and copies three results out of a rule builder; the remaining classes are property-backed
 * records and a set of string constants.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Table parsed by CloseDockingPane: two TeltanexStream subtables, a ContextTree array, and a
    /// three-level EditorType grid reached through nested offset lists; DeleteConnection and
    /// SplitVector read the parsed state afterwards.
    /// </summary>
    internal  class DialogTable : StreamContext 
    {
        protected ushort lineCount;
        
        /// <summary>
        /// Width of every innermost EditorType row, and the stride used to index the flat
        /// class2Offsets list read for each first-level entry.
        /// </summary>
        protected int firstName;
        
        /// <summary>
        /// Parsed from the coverage offset; SplitVector delegates to it, so it must be non-null
        /// before SplitVector is called.
        /// </summary>
        private TeltanexStream urlList;
        
        private TeltanexStream urlDisposed;
        
        private ContextTree[] nameSet;
        
        /// <summary>
        /// Indexed [i][j][k]; the first two levels are sized from counts in the stream and the last
        /// from firstName, and cells whose offset is zero stay null.
        /// </summary>
        private EditorType[][][] firstUrl;
        
        public DialogTable()
        {
        }
        
        internal ushort CloneTemplate
        {
            get
            {
                return lineCount;
            }
            set
            {
                lineCount = value;
            }
        }

        internal int QuoteDisk
        {
            get
            {
                return firstName;
            }
            set
            {
                firstName = value;
            }
        }

        internal TeltanexStream OrderEmulator
        {
            get
            {
                return urlList;
            }
        }

        internal TeltanexStream SortStub
        {
            get
            {
                return urlDisposed;
            }
        }

        internal ContextTree[] ConnectPackage
        {
            get
            {
                return nameSet;
            }
        }

        internal EditorType[][][] RemovePartition
        {
            get
            {
                return firstUrl;
            }
        }
        
        /// <summary>
        /// Builds a DialogTable from the stream, which must sit at the table start on entry,
        /// because every offset below is added to start_position. The stream is left wherever the
        /// last nested read ended, not after the header.
        /// </summary>
        internal static DialogTable CloseDockingPane(System.IO.Stream firstGenerator)
        {
            long start_position = firstGenerator.Position;
            DialogTable kerningTable = new DialogTable();
            // The six header reads must stay in this exact order, since fields and offsets are
            // interleaved in the stream; moving one shifts every value after it.
            kerningTable.lineCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref kerningTable.isValid);
            ushort offset_coverage_subtable = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref kerningTable.isValid);
            ushort offset_class1_subtable = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref kerningTable.isValid);
            kerningTable.firstName = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref kerningTable.isValid);
            ushort offset_class2_subtable = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref kerningTable.isValid);
            ushort offset_kerningValues = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref kerningTable.isValid);
            // A zero offset means the subtable is absent, so the matching field stays null rather
            // than being parsed from the header start.
            if (offset_coverage_subtable > 0)
            {
                long result_position = firstGenerator.Seek(start_position + offset_coverage_subtable, System.IO.SeekOrigin.Begin);
                kerningTable.urlList = TeltanexStream.CloseDockingPane(firstGenerator);
            }
            if (offset_class1_subtable > 0)
            {
                firstGenerator.Seek(start_position + offset_class1_subtable, System.IO.SeekOrigin.Begin);
                kerningTable.urlDisposed = TeltanexStream.CloseDockingPane(firstGenerator);
            }
            if (offset_class2_subtable > 0)
            {
                long result_position = firstGenerator.Seek(start_position + offset_class2_subtable, System.IO.SeekOrigin.Begin);
                kerningTable.nameSet = NodeToken.CloseDockingPane(firstGenerator);
            }
            if (offset_kerningValues > 0)
            {
                long result_position = firstGenerator.Seek(start_position + offset_kerningValues, System.IO.SeekOrigin.Begin);
                // The values block starts with a count, then that many offsets, each relative to
                // the block start (start_position + offset_kerningValues), not to the table start.
                ushort count = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref kerningTable.isValid);
                ushort[] class1Offsets = new ushort[count];
                MivaFen.Graphics.Fonts.Otf.OtfTable.ReduceConnection(firstGenerator, class1Offsets, ref kerningTable.isValid);
                kerningTable.firstUrl = new EditorType[count][][];
                for(int i = 0; i < count; i++)
                {
                    // Offsets add up: each second-level list lies at table start + values offset +
                    // class1Offsets[i], and its cells add class2Offsets on top of that.
                    result_position = firstGenerator.Seek(start_position + offset_kerningValues + class1Offsets[i], System.IO.SeekOrigin.Begin);
                    ushort count_class2 = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref kerningTable.isValid);
                    kerningTable.firstUrl[i] = new EditorType[count_class2][];
                    // Cell offsets are stored row-major, count_class2 rows of firstName entries.
                    // For example, with firstName 2, row j=1 column k=0 is at index 1*2+0=2.
                    ushort[] class2Offsets = new ushort[count_class2 * kerningTable.firstName];
                    MivaFen.Graphics.Fonts.Otf.OtfTable.ReduceConnection(firstGenerator, class2Offsets, ref kerningTable.isValid);
                    for(int j = 0; j < count_class2; j++)
                    {
                        kerningTable.firstUrl[i][j] = new EditorType[kerningTable.firstName];
                        for(int k = 0; k < kerningTable.firstName; k++)
                        {
                            // Zero in the offset list marks an empty cell, which is left null
                            // instead of seeking back to the list itself.
                            if (class2Offsets[j * kerningTable.firstName + k] != 0)
                            {
                                result_position = firstGenerator.Seek(start_position + offset_kerningValues + class1Offsets[i] + class2Offsets[j * kerningTable.firstName + k], System.IO.SeekOrigin.Begin);
                                kerningTable.firstUrl[i][j][k] = EditorType.CloseDockingPane(firstGenerator);
                            }
                        }
                    }
                }
            }
            return kerningTable;
        }
        
        /// <summary>
        /// Returns the grid cell at the three indices, or null when an index is past the end of its
        /// level, the row is null, or the cell was empty. The grid must have been built, which
        /// happens only when the values offset was nonzero.
        /// </summary>
        internal EditorType DeleteConnection(int firstGenerator, int childData, int addressDisposed)
        {
            EditorType kerningData = null;
            if (firstGenerator < firstUrl.Length)
            {
                if (childData < firstUrl[firstGenerator].Length)
                {
                    if ((firstUrl[firstGenerator][childData] != null) && (addressDisposed < firstUrl[firstGenerator][childData].Length))
                    {
                        kerningData = firstUrl[firstGenerator][childData][addressDisposed];
                    }
                }
            }
            return kerningData != null ? kerningData : kerningData;
        }
        
        /// <summary>
        /// Answers by delegating to the coverage subtable, so the result depends entirely on
        /// TeltanexStream.SplitVector for that glyph index.
        /// </summary>
        internal override bool SplitVector(int glyph_index)
        {
            return this.urlList.SplitVector(glyph_index);
        }

        public override string ToString()
        {
            return BookmarkSet.RegisterOutline(131719);
        }
    }
    
    /// <summary>
    /// Table built from the stream by RegisterSymbol: a jagged array of LineList entries plus an
    /// optional TeltanexStream read through a second offset.
    /// </summary>
    internal  class MenuOptions : PaneScope 
    {
        private LineList[][] generatorCount;
        
        internal MenuOptions()
        {
        }
        
        internal LineList[][] FindRegistry
        {
            get
            {
                return generatorCount;
            }
        }

        /// <summary>
        /// The stream must sit at the table start, because every offset read here is added to
        /// start_position.
        /// </summary>
        internal static MenuOptions RegisterSymbol(System.IO.Stream firstGenerator)
        {
            long start_position = firstGenerator.Position;
            MenuOptions lineGDEF = new MenuOptions();
            lineGDEF.lineCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref lineGDEF.isValid);
            ushort offset_MarkGlyphSetsDef = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref lineGDEF.isValid);
            // The two values read here are kept on the instance and passed to every LineList parse
            // below, so they must be read before the loop.
            lineGDEF.currentContainer = MivaFen.Graphics.Fonts.Otf.OtfTable.EnableToolbar(firstGenerator, ref lineGDEF.isValid);
            lineGDEF.reasonEnabled = MivaFen.Graphics.Fonts.Otf.OtfTable.EnableToolbar(firstGenerator, ref lineGDEF.isValid);
            ushort count = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref lineGDEF.isValid);
            ushort[] offsets_ligCaretList = new ushort[count];
            MivaFen.Graphics.Fonts.Otf.OtfTable.ReduceConnection(firstGenerator, offsets_ligCaretList, ref lineGDEF.isValid);
            // One row per offset in the list; each row's length is the glyph count read at that
            // offset, so rows may differ in size.
            lineGDEF.generatorCount = new LineList[count][];
            for(int i = 0; i < count; i++)
            {
                // These offsets are relative to the table start, not to the offset list, so adding
                // them to start_position finds each row.
                long result_position = firstGenerator.Seek(start_position + offsets_ligCaretList[i], System.IO.SeekOrigin.Begin);
                ushort glyph_count = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref lineGDEF.isValid);
                lineGDEF.generatorCount[i] = new LineList[glyph_count];
                for(int j = 0; j < glyph_count; j++)
                {
                    // The entries of one row are read back to back with no offsets of their own,
                    // so each LineList parse must consume exactly its own bytes.
                    lineGDEF.generatorCount[i][j] = LineList.CloseDockingPane(firstGenerator, true, lineGDEF.currentContainer, lineGDEF.reasonEnabled);
                }
            }

            // This optional subtable is parsed after the rows, and stays unset when its offset is
            // zero.
            if (offset_MarkGlyphSetsDef > 0)
            {
                long result_position = firstGenerator.Seek(start_position + offset_MarkGlyphSetsDef, System.IO.SeekOrigin.Begin);
                lineGDEF.colorDisposed = TeltanexStream.CloseDockingPane(firstGenerator);
            }
            return lineGDEF;
        }

        public override string ToString()
        {
            return BookmarkSet.RegisterOutline(131893);
        }
    }
    
    /// <summary>
    /// Base for two stream-parsed variants; CloseDockingPane reads a format word and dispatches to
    /// DomainDesigner for 1 or TemplateService for 2.
    /// </summary>
    internal  class OutlineSerializer : StreamContext 
    {
        protected short lineCount;
        
        protected short logHeader;
        
        protected TeltanexStream colorDisposed;
        
        public OutlineSerializer()
        {
        }
        
        internal short CloneTemplate
        {
            get
            {
                return lineCount;
            }
            set
            {
                lineCount = value;
            }
        }
        
        internal short JoinMethod
        {
            get
            {
                return logHeader;
            }
        }
        
        internal TeltanexStream RebuildToolbar
        {
            get
            {
                return colorDisposed;
            }
        }
        
        /// <summary>
        /// Returns null for an unknown format or when the format word read fails. Otherwise the
        /// chosen subtype parser runs from the same start position.
        /// </summary>
        internal static OutlineSerializer CloseDockingPane(System.IO.Stream firstGenerator)
        {
            long start_position = firstGenerator.Position;
            OutlineSerializer anchorTable = null;
            // A local flag is used because no instance exists yet to carry isValid during the
            // peek.
            bool is_valid = true;
            ushort anchor_format = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref is_valid);
            if (is_valid)
            {
                // Rewinds over the two-byte format word so the subtype parser's own start_position
                // is the table start. That parser's offsets are relative to it, and its first read
                // covers these bytes again.
                long result_position = firstGenerator.Seek(-2, System.IO.SeekOrigin.Current);
                switch(anchor_format)
                {
                    case 1:
                        anchorTable = DomainDesigner.RegisterSymbol(firstGenerator);
                        break;
                    case 2:
                        anchorTable = TemplateService.CopyConfig(firstGenerator);
                        break;
                    default:
                    break;
                }
            }
            return anchorTable != null ? anchorTable : anchorTable;
        }
        
        /// <summary>
        /// Delegates to colorDisposed, which a subtype sets only when its offset was nonzero.
        /// </summary>
        internal override bool SplitVector(int glyph_index)
        {
            return colorDisposed.SplitVector(glyph_index);
        }
    }
    
    /// <summary>
    /// Format-1 variant of OutlineSerializer that also keeps an AssemblyInvoker built from the
    /// stream and one of its header values.
    /// </summary>
    internal  class DomainDesigner : OutlineSerializer 
    {
        private AssemblyInvoker optionsCount;
        
        internal DomainDesigner() : 
                base()
        {
        }
        
        internal AssemblyInvoker ClonePath
        {
            get
            {
                return optionsCount;
            }
        }

        /// <summary>
        /// Reads two shorts around one offset, then lets AssemblyInvoker parse the bytes that
        /// follow before any seek happens, so the order of these reads matters.
        /// </summary>
        internal static DomainDesigner RegisterSymbol(System.IO.Stream firstGenerator)
        {
            long start_position = firstGenerator.Position;
            DomainDesigner devAnchor = new DomainDesigner();
            devAnchor.lineCount = MivaFen.Graphics.Fonts.Otf.OtfTable.EnableToolbar(firstGenerator, ref devAnchor.isValid);
            ushort offset_xCoordinate = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(firstGenerator, ref devAnchor.isValid);
            devAnchor.logHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.EnableToolbar(firstGenerator, ref devAnchor.isValid);
            // logHeader must already be read here because it is passed to TestAssistant to shape
            // that parse.
            devAnchor.optionsCount = AssemblyInvoker.TestAssistant(firstGenerator, devAnchor.logHeader);

            // The optional subtable lies at table start plus offset; a zero offset leaves
            // colorDisposed null, so SplitVector would then have nothing to delegate to.
            if (offset_xCoordinate > 0)
            {
                long result_position = firstGenerator.Seek(start_position + offset_xCoordinate, System.IO.SeekOrigin.Begin);
                devAnchor.colorDisposed = TeltanexStream.CloseDockingPane(firstGenerator);
            }
            return devAnchor;
        }

        public override string ToString()
        {
            return BookmarkSet.RegisterOutline(132027);
        }
    }
    
    /// <summary>
    /// Record filled by FindMethod from the stream; InsertSelection packs two of its fields into
    /// one int.
    /// </summary>
    internal  class ConnectionTree : MivaFen.Graphics.Fonts.Otf.OtfTable 
    {
        protected ushort nodeID;
        
        protected NetworkService messageEnabled;
        
        protected ushort pathEnabled;
        
        protected ushort[] nodeHeader;
        
        protected ushort childVariable;
        
        internal ConnectionTree()
        {
        }
        
        internal ushort CloseToolbar
        {
            get
            {
                return nodeID;
            }
            set
            {
                nodeID = value;
            }
        }
        
        internal NetworkService GenerateAction
        {
            get
            {
                return messageEnabled;
            }
            set
            {
                messageEnabled = value;
            }
        }
        
        internal ushort InsertDeployment
        {
            get
            {
                return pathEnabled;
            }
            set
            {
                pathEnabled = value;
            }
        }
        
        internal ushort[] SortBookmark
        {
            get
            {
                return nodeHeader;
            }
            set
            {
                nodeHeader = value;
            }
        }
        
        internal ushort DisposeComponent
        {
            get
            {
                return childVariable;
            }
            set
            {
                childVariable = value;
            }
        }
        
        /// <summary>
        /// Returns the flag word as an int, and when the nextOptions bit is set, adds childVariable
        /// in the upper 16 bits. For example, childVariable 3 gives 3&lt;&lt;16 = 196608, ORed with
        /// the flags. A childVariable of 0x8000 or more reaches the sign bit, so the result is
        /// negative.
        /// </summary>
        internal int InsertSelection()
        {
            int langSysID = (int)this.messageEnabled;
            // The flags came from a 16-bit read, so they fit in the low half and never overlap the
            // shifted value.
            if ((this.messageEnabled & NetworkService.nextOptions) == NetworkService.nextOptions)
            {
                langSysID = (this.childVariable << 16) | langSysID;
            }
            return langSysID;
        }
        
        /// <summary>
        /// Fills an existing instance rather than creating one. The stream must sit at the record
        /// start, and the reads run sequentially with no seeking.
        /// </summary>
        internal static void FindMethod(ConnectionTree ligGlyph, System.IO.Stream stream)
        {
            ligGlyph.nodeID = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(stream, ref ligGlyph.isValid);
            ligGlyph.messageEnabled = (NetworkService)MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(stream, ref ligGlyph.isValid);
            ligGlyph.pathEnabled = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(stream, ref ligGlyph.isValid);
            // The array length comes from the count just read, so a zero count gives an empty
            // array and the following read fills nothing.
            ligGlyph.nodeHeader = new ushort[ligGlyph.pathEnabled];
            MivaFen.Graphics.Fonts.Otf.OtfTable.ReduceConnection(stream, ligGlyph.nodeHeader, ref ligGlyph.isValid);
            // The trailing value is present only when this flag bit is set; without the check, the
            // read would consume bytes belonging to whatever follows.
            if ((ligGlyph.GenerateAction & NetworkService.nextOptions) == NetworkService.nextOptions)
            {
                ligGlyph.childVariable = MivaFen.Graphics.Fonts.Otf.OtfTable.ConnectBitmap(stream, ref ligGlyph.isValid);
            }
        }
    }
    
    /// <summary>
    /// Plain settable record: three strings or arrays, a PdfCosArray, and six long values.
    /// </summary>
    internal  class DiskFactory 
    {
        private string firstGenerator;
        
        private string childData;
        
        private string[] addressDisposed;
        
        private MivaFen.Core.Cos.PdfCosArray captionID;
        
        /// <summary>
        /// The six long fields start at long.MaxValue and keep it until their setters are called.
        /// </summary>
        private long sessionList = 9223372036854775807L;
        
        private long nextOptions = 9223372036854775807L;
        
        private long currentNames = 9223372036854775807L;
        
        private long childManager = 9223372036854775807L;
        
        private long rootMessage = 9223372036854775807L;
        
        private long nextVariable = 9223372036854775807L;
        
        internal DiskFactory()
        {
        }
        
        internal string QuoteBookmark
        {
            get
            {
                return firstGenerator;
            }
            set
            {
                firstGenerator = value;
            }
        }
        
        internal string EditDomain
        {
            get
            {
                return childData;
            }
            set
            {
                childData = value;
            }
        }
        
        internal string[] DeleteOptions
        {
            get
            {
                return addressDisposed;
            }
            set
            {
                addressDisposed = value;
            }
        }
        
        internal long LoadDevice
        {
            get
            {
                return sessionList;
            }
            set
            {
                sessionList = value;
            }
        }
        
        internal long OrderView
        {
            get
            {
                return nextOptions;
            }
            set
            {
                nextOptions = value;
            }
        }
        
        internal long DeleteFile
        {
            get
            {
                return currentNames;
            }
            set
            {
                currentNames = value;
            }
        }
        
        internal long SortToolbar
        {
            get
            {
                return childManager;
            }
            set
            {
                childManager = value;
            }
        }
        
        internal long ListTemplate
        {
            get
            {
                return rootMessage;
            }
            set
            {
                rootMessage = value;
            }
        }
        
        internal long PublishVector
        {
            get
            {
                return nextVariable;
            }
            set
            {
                nextVariable = value;
            }
        }

        internal MivaFen.Core.Cos.PdfCosArray ListTeltanex
        {
            get
            {
                return captionID;
            }
            set
            {
                captionID = value;
            }
        }
    }
    
    /// <summary>
    /// Record whose three string values are set by the constructor; the ResourceSite is set only
    /// through OrderBuilder.
    /// </summary>
    internal  class ActivatorDesigner 
    {
        private string firstGenerator;
        
        private string childData;
        
        private string[] addressDisposed;
        
        private ResourceSite sessionList;
        
        internal ActivatorDesigner(string firstGenerator, string childData, string[] addressDisposed)
        {
            this.firstGenerator = firstGenerator;
            this.childData = childData;
            this.addressDisposed = addressDisposed;
        }
        
        internal string RebuildRegistry
        {
            get
            {
                return firstGenerator;
            }
            set
            {
                firstGenerator = value;
            }
        }
        
        internal string RemoveEditor
        {
            get
            {
                return childData;
            }
            set
            {
                childData = value;
            }
        }
        
        internal string[] ReplaceDockingPane
        {
            get
            {
                return addressDisposed;
            }
            set
            {
                addressDisposed = value;
            }
        }
        
        internal ResourceSite OrderBuilder
        {
            get
            {
                return sessionList;
            }
            set
            {
                sessionList = value;
            }
        }
    }
    
    /// <summary>
    /// Loads an XML document and keeps three results produced by TextFileAttribute from it; the
    /// file and stream entry points all end in LoadDevice.
    /// </summary>
    internal  class ToolbarSerializer 
    {
        private string childData;
        
        private string addressDisposed;
        
        private ResourceSite sessionList;
        
        private System.Collections.Generic.List<MivaFen.Core.Xml.XmlNode> nextOptions;
        
        /// <summary>
        /// Starts true; DeleteOptions sets it to true only when it is false and childData is not
        /// empty.
        /// </summary>
        private bool firstGenerator = true;
        
        internal ToolbarSerializer()
        {
            this.childData = "";
        }
        
        /// <summary>
        /// Loads at once from the stream but does not dispose it, unlike the static QuoteBookmark
        /// with a non-null name.
        /// </summary>
        internal ToolbarSerializer(System.IO.Stream stream)
        {
            this.childData = "";
            LoadDevice(stream);
        }
        
        internal string RemoveEditor
        {
            get
            {
                return childData;
            }
            set
            {
                childData = value;
            }
        }
        
        internal string ReplaceDockingPane
        {
            get
            {
                return addressDisposed;
            }
        }
        
        internal ResourceSite OrderBuilder
        {
            get
            {
                return sessionList;
            }
        }
        
        internal System.Collections.Generic.List<MivaFen.Core.Xml.XmlNode> DeleteProcess
        {
            get
            {
                return nextOptions;
            }
        }
        
        /// <summary>
        /// Opens the named file read-only with shared read access; the non-null name passed on
        /// makes QuoteBookmark dispose that stream afterwards.
        /// </summary>
        internal static ToolbarSerializer ToggleNode(string firstGenerator)
        {
            System.IO.FileStream schematronFileStream = new System.IO.FileStream(firstGenerator, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            return ToolbarSerializer.QuoteBookmark(firstGenerator, schematronFileStream);
        }

        internal static ToolbarSerializer QuoteBookmark(System.IO.Stream stream)
        {
            return QuoteBookmark("", stream);
        }

        /// <summary>
        /// Loading errors propagate to the caller unchanged, and the finally block still runs
        /// first.
        /// </summary>
        internal static ToolbarSerializer QuoteBookmark(string schematronFileName, System.IO.Stream schematronFileStream)
        {
            ToolbarSerializer schematronProvider = new ToolbarSerializer();
            try
            {
                schematronProvider.LoadDevice(schematronFileStream);
            }
            catch
            {
                throw;
            }
            finally
            {
                // The stream is disposed whenever the name is non-null, which includes the empty
                // name passed by the one-argument overload. Only a null name leaves the caller's
                // stream open.
                if (schematronFileName != null)
                {
                    schematronFileStream.Dispose();
                }
            }
            return schematronProvider;
        }
        
        public void EditDomain()
        {
            DeleteOptions(true);
        }
        
        protected void DeleteOptions(bool java)
        {
            if (!this.firstGenerator)
            {
                if (this.childData != "")
                {
                    this.firstGenerator = true;
                }
            }
        }

        /// <summary>
        /// Parses the whole stream as XML, then runs the rule builder and copies out its three
        /// results; the properties stay unset if parsing throws.
        /// </summary>
        protected void LoadDevice(System.IO.Stream stream)
        {
            MivaFen.Core.Xml.XmlDocument xmlDocument = new MivaFen.Core.Xml.XmlDocument();
            xmlDocument.Load(stream);

            TextFileAttribute ruleWriter = new TextFileAttribute(xmlDocument);
            // OrderBuilder must run before the three reads below, since they read what it
            // produced.
            ruleWriter.OrderBuilder();

            this.sessionList = ruleWriter.RebuildRegistry;
            this.nextOptions = ruleWriter.RemoveEditor;
            this.addressDisposed = ruleWriter.ReplaceDockingPane;
        }
    }
    
    /// <summary>
    /// Holds dotted-number string constants only; they are reached through the type name, so the
    /// constructor adds nothing.
    /// </summary>
    internal  class IconHelper 
    {
        internal const string firstGenerator = "1.2.840.113549.1.7.1";
        
        internal const string childData = "1.2.840.113549.1.7.2";
        
        internal const string addressDisposed = "1.2.840.113549.1.7.3";
        
        internal const string sessionList = "1.3.14.3.2.26";
        
        internal const string nextOptions = "2.16.840.1.101.3.4.2.1";
        
        internal const string currentNames = "2.16.840.1.101.3.4.2.2";
        
        internal const string childManager = "2.16.840.1.101.3.4.2.3";
        
        internal const string rootMessage = "1.3.36.3.2.1";
        
        internal const string nextVariable = "2.16.840.1.101.3.4.1.2";
        
        internal const string captionID = "1.2.840.113549.1.9.3";
        
        internal const string lineToken = "1.2.840.113549.1.9.4";
        
        internal const string parentOutput = "1.2.840.113549.1.9.16.2.47";
        
        internal const string address = "1.2.840.113549.1.9.16.2.14";
        
        internal const string rootSession = "1.2.840.113549.1.9.16.2.15";
        
        internal const string categoryAvailable = "1.3.6.1.5.5.7.1.1";
        
        internal const string lineCount = "2.5.29.31";
        
        internal const string windowSet = "1.2.840.113583.1.1.8";
        
        internal const string reasonSet = "2.5.29.35";
        
        internal const string rootOptions = "2.5.29.14";
        
        public IconHelper()
        {
        }
    }
    
    /// <summary>
    /// Record of three ints and a byte array, with a child list that starts empty and is filled by
    /// callers through DeleteProcess.
    /// </summary>
    internal  class RegistryDictionary 
    {
        private int firstGenerator;
        
        private int childData;
        
        private int addressDisposed;
        
        private byte[] sessionList;
        
        private System.Collections.Generic.List<RegistryDictionary> nextOptions;
        
        /// <summary>
        /// Constructor arguments land in differently named fields: offset goes to addressDisposed,
        /// length to firstGenerator, level to childData, and hash to sessionList.
        /// </summary>
        internal RegistryDictionary(int offset, int length, int level, byte[] hash)
        {
            this.addressDisposed = offset;
            this.firstGenerator = length;
            this.childData = level;
            this.sessionList = hash;
            this.nextOptions = new System.Collections.Generic.List<RegistryDictionary>();
        }
        
        internal int RemoveEditor
        {
            get
            {
                return addressDisposed;
            }
        }
        
        internal byte[] ReplaceDockingPane
        {
            get
            {
                return sessionList;
            }
        }
        
        /// <summary>
        /// Returns a new array on each call, so callers may change it without touching sessionList.
        /// </summary>
        internal byte[] OrderBuilder
        {
            get
            {
                byte[] initialCiphertext = new byte[firstGenerator];
                // Copies length bytes starting at the index passed as level. For example, level 4
                // and length 3 return bytes 4 to 6. Array.Copy throws if that range runs past the
                // end of the array.
                System.Array.Copy(sessionList, childData, initialCiphertext, 0, firstGenerator);
                return initialCiphertext;
            }
        }
        
        /// <summary>
        /// Returns the live list, so items added through it become children of this instance.
        /// </summary>
        internal System.Collections.Generic.List<RegistryDictionary> DeleteProcess
        {
            get
            {
                return nextOptions;
            }
        }
    }
}
