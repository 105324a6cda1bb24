/*
 * Reads packed image samples, cleans up point lists, looks up per-code metric records, and loads
 * OpenType font data from installed system fonts. ServerToken finds where a sample sits inside the
 * first strip of an image stream and extracts it. PaneLoader and QueueEditor form a point list
 * that drops zero-length segments as points are added and when the path is finished.
 * DialogResolver holds flat range tables of widths and vertical metrics, with defaults, and maps
 * codes through optional maps. TextFileSet hands its work to an IconProvider, which matches a font
 * name against system families, parses the font stream and fills metrics from its head, hhea, OS/2
 * and post tables.
 */
using MivaFen;
using MivaFen.Content;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using MivaFen.Rendering.Core;
namespace SeldaZo
{
    /// <summary>
    /// Reads one sample at a time from an image whose rows are packed into bytes, with the leftmost
    /// sample of each byte in its highest bits.
    /// </summary>
    internal class ServerToken : CommandInfo
    {
        /// <summary>
        /// Keeps the low bitsPerComponent bits of a shifted byte, for example 3 for 2-bit samples.
        /// </summary>
        private int valueMask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        /// <summary>
        /// Works out the packing from the image's bits per component, so that AttachStore needs
        /// only arithmetic. For example, 8 / bits gives 8, 4, 2 and 1 samples per byte for 1, 2, 4
        /// and 8 bits.
        /// </summary>
        internal ServerToken(PdfVisualImage image, RegistryScope scope, byte[] data, byte flag)
            : base(image, scope, data, flag)
        {
            this.rootAddress = (byte)1;
            this.bitsPerComponent = image.BitsPerComponent;
            this.pixelsPerByte = 8 / this.bitsPerComponent;
            // Each row is padded to a whole byte. For example, a width of 10 at 1 bit per sample
            // gives (10 + 7) / 8 = 2 bytes per row. Other depths use one byte per sample.
            switch (this.bitsPerComponent)
            {
                case 1:
                    this.valueMask = 1;
                    this.bytesPerRow = (image.Width + 7) / 8;
                    break;
                case 2:
                    this.valueMask = 3;
                    this.bytesPerRow = (image.Width + 3) / 4;
                    break;
                case 4:
                    this.valueMask = 15;
                    this.bytesPerRow = (image.Width + 1) / 2;
                    break;
                default:
                    // For other depths the mask keeps the whole byte and each row holds one byte per
                    // sample.
                    this.valueMask = (int)byte.MaxValue;
                    this.bytesPerRow = image.Width;
                    break;
            }
        }

        /// <summary>
        /// Returns the sample at column x and row y. It finds the byte, then the sample's place in
        /// that byte, then shifts and masks. For example, at 2 bits and a width of 10 there are 3
        /// bytes per row and 4 samples per byte. For x=5, y=1: byteIndex 3+1=4, pixelIndex 1, shift
        /// (4-1-1)*2=4, result (data[4]&gt;&gt;4)&amp;3.
        /// </summary>
        internal override int AttachStore(int x, int y)
        {
            // Only strip 0 is read, so every row must be in that one strip. An x or y past the
            // image makes the array index throw.
            byte[] data = (versionMap.ImageStream as PdfImageStream).Strips[0];
            int byteIndex = y * this.bytesPerRow + x / this.pixelsPerByte;
            int pixelIndex = x % this.pixelsPerByte;
            int shift = (this.pixelsPerByte - 1 - pixelIndex) * this.bitsPerComponent;
            // The shift binds tighter than the mask, so the byte is shifted first and then masked.
            return (int)data[byteIndex] >> shift & this.valueMask;
        }
    }

    /// <summary>
    /// A point with coordinates childAddress and nodeList. lockCollection holds the length of the
    /// segment to the following point once DeleteNetwork has run.
    /// </summary>
    internal class PaneLoader
    {
        /// <summary>
        /// Distance tolerance: two points closer than this count as the same point.
        /// </summary>
        internal const double windowToken = 9.9999998245167E-15;

        internal double childAddress;

        internal double nodeList;

        internal double lockCollection;
        internal PaneLoader(double x, double y)
        {
            this.childAddress = x;
            this.nodeList = y;
            this.lockCollection = 0.0;
        }

