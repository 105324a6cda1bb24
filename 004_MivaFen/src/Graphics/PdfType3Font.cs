/*
 * Builds a PDF Type 3 font whose glyphs are small content streams, either drawn through the Glyphs
 * collection or rendered from a source TrueType font. The name constructor fills the COS
 * dictionary with the following: a 0–255 character range, a 256-entry Widths array of zeros, an
 * identity FontMatrix, a Differences encoding and an empty CharProcs dictionary. The glyph
 * collection keeps CharProcs in step as glyphs are added or removed. The TrueType constructor
 * reuses the source font's name and bounding box and switches to a 1/1000 matrix, which
 * CreateGlyphFromUnicodeCodePoint needs because it reads glyph data from that source.
 * EnableTextCopy builds a ToUnicode CMap from the glyphs present when it is called, so it belongs
 * after glyph creation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using System.IO;
using MivaFen.Graphics.Svg;
using MivaFen.Xamarin.Android;

#region MivaFen.Graphics.PdfType3Font

namespace MivaFen.Graphics
{
    /// <summary>
    /// Specifies Type3 font.
    /// </summary>
    public class PdfType3Font : PdfFont
    {
        /// <summary>
        /// Tags of the color-glyph tables, used as keys into the source font's FreeConfig map to
        /// pick COLR/CPAL layers, CBLC/CBDT bitmaps or SVG documents.
        /// </summary>
        private const int ColrTableTag = 0x434F4C52; // 'COLR'
        private const int CpalTableTag = 0x4350414C; // 'CPAL'
        private const int CblcTableTag = 0x43424C43; // 'CBLC'
        private const int CbdtTableTag = 0x43424454; // 'CBDT'
        private const int SvgTableTag = 0x53564720; // 'SVG '

        /// <summary>
        /// Stays null when the font is built from a name only.
        /// </summary>
        private PdfTrueTypeFont basedOnTrueTypeFont; // instance of TrueType font that is used to create glyphs
        /// <summary>
        /// Created last in the constructor because the collection caches the CharProcs dictionary
        /// that must already be stored in cosFont.
        /// </summary>
        private PdfType3GlyphCollection glyphs;

        /// <summary>
        /// Creates new instance of the <see cref="PdfType3Font"/> class.
        /// </summary>
        public PdfType3Font()
            : this("Fabrikam")
        {
        }

        /// <summary>
        /// Creates new instance of the <see cref="PdfType3Font"/> class.
        /// </summary>
        /// <param name="name">Name of the font.</param>
        public PdfType3Font(string name)
        {
            // A null, empty or whitespace-only name falls back to the default, so the /Name entry
            // never ends up as a bare slash.
            if (name == null || string.IsNullOrEmpty(name.Trim())) name = "Fabrikam"; // default name

            cosFont = new PdfCosDictionaryContainer();
            cosFont[PdfNames.Name] = new PdfCosName("/" + name);
            cosFont[PdfNames.Type] = PdfNames.Font;
            cosFont[PdfNames.Subtype] = PdfNames.Type3;
            // The 0..255 range and 256 zero widths cover every byte code; width lookups index the
            // array by code minus FirstChar.
            cosFont[PdfNames.FirstChar] = new PdfCosNumber(0);
            cosFont[PdfNames.LastChar] = new PdfCosNumber(255);
            cosFont[PdfNames.Widths] = new PdfCosArray(new double[256]);

            // A zero box and identity matrix make glyph space equal text space until a caller or
            // the TrueType constructor overrides them; both setters need cosFont to exist already.
            FontBBox = new PdfStandardRectangle(0, 0, 0, 0);
            FontMatrix = new PdfMatrix(1, 0, 0, 1, 0, 0);
            cosFont[PdfNames.Encoding] = this.CreateEncoding();
            // Must be stored before the glyph collection is constructed on the last line, because
            // the collection looks this dictionary up once.
            cosFont[PdfNames.CharProcs] = new PdfCosDictionaryContainer(); // create glyph dictionary

            glyphs = new PdfType3GlyphCollection(this);
        }

        /// <summary>
        /// Creates new instance of PdfType3Font from PdfTrueTypeFont.
        /// </summary>
        /// <param name="font">Source TrueType font.</param>
        public PdfType3Font(PdfTrueTypeFont font)
            : this("Fabrikam")
        {
            // The null check runs after this("Fabrikam") has already built the default dictionary.
            if (font == null) throw new ArgumentNullException("font");
            basedOnTrueTypeFont = font;
            // Replaces the default name with the source font's own /Name entry.
            cosFont[PdfNames.Name] = font.CosFont[PdfNames.Name];
            PdfCosDictionary fontDescr = font.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescr == null)
            {
                // When the font has no direct descriptor, falls back to the FontDescriptor of the
                // first entry in DescendantFonts, where composite fonts keep it.
                PdfCosArray descFonts = font.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (descFonts != null)
                {
                    PdfCosDictionary df = descFonts[0] as PdfCosDictionary;
                    if (df != null)
                    {
                        fontDescr = df[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }
            if (fontDescr != null)
            {
                // The box is copied as is; without a descriptor the zero box from the name
                // constructor remains.
                CosFont[PdfNames.FontBBox] = fontDescr[PdfNames.FontBBox];
            }
            // Scales glyph space by 1/1000, so a stored width of 500 becomes 0.5 text space units.
            FontMatrix = new PdfMatrix(0.001, 0, 0, 0.001, 0, 0);
        }

        /// <summary>
        /// Gets source TrueType font that is used to create glyphs. Can be null.
        /// </summary>
        internal PdfTrueTypeFont SourceTrueTypeFont { get { return basedOnTrueTypeFont; } }

        /// <summary>
        /// Gets font glyphs collection.
        /// You can use this collection to add, remove, modify glyphs.
        /// </summary>
        public PdfType3GlyphCollection Glyphs { get { return glyphs; } }

        /// <summary>
        /// Gets and sets the index of the first character in the glyph dictionary.
        /// </summary>
        public byte FirstChar
        {
            // The fallback argument (0 here, 255 for LastChar) matches the value the constructor
            // writes.
            get { return (byte)cosFont.PublishPartition(PdfNames.FirstChar, 0); }
            set { cosFont[PdfNames.FirstChar] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets and sets the index of the last character in the glyph dictionary.
        /// </summary>
        public byte LastChar
        {
            get { return (byte)cosFont.PublishPartition(PdfNames.LastChar, 255); }
            set { cosFont[PdfNames.LastChar] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets and sets glyph widths.
        /// Array should contains 256 numbers.
        /// </summary>
        public double[] Widths
        {
            get
            {
                // Returns null when the Widths entry is missing or is not an array.
                double[] widths = null;
                PdfCosArray a = cosFont[PdfNames.Widths] as PdfCosArray;
                if (a != null)
                {
                    widths = a.DeleteBuilder();
                }
                return widths;
            }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                // Replaces the whole array; the length is not checked here, and GetCharWidth
                // guards its index against whatever length is stored.
                cosFont[PdfNames.Widths] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets and sets a rectangle in glyph space units, measured in text space. 
        /// Shall be specified in a glyph coordinate system
        /// </summary>
        public PdfStandardRectangle FontBBox
        {
            get
            {
                PdfStandardRectangle rect = null;
                PdfCosArray a = cosFont[PdfNames.FontBBox] as PdfCosArray;
                if (a != null)
                {
                    // An array with fewer than four numbers yields null instead of a rectangle.
                    if (a.Length >= 4)
                    {
                        rect = new PdfStandardRectangle(a);
                    }
                }
                return rect;
            }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                cosFont[PdfNames.FontBBox] = value.OpenNode;
            }
        }

        /// <summary>
        /// Gets and sets a matrix used to transform glyph space units to text space units.
        /// </summary>
        public PdfMatrix FontMatrix
        {
            get
            {
                PdfMatrix matrix = null;
                PdfCosArray a = cosFont[PdfNames.FontMatrix] as PdfCosArray;
                // Needs all six matrix numbers; otherwise the getter returns null.
                if (a != null && a.Length >= 6)
                {
                    matrix = new PdfMatrix(a.DeleteBuilder());
                }
                return matrix;
            }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                // Written in PDF matrix order [a b c d e f], which is M11, M12, M21, M22, TX, TY.
                cosFont[PdfNames.FontMatrix] = new PdfCosArray(new double[] {value.M11, value.M12, value.M21, value.M22, value.TX,
                    value.TY});
            }
        }

        /// <summary>
        /// Builds a Differences array that starts at code 0 and names every code by its two-digit
        /// uppercase hex value, for example code 65 becomes /41 and code 255 becomes /FF.
        /// </summary>
        private PdfCosDictionaryContainer CreateEncoding() 
        {
            PdfCosDictionaryContainer encoding = new PdfCosDictionaryContainer();
            encoding[PdfNames.Type] = PdfNames.Encoding;
            PdfCosArray diff = new PdfCosArray();
            diff.Add(new PdfCosNumber(0));
            for (int n = 0; n < 256; n++)
            {
                string glyphName = n.ToString("X2");
                diff.Add(new PdfCosName("/" + glyphName));
            }
            encoding[PdfNames.Differences] = diff;
            return encoding;
        }

        /// <summary>
        /// Maps each glyph's byte Code to its CharCode; a later glyph with the same Code overwrites
        /// the earlier entry. For example, glyph code 1 created from code point 0x1F600 maps 1 to
        /// 0x1F600.
        /// </summary>
        internal PdfCosStream GenerateToUnicodeCMap()
        {
            Dictionary<int, int[]> tree = new Dictionary<int, int[]>();
            for (int i = 0; i < glyphs.Count; i++)
            {
                tree[glyphs[i].Code] = new int[] { glyphs[i].CharCode };
            }
            return PdfFont.ReplaceTreeNode(tree);
        }

        internal override bool PrintCommand
        {
            get { return true; }
        }

        internal override double AttachAspect
        {
            // Both of these overrides return the current Size unchanged.
            get { return this.Size; }
        }

        internal override double SplitTeltanex
        {
            get { return this.Size; }
        }

        internal override byte[] SortCommand(PdfEncoding encoding, string text, double[] encodeCache, bool useCMap)
        {
            // Delegates unchanged to the base implementation.
            return base.SortCommand(encoding, text, encodeCache, useCMap);
        }

        /// <summary>
        /// Returns width of character.
        /// </summary>
        /// <param name="charCode">Character to measure.</param>
        /// <returns>Returns a float that represents width of character.</returns>
        public override double GetCharWidth(char charCode)
        {
            double width = 0;
            // The byte cast keeps only the low 8 bits of the character, so U+0141 is measured as
            // code 0x41; with FirstChar 32, 'A' (65) gives index 33.
            int i = (byte)charCode - FirstChar;
            if (i >= 0)
            {
                if ((byte)charCode <= LastChar)
                {
                    double[] widths = Widths;
                    // Codes outside FirstChar..LastChar or beyond the array's length keep width 0.
                    if (i < widths.Length)
                    {
                        width = widths[i];
                    }
                }
            }
            double scaleFactor, skewFactor;
            this.FontMatrix.GetScaleFactor(out scaleFactor, out skewFactor);
            // The stored width is multiplied by the matrix scale factor and by 1000. If the factor
            // comes out as 0.001 under the TrueType matrix, a stored 500 returns 500.
            return width * scaleFactor * 1000;
        }

        /// <summary>
        /// Enables text copy from PDF document using Adobe Reader.
        /// </summary>
        public void EnableTextCopy()
        {
            // Takes a snapshot: glyphs added afterwards are not covered unless this is called
            // again.
            PdfCosStream toUnicodeStream = this.GenerateToUnicodeCMap();
            CosFont[PdfNames.ToUnicode] = toUnicodeStream;
        }

        /// <summary>
        /// Creates new glyph from Unicode character code point.
        /// </summary>
        /// <param name="characterCode">Character code that will be used in text-show operation.</param>
        /// <param name="codePoint">Unicode character code point.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint) 
        {
            // Defaults to a colored glyph, which makes the color-table renderers eligible.
            CreateGlyphFromUnicodeCodePoint(characterCode, codePoint, true);
        }

        /// <summary>
        /// Creates new glyph from Unicode character code point.
        /// </summary>
        /// <param name="characterCode">Character code that will be used in text-show operation.</param>
        /// <param name="codePoint">Unicode character code point.</param>
        /// <param name="coloredGlyph">Specifies whether the glyph specifies colour information or is considered as mask.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint, bool coloredGlyph)
        {
            // EditView maps the code point to a glyph id; -1 means no glyph, and the method then
            // returns without adding anything.
            int glyphId = this.basedOnTrueTypeFont.DisposeIcon.EditView(codePoint, this.basedOnTrueTypeFont.rootContainer);
            if (glyphId != -1)
            {
                // The advance width becomes both the Widths entry and the glyph's size width.
                double advanceWidth = this.basedOnTrueTypeFont.TestContext(glyphId);
                // Applies the same range checks as GetCharWidth and writes into the COS array
                // element itself, so the Widths getter reflects it; code 65 with FirstChar 0 fills
                // slot 65.
                int p = characterCode - FirstChar;
                if (p >= 0)
                {
                    if (characterCode <= LastChar)
                    {
                        PdfCosArray widths = cosFont[PdfNames.Widths] as PdfCosArray;
                        if (p < widths.Length)
                        {
                            widths[p] = new PdfCosNumber(advanceWidth);
                        }
                    }
                }
                // The glyph's box is the whole font's bounding box, not a per-glyph box, and its
                // height is 0.
                PdfType3Glyph glyph = new PdfType3Glyph(characterCode, codePoint, new PdfSize(advanceWidth, 0), this.basedOnTrueTypeFont.Metrics.BoundingBox, coloredGlyph);
                // glyphDrawn gates the fallback chain: COLR layers, then CBDT bitmap, then SVG,
                // then plain outline, and the first renderer that draws wins.
                bool glyphDrawn = false;
                if (coloredGlyph)
                {
                    // try to load colored glyph
                    if (this.basedOnTrueTypeFont.DisposeIcon.FreeConfig.ContainsKey(ColrTableTag))
                    {
                        if (this.basedOnTrueTypeFont.DisposeIcon.FreeConfig.ContainsKey(CpalTableTag))
                        {
                            FunctionFactory paletteTable = this.basedOnTrueTypeFont.DisposeIcon.FreeConfig[CpalTableTag] as FunctionFactory;
                            DriveEventArgs glyphsTable = this.basedOnTrueTypeFont.DisposeIcon.FreeConfig[ColrTableTag] as DriveEventArgs;
                            ReferenceQueue glyphRecord;
                            // Layer records are read from index HideDomain onward, ReplaceAddin of
                            // them, each with its own outline glyph and palette index.
                            if (glyphsTable.ReduceAssistant.TryGetValue((ushort)glyphId, out glyphRecord)) // ok, found glyph in COLR table
                            {
                                for (int i = 0; i < glyphRecord.ReplaceAddin; i++)
                                {
                                    DockingPaneSet layerRecord = glyphsTable.ViewPath[i + glyphRecord.HideDomain];
                                    PdfPath layerPath = this.basedOnTrueTypeFont.DisposeIcon.HidePage(layerRecord.AddSymbol);
                                    if (layerPath != null)
                                    {
                                        // Flipped only once, before the first drawn layer, because
                                        // the transform accumulates across layers.
                                        if (!glyphDrawn) glyph.Graphics.ScaleTransform(1, -1); // flip y-axis
                                        // A palette index past the palette's end falls back to
                                        // 255, which unpacks to opaque black. Bytes unpack as
                                        // alpha in the low byte, then the shifts by 8, 16 and 24
                                        // supply the colour arguments; 0x112233FF gives alpha 0xFF
                                        // and arguments 0x33, 0x22, 0x11.
                                        uint bgrd = (uint)(layerRecord.ChangeWindow < paletteTable.SavePlugin.Length ? (int)paletteTable.SavePlugin[layerRecord.ChangeWindow] : 255);
                                        int alpha = (int)bgrd & 0xFF;
                                        // Translucent layers are bracketed by save and restore so
                                        // their fill alpha does not leak into the next layer.
                                        if (alpha != 255)
                                        {
                                            glyph.Graphics.SaveGraphicsState();
                                            PdfExtendedGraphicState gstate = new PdfExtendedGraphicState();
                                            gstate.FillAlpha = alpha / 255.0;
                                            glyph.Graphics.SetExtendedGraphicState(gstate);
                                        }
                                        glyph.Graphics.DrawPath(new PdfBrush(new PdfRgbColor((byte)(bgrd >> 8), (byte)(bgrd >> 16), (byte)(bgrd >> 24))), layerPath);
                                        if (alpha != 255) glyph.Graphics.RestoreGraphicsState();
                                        glyphDrawn = true;
                                    }
                                }
                            }
                        }
                    }
                    if (!glyphDrawn)
                    {
                        // ok, colored glyph not loaded, try to load bitmap glyph
                        if (this.basedOnTrueTypeFont.DisposeIcon.FreeConfig.ContainsKey(CblcTableTag))
                        {
                            if (this.basedOnTrueTypeFont.DisposeIcon.FreeConfig.ContainsKey(CbdtTableTag))
                            {
                                StreamToken locationTable = this.basedOnTrueTypeFont.DisposeIcon.FreeConfig[CblcTableTag] as StreamToken;
                                AddinCollection bitmapData = this.basedOnTrueTypeFont.DisposeIcon.FreeConfig[CbdtTableTag] as AddinCollection;
                                uint offset; ushort size;
                                // The location table gives the offset and size of this glyph's
                                // record inside the bitmap data table.
                                locationTable.SearchForm((ushort)glyphId, out offset, out size);
                                PdfPngImage bitmap;
                                DatabaseSite bsizes; LineLoader bsize;
                                // Returns the image bytes plus whichever of the two metric records
                                // applies; null bytes leave glyphDrawn false so SVG is tried next.
                                byte[] imageBytes = bitmapData.OpenToolbar(offset, size, out bsizes, out bsize);
                                if (imageBytes != null)
                                {
                                    double ppem = 0;
                                    double bitmapWidth = 0;
                                    double bitmapHeight = 0;
                                    double bearingX = 0;
                                    double bearingY = 0;
                                    // If neither metrics record is set, all values stay 0 and the
                                    // square fallback below is used.
                                    if (bsizes != null)
                                    {
                                        ppem = bsizes.TestMemory;
                                        bitmapWidth = bsizes.EditPath;
                                        bitmapHeight = bsizes.ViewConnection;
                                        bearingX = bsizes.RegisterAspect;
                                        bearingY = bsizes.SortMenuItem;
                                    }
                                    else if (bsize != null)
                                    {
                                        ppem = bsize.EnableQueue;
                                        bitmapWidth = bsize.EditPath;
                                        bitmapHeight = bsize.ViewConnection;
                                        bearingX = bsize.TestTeltanex;
                                        bearingY = bsize.BatchBuildEmulator;
                                    }
                                    bitmap = new PdfPngImage(new System.IO.MemoryStream(imageBytes));
                                    // One Resources dictionary is created on the font and shared
                                    // by every bitmap glyph's stream, so image resources
                                    // registered while drawing end up in one place.
                                    PdfCosDictionary ocobj = CosFont[PdfNames.Resources] as PdfCosDictionary;
                                    if (ocobj == null)
                                    {
                                        ocobj = new PdfCosDictionary();
                                        CosFont[PdfNames.Resources] = ocobj;
                                    }
                                    glyph.ContentStreamContainer[PdfNames.Resources] = ocobj;
                                    if (bitmapWidth == 0)
                                    {
                                        // Without metrics, the image fills an advanceWidth-sized
                                        // square placed at y = -advanceWidth.
                                        PdfSize imageSize = glyph.Graphics.DrawImage(bitmap, 0, -advanceWidth, advanceWidth, advanceWidth);
                                    }
                                    else
                                    {
                                        // scale from ppem to designUnitsPerEm
                                        double x = advanceWidth * bearingX / ppem;
                                        // With advanceWidth 1000, ppem 100, bitmap 120×110 and
                                        // bearings 5 and 90, x = 50, width = 1200, height = 1100
                                        // and top = 900.
                                        double width = advanceWidth * bitmapWidth / ppem;
                                        double height = width * bitmapHeight / bitmapWidth;
                                        double top = height * bearingY / bitmapHeight;
                                        PdfSize imageSize = glyph.Graphics.DrawImage(bitmap, x, -top, width, height);
                                    }
                                    glyphDrawn = true;
                                }
                            }
                        }
                    }
                    if (!glyphDrawn)
                    {
                        // ok, bitmap glyph not loaded, try to load svg glyph
                        if (this.basedOnTrueTypeFont.DisposeIcon.FreeConfig.ContainsKey(SvgTableTag))
                        {
                            // PrintBitmap yields the SVG document bytes for the glyph id, or null
                            // when the table has none.
                            MenuItemQueue svgTable = this.basedOnTrueTypeFont.DisposeIcon.FreeConfig[SvgTableTag] as MenuItemQueue;
                            byte[] svgBytes = svgTable.PrintBitmap((ushort)glyphId);
                            if (svgBytes != null)
                            {
                                glyph.Graphics.ScaleTransform(1, -1); // flip y-axis
                                PdfSvgDrawing svgDrawing = new PdfSvgDrawing(new MemoryStream(svgBytes));
                                // The SVG is rendered into its own drawing for this glyph id. That
                                // drawing's stream is rewound and copied after the glyph's d0
                                // prologue.
                                svgDrawing.ExtractFunction(glyphId);
                                svgDrawing.Graphics.NavigateRegistry.InternalStream.Position = 0;
                                svgDrawing.Graphics.NavigateRegistry.InternalStream.WriteTo(glyph.Graphics.NavigateRegistry.InternalStream);
                                glyphDrawn = true;
                            }
                        }
                    }
                }
                // Also the only path when coloredGlyph is false.
                if (!glyphDrawn)
                {
                    // ok, glyph not drawn, try to draw outline glyph
                    PdfPath outline = this.basedOnTrueTypeFont.DisposeIcon.HidePage(glyphId);
                    if (outline != null)
                    {
                        glyph.Graphics.ScaleTransform(1, -1); // flip y-axis
                        // Drawn with a default brush, unlike COLR layers, which carry palette
                        // colours.
                        glyph.Graphics.DrawPath(new PdfBrush(), outline);
                    }
                }
                // The stream is finalized before Add, which registers it in CharProcs under /C
                // plus the two-digit hex code, for example /C41 for code 65.
                glyph.Graphics.CompressAndClose();
                this.glyphs.Add(glyph);
            }
        }
    }
}

#endregion
