/*
 * Builds a PDF Type3 font whose glyphs are small content streams, kept in a font dictionary that
 * the constructor fills with 256 width slots, a 256-name encoding and an empty CharProcs
 * dictionary. Glyphs reach the font through the Glyphs collection, whose InsertItem, SetItem,
 * RemoveItem and ClearItems keep CharProcs in step with the list. When the font is built from a
 * PdfTrueTypeFont, CreateGlyphFromUnicodeCodePoint resolves a code point to a glyph index, stores
 * its width, and draws it from colour layers, a bitmap, an SVG document or the plain outline, in
 * that order. EnableTextCopy should run after all glyphs are added, because it builds the
 * text-copy map from the glyphs present at that moment.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Type3 font with user defined glyphs.
    /// </summary>
    public class PdfType3Font : PdfFont
    {
        /// <summary>
        /// Set only by the PdfTrueTypeFont constructor and null otherwise, so
        /// CreateGlyphFromUnicodeCodePoint, which reads it throughout, depends on that constructor.
        /// </summary>
        private PdfTrueTypeFont trueTypeFont;
        private PdfType3GlyphCollection glyphs;

        /// <summary>
        /// Initializes a new instance of the PdfType3Font class.
        /// </summary>
        public PdfType3Font()
            : this(ActivatorEditor.ConnectActivity(32))
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfType3Font class.
        /// </summary>
        /// <param name="name">The name of the font.</param>
        public PdfType3Font(string name)
        {
            // A null, empty or whitespace-only name is replaced by the default name, so Name is
            // always set.
            if (name == null || string.IsNullOrEmpty(name.Trim()))
            {
                name = ActivatorEditor.ConnectActivity(32);
            }

            this.cosFont = new PdfCosDictionaryContainer();

            this.cosFont[PdfNames.Name] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + name);
            this.cosFont[PdfNames.Type] = PdfNames.Font;
            this.cosFont[PdfNames.Subtype] = PdfNames.Type3;

            // Character codes 0 through 255 each get a width slot, all zero until a glyph width is
            // written through Widths or CreateGlyphFromUnicodeCodePoint.
            this.cosFont[PdfNames.FirstChar] = new PdfCosNumber(0);
            this.cosFont[PdfNames.LastChar] = new PdfCosNumber(255);
            this.cosFont[PdfNames.Widths] = new PdfCosArray(new double[256]);

            // The zero bounding box and identity matrix are defaults; the TrueType constructor may
            // replace the box and always replaces the matrix.
            this.FontBBox = new PdfStandardRectangle(0, 0, 0, 0);
            this.FontMatrix = new PdfMatrix(1, 0, 0, 1, 0, 0);

            // The encoding maps each code from 0 to 255 to its own generated glyph name (see
            // CreateEncoding).
            this.cosFont[PdfNames.Encoding] = this.CreateEncoding();
            this.cosFont[PdfNames.CharProcs] = new PdfCosDictionaryContainer();

            // Must come after CharProcs is stored, because the collection's constructor reads the
            // CharProcs dictionary from this font once and keeps that reference.
            this.glyphs = new PdfType3GlyphCollection(this);
        }

        /// <summary>
        /// Initializes a new instance of the PdfType3Font class.
        /// </summary>
        /// <param name="font">The PdfTrueTypeFont that supplies the properties to the new PdfType3Font instance.</param>
        public PdfType3Font(PdfTrueTypeFont font)
            : this(ActivatorEditor.ConnectActivity(32))
        {
            // The chained constructor has already run at this point, so the font dictionary,
            // widths, encoding and glyph collection all exist before the TrueType data is applied.
            if (font == null)
            {
                throw new ArgumentNullException(ActivatorEditor.ConnectActivity(73583));
            }

            this.trueTypeFont = font;

            this.cosFont[PdfNames.Name] = font.CosFont[PdfNames.Name];

            // The font descriptor is looked for on the font itself first, then on its first
            // descendant font; if neither has one, the zero box set by the chained constructor
            // stays.
            PdfCosDictionary cosFontDescriptor = font.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (cosFontDescriptor == null)
            {
                PdfCosArray descendantFonts = font.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null)
                {
                    PdfCosDictionary dedendantFont = descendantFonts[0] as PdfCosDictionary;
                    if (dedendantFont != null)
                    {
                        cosFontDescriptor = dedendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (cosFontDescriptor != null)
            {
                this.CosFont[PdfNames.FontBBox] = cosFontDescriptor[PdfNames.FontBBox];
            }

            // A 0.001 scale means 1000 glyph units make one text-space unit, the same units that
            // the TrueType glyph widths and outlines use in CreateGlyphFromUnicodeCodePoint.
            this.FontMatrix = new PdfMatrix(0.001, 0, 0, 0.001, 0, 0);
        }

        /// <summary>
        /// Returns the source TrueType font, or null when the font was built from a name.
        /// </summary>
        internal PdfTrueTypeFont QuoteDeployment
        {
            get
            {
                return this.trueTypeFont;
            }
        }

        /// <summary>
        /// Gets the collection of glyphs.
        /// </summary>
        public PdfType3GlyphCollection Glyphs
        {
            get
            {
                return this.glyphs;
            }
        }

        /// <summary>
        /// Gets or sets first character of a font.
        /// </summary>
        public byte FirstChar
        {
            get
            {
                // A missing entry reads as 0; a stored number is cast to byte.
                return (byte)this.CosFont.SplitCommand(PdfNames.FirstChar, 0);
            }
            set
            {
                this.CosFont[PdfNames.FirstChar] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets last character of a font.
        /// </summary>
        public byte LastChar
        {
            get
            {
                // A missing entry reads as 255, matching the full 0 to 255 range set by the
                // constructor.
                return (byte)this.CosFont.SplitCommand(PdfNames.LastChar, 0xFF);
            }
            set
            {
                this.CosFont[PdfNames.LastChar] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets glyph's widths.
        /// </summary>
        public double[] Widths
        {
            get
            {
                // Returns null when the Widths entry is missing or is not an array.
                double[] widths = null;
                PdfCosArray cosArray = this.CosFont[PdfNames.Widths] as PdfCosArray;
                if (cosArray != null)
                {
                    widths = cosArray.ExtractCommand();
                }

                return widths;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(73525));
                }

                this.CosFont[PdfNames.Widths] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the global glyph bbox.
        /// </summary>
        public PdfStandardRectangle FontBBox
        {
            get
            {
                PdfStandardRectangle fontBBox = null;
                PdfCosArray cosArray = this.CosFont[PdfNames.FontBBox] as PdfCosArray;

                // Returns null unless at least four numbers are stored, so callers must handle a
                // missing box.
                if (cosArray != null)
                {
                    if (cosArray.Length >= 4)
                    {
                        fontBBox = new PdfStandardRectangle(cosArray);
                    }
                }

                return fontBBox;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(73538));
                }

                this.CosFont[PdfNames.FontBBox] = value.ConnectActivity;
            }
        }

        /// <summary>
        /// Gets or sets the matrix that maps glyph space to text space.
        /// </summary>
        public PdfMatrix FontMatrix
        {
            get
            {
                PdfMatrix fontMatrix = null;
                PdfCosArray cosArray = this.CosFont[PdfNames.FontMatrix] as PdfCosArray;

                if (cosArray != null)
                {
                    // At least six numbers are needed; otherwise the getter returns null, which
                    // GetCharWidth does not check for.
                    if (cosArray.Length >= 6)
                    {
                        fontMatrix = new PdfMatrix(cosArray.ExtractCommand());
                    }
                }

                return fontMatrix;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(73555));
                }

                // The six values are written in the order M11, M12, M21, M22, TX, TY.
                this.CosFont[PdfNames.FontMatrix] = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
            }
        }

        private PdfCosDictionaryContainer CreateEncoding()
        {
            PdfCosDictionaryContainer dict = new PdfCosDictionaryContainer();

            dict[PdfNames.Type] = PdfNames.Encoding;
            PdfCosArray differences = new PdfCosArray();
            // The differences list starts at code 0, so the 256 names that follow are given to
            // codes 0 through 255 in turn.
            differences.Add(new PdfCosNumber(0));


            for (int i = 0; i < 256; i++)
            {
                string gname = i.ToString(ActivatorEditor.ConnectActivity(73576));
                differences.Add(new PdfCosName(ActivatorEditor.ConnectActivity(525) + gname));
            }

            dict[PdfNames.Differences] = differences;

            return dict;
        }

        /// <summary>
        /// Maps each glyph's character code to a one-element array holding its code point. When two
        /// glyphs share a code, the later one in the list overwrites the earlier one. The stream is
        /// built once from the current glyphs, so glyphs added later are missing from it until it
        /// is rebuilt.
        /// </summary>
        internal PdfCosStream PrintDialog()
        {
            Dictionary<int, int[]> map = new Dictionary<int, int[]>();
            for (int i = 0; i < this.glyphs.Count; i++)
            {
                map[(int)this.glyphs[i].ListCondition] = new int[] { this.glyphs[i].UpdatePane };
            }

            return PdfFont.ChangeMenu(map);
        }

        internal override bool EditDatabase
        {
            get
            {
                return true;
            }
        }

        internal override double ConnectMemory
        {
            get
            {
                return this.Size;
            }
        }

        internal override double ChangePlugin
        {
            get
            {
                return this.Size;
            }
        }

        internal override byte[] DisposeSymbol(PdfEncoding encoding, string text, double[] widths, bool flag)
        {
            return base.DisposeSymbol(encoding, text, widths, flag);
        }

        /// <summary>
        /// Codes outside FirstChar..LastChar, or past the end of the widths array, get width 0. The
        /// stored width is scaled by the X factor that the font matrix reports, then by 1000. For
        /// example, a stored width of 600 with an X factor of 0.001 gives 600 * 0.001 * 1000 = 600.
        /// </summary>
        public override double GetCharWidth(char charCode)
        {
            double width = 0;

            int dv = (byte)charCode - this.FirstChar;
            if (dv >= 0)
            {
                if ((byte)charCode <= this.LastChar)
                {
                    double[] widths = this.Widths;
                    if (dv < widths.Length)
                    {
                        width = widths[dv];
                    }
                }
            }

            double scaleFactorX;
            double scaleFactorY;
            this.FontMatrix.GetScaleFactor(out scaleFactorX, out scaleFactorY);

            return width * scaleFactorX * 1000;
        }

        /// <summary>
        /// Adds ToUnicode mapping stream to internal font dictionary, needed for text copy to work.
        /// </summary>
        public void EnableTextCopy()
        {
            // Replaces any earlier ToUnicode stream with one built from the glyphs currently in
            // the collection.
            PdfCosStream unicodeMap = this.PrintDialog();
            this.CosFont[PdfNames.ToUnicode] = unicodeMap;
        }

        /// <summary>
        /// Creates a TrueType glyph with specific unicode code point and inserts font program into Type3 font wrapper.
        /// Size is set to the outline bounding box in glyph units.
        /// </summary>
        /// <param name="characterCode">Font character code to set a glyph.</param>
        /// <param name="codePoint">The unicode code point to create a glyph.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint)
        {
            this.CreateGlyphFromUnicodeCodePoint(characterCode, codePoint, true);
        }

        /// <summary>
        /// Creates a TrueType glyph with specific unicode code point and inserts font program into Type3 font wrapper.
        /// Size is set to the outline bounding box in glyph units.
        /// </summary>
        /// <param name="characterCode">Font character code to set a glyph.</param>
        /// <param name="codePoint">The unicode code point to create a glyph.</param>
        /// <param name="coloredGlyph">Sets the glyph to be colored, otherwise glyph inherit its color from text rendering mode.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint, bool coloredGlyph)
        {
            // A result of -1 means the code point has no glyph in the TrueType font; in that case
            // nothing is drawn, no width is stored and no glyph is added.
            int lgid = this.trueTypeFont.AttachSolution.AllocateEmulator(codePoint, this.trueTypeFont.lastPath);
            if (lgid != -1)
            {
                double glyphWidth = this.trueTypeFont.CleanDialog(lgid);

                // The width slot is updated only when the code falls within FirstChar..LastChar
                // and the array is long enough. For example, with FirstChar 32, code 65 writes
                // slot 33.
                int diff = characterCode - this.FirstChar;
                if (diff >= 0)
                {
                    if (characterCode <= this.LastChar)
                    {
                        PdfCosArray widths = this.CosFont[PdfNames.Widths] as PdfCosArray;
                        if (diff < widths.Length)
                        {
                            widths[diff] = new PdfCosNumber(glyphWidth);
                        }
                    }
                }
                
                // The code point is stored in the glyph so that the map built later for text copy
                // can pair each character code with it.
                PdfType3Glyph type3Glyph = new PdfType3Glyph(characterCode, codePoint, new PdfSize(glyphWidth, 0), this.trueTypeFont.Metrics.BoundingBox, coloredGlyph);
                
                bool createResult = false;
                // Colour sources are tried only for coloured glyphs, in a fixed order; the first
                // one that draws something sets createResult, and the later ones are skipped.
                if (coloredGlyph)
                {
                    //check for COLR/CPAL color layers
                    if (this.trueTypeFont.AttachSolution.RegisterGroup.ContainsKey(1129270354))
                    {
                        if (this.trueTypeFont.AttachSolution.RegisterGroup.ContainsKey(1129333068))
                        {
                            DialogScope dialogScope = this.trueTypeFont.AttachSolution.RegisterGroup[1129333068] as DialogScope;
                            BuilderConverter cbdtTable = this.trueTypeFont.AttachSolution.RegisterGroup[1129270354] as BuilderConverter;
                            
                            PathQueue bitmapSubtable;
                            if (cbdtTable.SaveConfig.TryGetValue((ushort)lgid, out bitmapSubtable))
                            {
                                // The y axis is mirrored before the layer paths are drawn; the SVG
                                // and plain-outline branches do the same, while the bitmap branch
                                // instead places the image at negative y.
                                type3Glyph.Graphics.ScaleTransform(1, -1);

                                // Walks the glyph's layer records, starting at its first-record
                                // index, for the number of records it holds; createResult becomes
                                // true only if at least one layer path exists.
                                for (int i = 0; i < bitmapSubtable.TestAspect; i++)
                                {
                                    MenuAttribute cbdtDirectory = cbdtTable.EnableDomain[i + bitmapSubtable.LoadPackage];
                                    PdfPath graphicsPath = this.trueTypeFont.AttachSolution.PrintOptions((int)cbdtDirectory.CheckDevice);
                                    if (graphicsPath != null)
                                    {
                                        // A palette index past the end of the palette falls back
                                        // to 0xFF. The low byte is alpha, and the next three bytes
                                        // give red, green and blue. For example, 0x11223380 gives
                                        // alpha 128 (fill alpha about 0.502) and RGB (0x33, 0x22,
                                        // 0x11); the fallback 0xFF gives opaque black.
                                        uint rgba = (uint)(cbdtDirectory.HideNode < dialogScope.BatchBuildToolbar.Length ? dialogScope.BatchBuildToolbar[cbdtDirectory.HideNode] : 0xFF);
                                        int alpha = (byte)(rgba) & 0xFF;

                                        // Graphics state is saved and restored only around
                                        // translucent layers, so one layer's fill alpha does not
                                        // carry over to the layers drawn after it.
                                        if (alpha != 0xFF)
                                        {
                                            type3Glyph.Graphics.SaveGraphicsState();
                                            PdfExtendedGraphicState newState = new PdfExtendedGraphicState();
                                            newState.FillAlpha = alpha / 255.0;
                                            type3Glyph.Graphics.SetExtendedGraphicState(newState);
                                        }
                                        type3Glyph.Graphics.DrawPath(new PdfBrush(new PdfRgbColor((byte)(rgba >> 8), (byte)(rgba >> 16), (byte)(rgba >> 24))), graphicsPath);
                                        if (alpha != 0xFF)
                                        {
                                            type3Glyph.Graphics.RestoreGraphicsState();
                                        }

                                        createResult = true;
                                    }
                                }
                            }
                        }
                    }

                    if (!createResult)
                    {
                        //check for CBLC/CBDT bitmap glyph
                        if (this.trueTypeFont.AttachSolution.RegisterGroup.ContainsKey(1128418371))
                        {
                            if (this.trueTypeFont.AttachSolution.RegisterGroup.ContainsKey(1128416340))
                            {
                                PluginAttribute loc = this.trueTypeFont.AttachSolution.RegisterGroup[1128418371] as PluginAttribute;
                                TextFileSettings model = this.trueTypeFont.AttachSolution.RegisterGroup[1128416340] as TextFileSettings;

                                uint imageOffset;
                                ushort imageFormat;
                                // Gives the offset and format of the glyph's bitmap record; these
                                // are then used to pull the PNG bytes and one of two metric
                                // records out of the other table.
                                loc.ProcessCommand((ushort)lgid, out imageOffset, out imageFormat);

                                SymbolDictionary glyphData;
                                PaneStack loc2;
                                byte[] pngData = model.DeployToolbar(imageOffset, imageFormat, out glyphData, out loc2);
                                if (pngData != null)
                                {
                                    double offsetX = 0;
                                    double offsetY = 0;
                                    double x = 0;
                                    double y = 0;
                                    double imageWidth = 0;

                                    // Metrics come from glyphData when present and from loc2
                                    // otherwise; with neither, all values stay 0, which selects
                                    // the square placement below.
                                    if (glyphData != null)
                                    {
                                        offsetX = glyphData.IncreaseLine;
                                        offsetY = glyphData.RemoveNode;
                                        x = glyphData.AddSelection;
                                        y = glyphData.NavigateDisk;
                                        imageWidth = glyphData.SelectBookmark;
                                    }
                                    else if (loc2 != null)
                                    {
                                        offsetX = loc2.DisableStub;
                                        offsetY = loc2.RemoveNode;
                                        x = loc2.AddSelection;
                                        y = loc2.CloseConfig;
                                        imageWidth = loc2.ToggleNetwork;
                                    }

                                    PdfPngImage image = new PdfPngImage(new System.IO.MemoryStream(pngData));

                                    // A single Resources dictionary is created on the font the
                                    // first time and shared by every bitmap glyph's content
                                    // stream.
                                    PdfCosDictionary dictResource = this.CosFont[PdfNames.Resources] as PdfCosDictionary;
                                    if (dictResource == null)
                                    {
                                        dictResource = new PdfCosDictionary();
                                        this.CosFont[PdfNames.Resources] = dictResource;
                                    }
                                    type3Glyph.ContentStreamContainer[PdfNames.Resources] = dictResource;

                                    if (offsetY == 0)
                                    {
                                        // With no metric in offsetY, the image fills a glyphWidth
                                        // square below the baseline. For example, a width of 1000
                                        // draws a 1000 by 1000 image from y = -1000.
                                        PdfSize isImageDrawn = type3Glyph.Graphics.DrawImage(image, 0, -glyphWidth, glyphWidth, glyphWidth);
                                    }
                                    else
                                    {
                                        // Scales the bitmap metrics to glyph units by glyphWidth /
                                        // offsetX. For example, glyphWidth 1000, offsetX 100,
                                        // offsetY 80, x 60, y 10 and imageWidth 50 give left 100,
                                        // drawWidth 800, drawHeight 600 and top 500.
                                        double left = glyphWidth * y / offsetX;
                                        double drawWidth = glyphWidth * offsetY / offsetX;
                                        double drawHeight = drawWidth * x / offsetY;
                                        double top = drawHeight * imageWidth / x;

                                        PdfSize isImageDrawn = type3Glyph.Graphics.DrawImage(image, left, -top, drawWidth, drawHeight);
                                    }
                                    createResult = true;
                                }
                            }
                        }
                    }

                    if (!createResult)
                    {
                        //check for SVG document
                        if (this.trueTypeFont.AttachSolution.RegisterGroup.ContainsKey(1398163232))
                        {
                            // Returns null when the SVG table holds no document for this glyph
                            // index, and the font then falls through to the plain outline.
                            byte[] svgData = (this.trueTypeFont.AttachSolution.RegisterGroup[1398163232] as AssistantFactory).AddPane((ushort)lgid);
                            if (svgData != null)
                            {
                                type3Glyph.Graphics.ScaleTransform(1, -1);

                                var svgDrawing = new MivaFen.Graphics.Svg.PdfSvgDrawing(new System.IO.MemoryStream(svgData));
                                // The drawing is resolved for this glyph index before its content
                                // stream is copied into the glyph's own stream.
                                svgDrawing.ResolveTextFile(lgid);

                                svgDrawing.Graphics.SelectDisk.InternalStream.Position = 0;
                                svgDrawing.Graphics.SelectDisk.InternalStream.WriteTo(type3Glyph.Graphics.SelectDisk.InternalStream);

                                createResult = true;
                            }
                        }
                    }
                }
                
                // Plain glyphs are drawn from the outline with a default brush, and so is any
                // coloured glyph for which no colour source produced output; with no outline, the
                // glyph stays empty.
                if (!createResult)
                {
                    //simple font glyph
                    PdfPath glyphPath = this.trueTypeFont.AttachSolution.PrintOptions(lgid);
                    if (glyphPath != null)
                    {
                        type3Glyph.Graphics.ScaleTransform(1, -1);
                        type3Glyph.Graphics.DrawPath(new PdfBrush(), glyphPath);
                    }
                }

                // The glyph stream is finished before it is added, because adding it to the
                // collection stores this stream in CharProcs.
                type3Glyph.Graphics.CompressAndClose();

                // Adding goes through the collection's InsertItem, which registers the stream in
                // CharProcs under a name made from the character code. A second glyph with the
                // same code replaces the CharProcs entry but stays in the list as well.
                this.glyphs.Add(type3Glyph);
            }
        }
    }
}