        /// <summary>
        /// Caches the straight-line distance to next in lockCollection and reports whether it is
        /// larger than the tolerance. For example, (0,0) to (3,4) stores 5 and returns true, while
        /// two equal points store 0 and return false.
        /// </summary>
        internal bool DeleteNetwork(PaneLoader next)
        {
            double dx = next.childAddress - this.childAddress;
            double dy = next.nodeList - this.nodeList;
            this.lockCollection = Math.Sqrt(dx * dx + dy * dy);
            return this.lockCollection > PaneLoader.windowToken;
        }
    }

    /// <summary>
    /// An ordered list of points that never keeps a zero-length segment at its end for long.
    /// </summary>
    internal class QueueEditor
    {
        internal List<PaneLoader> windowToken;

        internal QueueEditor()
        {
            this.windowToken = new List<PaneLoader>();
        }

        /// <summary>
        /// Before appending, it checks only the last pair. If they coincide it removes the last
        /// point, so the new point takes its place: [A, B] with B equal to A, plus C, becomes [A,
        /// C]. As a side effect the check caches the segment length on the point before last.
        /// </summary>
        internal void DisposePane(PaneLoader point)
        {
            int count = this.windowToken.Count;
            if (count > 1 && !this.windowToken[count - 2].DeleteNetwork(this.windowToken[count - 1]))
                this.windowToken.RemoveAt(count - 1);
            this.windowToken.Add(point);
        }

        /// <summary>
        /// Replaces the last point so a moving end can be updated in place. An empty list gets the
        /// point appended.
        /// </summary>
        internal void ShowPage(PaneLoader point)
        {
            if (this.windowToken.Count > 0)
                this.windowToken[this.windowToken.Count - 1] = point;
            else
                this.windowToken.Add(point);
        }

        /// <summary>
        /// Finishes the list. The first loop removes trailing points that coincide with the one
        /// before, but writes the removed point over its neighbour so the latest coordinates are
        /// kept. If closed, trailing points that coincide with the first point are then removed, so
        /// the closing segment is not zero length.
        /// </summary>
        internal void ResolveView(bool closed)
        {
            int count = this.windowToken.Count;
            while (count > 1 && !this.windowToken[count - 2].DeleteNetwork(this.windowToken[count - 1]))
            {
                PaneLoader last = this.windowToken[count - 1];
                this.windowToken.RemoveAt(count - 1);
                count = this.windowToken.Count;
                this.windowToken[count - 1] = last;
            }

            if (!closed)
                return;
            // count already reflects any removals done by the first loop. Each check also caches
            // the closing segment length on the current last point.
            while (count > 1 && !this.windowToken[count - 1].DeleteNetwork(this.windowToken[0]))
            {
                this.windowToken.RemoveAt(count - 1);
                count = this.windowToken.Count;
            }
        }
    }
    /// <summary>
    /// A plain holder of arrays and numbers with no behaviour of its own.
    /// </summary>
    internal class ConditionProvider
    {
        internal double[] windowToken;

        internal double[] childAddress;

        internal double[] nodeList;

        internal double[] lockCollection;

        internal double versionAvailable;

        internal int lockHeader;

        internal int pathCount;

        internal int categoryHandle;

        internal int userDataDisposed;

        internal double[] messageLength;

        internal double[] categoryInstance;

        internal double handlerAvailable;

        internal double idHandle;

        internal int containerHandle;

        internal int generatorSet;

        internal double dataCache;

        internal int propStoreMap;

        internal uint outputMap;

        internal int variableLength;

        internal int activeCaption;
    }

    /// <summary>
    /// Per-font settings and metric lookup tables. Each table is a flat int array of fixed-size
    /// records, each record starting with a low and a high code of a range. Width records have 3
    /// ints and vertical records 5, matching the length of the default arrays.
    /// </summary>
    internal class DialogResolver
    {

        private int flags;

        private double editTemplate;

        private double reduceSymbol;

        private double deleteActivator;

        private double uncheckEditor;

        private double splitStub;

        private double closeMemory;

        private TemplateSite font;

        private bool enableImage;

        private bool addXmlFile;

        private MenuSettings reduceActivator;

        private MenuSettings formatControl;

        private MenuSettings codeMap;

        private ushort[] glyphMap;

        private ushort[] updateDrive;

        private int[] defaultWidth;

        private int[] widths;

        private int[] defaultVerticalMetrics;

        private int[] verticalMetrics;

        /// <summary>
        /// The default width record covers codes 0 to 65535 with a value of 1000, and the default
        /// vertical record covers the same range with -1000, 500 and 880. updateDrive starts as an
        /// empty array rather than null, and addXmlFile starts true.
        /// </summary>
        internal DialogResolver()
        {
            this.defaultWidth = new int[3]
            {
        0,
        (int) ushort.MaxValue,
        1000
            };
            this.defaultVerticalMetrics = new int[5]
            {
        0,
        (int) ushort.MaxValue,
        -1000,
        500,
        880
            };
            this.updateDrive = new ushort[0];
            this.addXmlFile = true;
        }

        /// <summary>
        /// Exposes the raw flag bits; IconProvider.ClearConnection tests bit value 4.
        /// </summary>
        internal int OrderMenuItem
        {
            get
            {
                return this.flags;
            }
            set
            {
                this.flags = value;
            }
        }

        internal double EditTemplate
        {
            get
            {
                return this.editTemplate;
            }
            set
            {
                this.editTemplate = value;
            }
        }

        internal double ReduceSymbol
        {
            get
            {
                return this.reduceSymbol;
            }
            set
            {
                this.reduceSymbol = value;
            }
        }

        internal double DeleteActivator
        {
            get
            {
                return this.deleteActivator;
            }
            set
            {
                this.deleteActivator = value;
            }
        }

        internal double UncheckEditor
        {
            get
            {
                return this.uncheckEditor;
            }
            set
            {
                this.uncheckEditor = value;
            }
        }

        internal double SplitStub
        {
            get
            {
                return this.splitStub;
            }
            set
            {
                this.splitStub = value;
            }
        }

        internal double CloseMemory
        {
            get
            {
                return this.closeMemory;
            }
            set
            {
                this.closeMemory = value;
            }
        }

        internal TemplateSite UpdateSolution
        {
            get
            {
                return this.font;
            }
            set
            {
                this.font = value;
            }
        }

        internal bool EnableImage
        {
            get
            {
                return this.enableImage;
            }
            set
            {
                this.enableImage = value;
            }
        }

        internal bool AddXmlFile
        {
            get
            {
                return this.addXmlFile;
            }
            set
            {
                this.addXmlFile = value;
            }
        }

        internal MenuSettings ReduceActivator
        {
            get
            {
                return this.reduceActivator;
            }
            set
            {
                this.reduceActivator = value;
            }
        }

        internal MenuSettings FormatControl
        {
            get
            {
                return this.formatControl;
            }
            set
            {
                this.formatControl = value;
            }
        }

        internal MenuSettings AttachStore
        {
            get
            {
                return this.codeMap;
            }
            set
            {
                this.codeMap = value;
            }
        }

        internal ushort[] AddTreeNode
        {
            get
            {
                return this.glyphMap;
            }
            set
            {
                this.glyphMap = value;
            }
        }

        internal ushort[] UpdateDrive
        {
            get
            {
                return this.updateDrive;
            }
            set
            {
                this.updateDrive = value;
            }
        }

        internal int[] UnregisterAssembly
        {
            get
            {
                return this.defaultWidth;
            }
            set
            {
                this.defaultWidth = value;
            }
        }

        internal int[] AttachDockingPane
        {
            get
            {
                return this.widths;
            }
            set
            {
                this.widths = value;
            }
        }

        internal int[] ChangeDrive
        {
            get
            {
                return this.defaultVerticalMetrics;
            }
            set
            {
                this.defaultVerticalMetrics = value;
            }
        }

        internal int[] QuoteAspect
        {
            get
            {
                return this.verticalMetrics;
            }
            set
            {
                this.verticalMetrics = value;
            }
        }

        /// <summary>
        /// Copies the width record for code into metrics, which needs at least 3 elements. Returns
        /// false when the default record was used instead.
        /// </summary>
        internal bool OrderGroup(int code, double[] metrics)
        {
            return this.ToggleContext(code, metrics, this.widths, this.defaultWidth);
        }

        /// <summary>
        /// Fills metrics, which needs at least 5 elements, with the vertical record for code. When
        /// none matches, the defaults are already in place, and metrics[3] is overwritten with half
        /// the code's width, so a width of 600 gives 300.
        /// </summary>
        internal void GenerateEditor(int code, double[] metrics)
        {
            if (this.ToggleContext(code, metrics, this.verticalMetrics, this.defaultVerticalMetrics))
                return;
            double[] horizontal = new double[3];
            this.ToggleContext(code, horizontal, this.widths, this.defaultWidth);
            metrics[3] = horizontal[2] / 2.0;
        }

        /// <summary>
        /// Binary search over records of defaults.Length ints. This only works if records are
        /// sorted by low code and do not overlap. For example, with widths {32,126,500,
        /// 200,300,700} and code 250, the first middle is 0, and since 250 &gt; 126, low becomes 1.
        /// Then middle is 1 and 200 &lt;= 250 &lt;= 300, so {200,300,700} is copied. A null table
        /// or no match copies the defaults and returns false.
        /// </summary>
        internal bool ToggleContext(int code, double[] result, int[] ranges, int[] defaults)
        {
            int length = defaults.Length;
            bool found = false;
            if (ranges == null)
            {
                Array.Copy((Array)defaults, (Array)result, length);
            }
            else
            {
                int low = 0;
                int high = ranges.Length / length - 1;
                while (low <= high)
                {
                    // Addition binds tighter than the shift, so this is (low + high) / 2.
                    int middle = low + high >> 1;
                    if (code < ranges[length * middle])
                    {
                        high = middle - 1;
                    }
                    else
                    {
                        if (code <= ranges[length * middle + 1])
                        {
                            Array.Copy((Array)ranges, length * middle, (Array)result, 0, length);
                            found = true;
                            break;
                        }

                        low = middle + 1;
                    }
                }

                if (!found)
                    Array.Copy((Array)defaults, (Array)result, length);
            }

            return found;
        }

        /// <summary>
        /// Maps a code to a glyph index, but only when the font's ShowPane is set; otherwise the
        /// code is returned as is. codeMap and ShowPane.GenerateDevice run only together. The
        /// glyphMap step applies whenever that array is present and the code is in its range.
        /// </summary>
        internal int QuoteCondition(int code)
        {
            if (this.font.ShowPane != null)
            {
                if (this.codeMap != null)
                {
                    code = this.codeMap.ListAssembly(code);
                    code = this.font.ShowPane.GenerateDevice(code);
                }
                if (this.glyphMap != null && code < this.glyphMap.Length && code >= 0)
                    return (int)this.glyphMap[code];
                return code;
            }
            return code;
        }
    }
    /// <summary>
    /// A font taken from the system by name. Every member goes through systemFont, so
    /// DisconnectTextFile must be called first or they throw on the null field.
    /// </summary>
    internal class TextFileSet : DirectoryEditor
    {

        private IconProvider systemFont;

        public TextFileSet()
        {
        }

        internal override OtfEncodingRecordTable[] UpdateBuilder
        {
            get
            {
                return this.systemFont.UpdateBuilder;
            }
        }

        internal DriveTree RemoveView
        {
            get
            {
                return DriveTree.windowToken;
            }
        }

        internal override OtfEncodingRecordTable UnregisterComponent
        {
            get
            {
                return this.systemFont.UnregisterComponent;
            }
            set
            {
                this.systemFont.UnregisterComponent = value;
            }
        }

        /// <summary>
        /// Creates a new provider on each call and copies two of its values into this object's base
        /// fields. It returns true even when the provider found no font.
        /// </summary>
        internal bool DisconnectTextFile(string fontName)
        {
            this.systemFont = new IconProvider();
            this.systemFont.DisconnectTextFile(fontName);
            this.parentData = this.systemFont.HideActivity;
            this.currentLog = this.systemFont.ReduceTemplate;
            return true;
        }

        /// <summary>
        /// Parses the table with the same tag that IconProvider treats as OtfCffTable. Returns null
        /// when the font has no such table.
        /// </summary>
        internal DomainInfo DetachContext()
        {
            DomainInfo domainInfo = (DomainInfo)null;
            OtfTable fontTable = this.systemFont.AttachToolbox.GetFontTable(1128678944);
            if (fontTable != null)
            {
                domainInfo = new DomainInfo();
                domainInfo.DisconnectTextFile((Stream)new MemoryStream(fontTable.TableData), true);
            }
            return domainInfo;
        }

        internal override int ChangeDeployment(int code)
        {
            return this.systemFont.ChangeDeployment(code);
        }

        /// <summary>
        /// Always turns glyph 0 into -1 here, unlike IconProvider, which does so only under some
        /// flags.
        /// </summary>
        protected override GlyphDefinition ClearConnection(int glyph, double size)
        {
            return new XmlFileToken(this.systemFont).ShowPage(glyph != 0 ? glyph : -1, this.ToggleFile.EnableImage, size);
        }

        internal override int ChangeClient(int glyph)
        {
            return this.systemFont.ChangeClient(glyph);
        }
    }

    /// <summary>
    /// Loads an OpenType font from a stream or from an installed family that matches a name, and
    /// exposes its glyph and metric data.
    /// </summary>
    internal class IconProvider : DirectoryEditor
    {

        private OtfFont font;

        /// <summary>
        /// Maps lowercase keys, with one substring removed, to the exact family source names used
        /// to build FontFamily objects. It is filled once for all instances.
        /// </summary>
        private static Dictionary<string, string> fontFamilyNames;

        internal IconProvider()
        {
            this.variableLength = DriveTree.windowToken;
        }

        /// <summary>
        /// Indexes every installed family, then adds fixed aliases, which overwrite any system
        /// entry with the same key. The last alias is added only when no installed family already
        /// gives that key.
        /// </summary>
        static IconProvider()
        {
            IconProvider.fontFamilyNames = new Dictionary<string, string>();
            foreach (FontFamily systemFontFamily in Fonts.SystemFontFamilies)
                IconProvider.fontFamilyNames[systemFontFamily.Source.Replace(PackageTable.DisposePane(31619), "").ToLower()] = systemFontFamily.Source;
            IconProvider.fontFamilyNames[PackageTable.DisposePane(45447)] = PackageTable.DisposePane(45458);
            IconProvider.fontFamilyNames[PackageTable.DisposePane(45489)] = PackageTable.DisposePane(45510);
            IconProvider.fontFamilyNames[PackageTable.DisposePane(45533)] = PackageTable.DisposePane(45510);
            IconProvider.fontFamilyNames[PackageTable.DisposePane(45548)] = PackageTable.DisposePane(43977);
            if (!IconProvider.fontFamilyNames.ContainsKey(PackageTable.DisposePane(45567)))
                IconProvider.fontFamilyNames[PackageTable.DisposePane(45567)] = PackageTable.DisposePane(45586);
        }

        internal OtfFont AttachToolbox
        {
            get
            {
                return this.font;
            }
        }

        /// <summary>
        /// Returns null when the font has no cmap table.
        /// </summary>
        internal override OtfEncodingRecordTable[] UpdateBuilder
        {
            get
            {
                if (this.font.CmapTable == null)
                    return (OtfEncodingRecordTable[])null;
                return this.font.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Reads an unsigned value from the current stream position, which moves the stream. It
        /// accepts the stream only if that value is one of six fixed header values.
        /// </summary>
        internal static bool AllocateControl(Stream stream)
        {
            long version = PdfNumberReader.ReadUInt(stream, new byte[8]);
            if (version != 65536L && version != 1953784678L && version != 1330926671L && version != 1953658213L && version != 1954115633L)
                return version == 131072L;
            return true;
        }

        /// <summary>
        /// Parses the listed tables starting at offset. If the loaded font has a table of the
        /// OtfCffTable type, its raw bytes are returned and metrics are not filled. Otherwise
        /// JoinAssembly fills them and null is returned.
        /// </summary>
        internal byte[] DisconnectTextFile(Stream stream, int offset)
        {
            OtfStreamParser otfStreamParser = new OtfStreamParser(stream, offset, new int[]{
        1668112752,
        1751474532,
        1751672161,
        1752003704,
        1835104368,
        1330851634,
        1819239265,
        1886352244,
        1752003704,
        1735162214,
        1128678944
      });
            this.font = ((OtfParser)otfStreamParser).LoadFont();
            OtfCffTable fontTable = this.font.GetFontTable(1128678944) as OtfCffTable;
            if (fontTable != null)
                return fontTable.TableData;
            this.JoinAssembly();
            return (byte[])null;
        }

        /// <summary>
        /// Fills the base metrics from the loaded tables: glyph count, bounding box, units per em,
        /// ascender, descender and line height.
        /// </summary>
        private void JoinAssembly()
        {
            this.LoadConnection = (int)this.font.MaxpTable.NumGlyphs;
            OtfHeadTable headTable = this.font.HeadTable;
            this.currentLog = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
            this.parentData = headTable.UnitsPerEm;
            OtfHheaTable hheaTable = this.font.HheaTable;
            this.wrapperToken = hheaTable.Ascender;
            this.activeWrapper = hheaTable.Descender;
            this.UpdateDirectory = (short)((int)this.wrapperToken - (int)this.activeWrapper + (int)hheaTable.LineGap);
            OtfOS2Table os2Table = this.font.Os2Table;
            // The OS/2 fallback is used only when the hhea ascender and descender are both zero.
            // Typo values are used if either is nonzero, otherwise win values with the descent
            // negated, so a win ascent of 900 and descent of 200 give 900, -200 and a height of
            // 1100.
            if ((int)this.wrapperToken == 0 && ((int)this.activeWrapper == 0 && os2Table != null))
            {
                if (os2Table.STypoAscender != (short)0 || os2Table.STypoDescender != (short)0)
                {
                    this.wrapperToken = os2Table.STypoAscender;
                    this.activeWrapper = os2Table.STypoDescender;
                    this.versionPosition = (short)((int)this.wrapperToken - (int)this.activeWrapper + (int)os2Table.STypoLineGap);
                }
                else
                {
                    this.wrapperToken = (short)os2Table.UsWinAscent;
                    this.activeWrapper = (short)-os2Table.UsWinDescent;
                    this.versionPosition = (short)((int)this.wrapperToken - (int)this.activeWrapper);
                }
            }
            this.timerEnabled = (short)hheaTable.AdvanceWidthMax;
            this.category = this.versionPosition;
            OtfPostTable postTable = this.font.PostTable;
            if (postTable != null)
            {
                // Moves the underline down by half its thickness using integer division, so a
                // position of -100 and a thickness of 50 give -125.
                this.wrapperDisposed = (short)((int)postTable.UnderlinePosition - (int)postTable.UnderlineThickness / 2);
                this.reasonCollection = postTable.UnderlineThickness;
            }
            this.RemoveLine();
        }

        /// <summary>
        /// Glyph 0 becomes -1 unless flag bit 4 is set or EnableImage is on.
        /// </summary>
        protected override GlyphDefinition ClearConnection(int glyph, double size)
        {
            if ((this.ToggleFile.OrderMenuItem & 4) != 4 && glyph == 0 && !this.ToggleFile.EnableImage)
                glyph = -1;
            return new XmlFileToken((DirectoryEditor)this).ShowPage(glyph, this.ToggleFile.EnableImage, size);
        }

        /// <summary>
        /// Returns the advance width from hmtx, or -1 when there is no hmtx table or the glyph is
        /// out of its range.
        /// </summary>
        internal override int ChangeClient(int glyph)
        {
            int width = -1;
            OtfHmtxTable hmtxTable = this.font.HmtxTable;
            if (hmtxTable != null && glyph >= 0 && glyph < hmtxTable.Widths.Length)
                width = (int)hmtxTable.Widths[glyph];
            return width;
        }

        /// <summary>
        /// Resolves a glyph name first through the post table names, then through the glyph-list
        /// code and GenerateDevice. It returns 0 when there is no post table or neither step finds
        /// the name. The result is cut to 16 bits, so -1 becomes 65535.
        /// </summary>
        internal override int UnregisterQueue(string glyphName)
        {
            int index = 0;
            if (this.font.PostTable != null)
            {
                index = Array.IndexOf<string>(this.font.PostTable.GlyphNames, glyphName);
                if (index == -1)
                {
                    index = 0;
                    int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (glyphCode != 0)
                    {
                        int glyphIndex = this.GenerateDevice(glyphCode);
                        index = (int)(ushort)glyphIndex;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Turns a font resource name into an installed family with a style and weight, then loads
        /// that family's font stream. Several lookup keys are built from the name before it is
        /// trimmed, and bold and italic are detected by substring.
        /// </summary>
        internal void DisconnectTextFile(string fontName)
        {
            if (fontName.StartsWith(PackageTable.DisposePane(1)))
                fontName = fontName.Substring(1);
            string key = fontName.ToLower();
            string strippedKey = key.Replace(PackageTable.DisposePane(38171), "");
            string compactKey = key.Replace(PackageTable.DisposePane(31619), "");
            // Hyphens become commas so that the next step also cuts off a style part after a
            // hyphen. For example, "XYZ+Name-Style" becomes "XYZ+Name,Style", then "XYZ+Name" at
            // the comma, then "Name" after the '+'.
            fontName = fontName.Replace('-', ',');
            bool bold = fontName.IndexOf(PackageTable.DisposePane(38073)) != -1;
            bool italic = fontName.IndexOf(PackageTable.DisposePane(45382)) != -1 || fontName.IndexOf(PackageTable.DisposePane(45395)) != -1;
            int commaIndex = fontName.IndexOf(',');
            if (commaIndex != -1)
                fontName = fontName.Substring(0, commaIndex);
            int plusIndex = fontName.IndexOf('+');
            if (plusIndex != -1)
                fontName = fontName.Substring(plusIndex + 1);
            if (fontName.EndsWith(PackageTable.DisposePane(45410)))
                fontName = fontName.Remove(fontName.Length - 2, 2);
            if (fontName.EndsWith(PackageTable.DisposePane(45415)))
                fontName = fontName.Remove(fontName.Length - 2, 2);
            if (fontName.EndsWith(PackageTable.DisposePane(45382)))
                fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
            if (fontName.EndsWith(PackageTable.DisposePane(38073)))
                fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
            string baseKey = fontName.Replace(PackageTable.DisposePane(31619), "").ToLower();
            // Keys are tried from the least to the most trimmed form of the name, and the first
            // hit wins. An empty name and an unmatched name each get a fixed family.
            if (fontName == "")
                fontName = PackageTable.DisposePane(45420);
            else if (IconProvider.fontFamilyNames.ContainsKey(key))
                fontName = IconProvider.fontFamilyNames[key];
            else if (IconProvider.fontFamilyNames.ContainsKey(strippedKey))
                fontName = IconProvider.fontFamilyNames[strippedKey];
            else if (IconProvider.fontFamilyNames.ContainsKey(compactKey))
                fontName = IconProvider.fontFamilyNames[compactKey];
            else if (IconProvider.fontFamilyNames.ContainsKey(baseKey))
                fontName = IconProvider.fontFamilyNames[baseKey];
            else if (IconProvider.fontFamilyNames.ContainsKey(fontName.ToLower()))
                fontName = IconProvider.fontFamilyNames[fontName.ToLower()];
            else
                fontName = PackageTable.DisposePane(43977);
            FontFamily family = new FontFamily(fontName);
            FontStyle style = italic ? FontStyles.Italic : FontStyles.Normal;
            FontWeight weight = bold ? FontWeights.Bold : FontWeights.Normal;
            GlyphTypeface glyphTypeface;
            // If the chosen family has no typeface for this style and weight, a fixed fallback
            // family is tried. If that also fails the method returns with no font loaded.
            if (new Typeface(family, style, weight, FontStretches.Medium).TryGetGlyphTypeface(out glyphTypeface))
            {
                Stream fontStream = glyphTypeface.GetFontStream();
                // The returned table bytes are discarded here, and the stream is closed only after
                // parsing has finished reading it.
                this.DisconnectTextFile(fontStream, 0);
                fontStream.Close();
            }
            else
            {
                if (!new Typeface(new FontFamily(PackageTable.DisposePane(43977)), style, weight, FontStretches.Medium).TryGetGlyphTypeface(out glyphTypeface))
                    return;
                Stream fontStream = glyphTypeface.GetFontStream();
                this.DisconnectTextFile(fontStream, 0);
                fontStream.Close();
            }
        }
    }
}
