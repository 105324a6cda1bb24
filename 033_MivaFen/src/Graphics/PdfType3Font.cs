/*
 * Builds a PDF Type 3 font dictionary whose glyphs are content streams. The string constructor
 * fills cosFont with a 0–255 code range, 256 zero widths, an empty bounding box, an identity
 * matrix, an encoding that names each code by two hex digits, and an empty CharProcs dictionary.
 * It then creates the glyph collection that writes into CharProcs. The TrueType constructor reuses
 * all of this, copies the name and bounding box and sets a 0.001 matrix.
 * CreateGlyphFromUnicodeCodePoint maps a code point to a glyph, stores its advance in Widths and
 * draws it from colour layers, a bitmap, SVG data or the plain outline. EnableTextCopy builds a
 * ToUnicode stream from the glyphs added so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Svg;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    public class PdfType3Font : PdfFont
    {
        #region Private Fields
        /// <summary>
        /// Set only by the TrueType constructor. CreateGlyphFromUnicodeCodePoint reads its tables,
        /// glyph indices and widths, so glyph creation needs a font built that way.
        /// </summary>
        private PdfTrueTypeFont trueTypeFont = null;
        /// <summary>
        /// Created once per font. Adding a glyph to it also stores the glyph stream in the font's
        /// CharProcs dictionary.
        /// </summary>
        private PdfType3GlyphCollection glyphs = null;
        #endregion

        #region Public Constructors
        /// <summary>
        /// Creates instance of PdfType3Font class with empty glyphs collection.
        /// </summary>
        public PdfType3Font()
            : this("Unknown")
        {

        }

        /// <summary>
        /// Creates instance of PdfType3Font class with specified font name and empty glyphs collection.
        /// </summary>
        /// <param name="name">font name.</param>
        public PdfType3Font(string name)
        {
            // Null, empty or whitespace-only names fall back to "Unknown". The name is written
            // with a leading slash, so "Demo" becomes /Demo.
            if (name == null || String.IsNullOrEmpty(name.Trim()))
            {
                name = "Unknown";
            }

            this.cosFont = new PdfCosDictionaryContainer();
            this.cosFont[PdfNames.Name] = new PdfCosName("/" + name);
            this.cosFont[PdfNames.Type] = PdfNames.Font;
            this.cosFont[PdfNames.Subtype] = PdfNames.Type3;
            // Codes 0 through 255 each get one width slot, and all slots stay zero until glyphs
            // set them.
            this.cosFont[PdfNames.FirstChar] = new PdfCosNumber(0);
            this.cosFont[PdfNames.LastChar] = new PdfCosNumber(255);
            this.cosFont[PdfNames.Widths] = new PdfCosArray(new double[256]);
            // These go through the property setters, which write the rectangle and the six matrix
            // numbers into cosFont.
            this.FontBBox = new PdfStandardRectangle(0, 0, 0, 0);
            this.FontMatrix = new PdfMatrix(1, 0, 0, 1, 0, 0);
            this.cosFont[PdfNames.Encoding] = CreateEncoding();
            // CharProcs must exist before the glyph collection is built, because the collection
            // fetches this dictionary once in its constructor.
            this.cosFont[PdfNames.CharProcs] = new PdfCosDictionaryContainer();

            this.glyphs = new PdfType3GlyphCollection(this);
        }

        /// <summary>
        /// Creates type 3 font based on a TrueType font.
        /// </summary>
        /// <param name="font">The true type font.</param>
        public PdfType3Font(PdfTrueTypeFont font)
            : this("Unknown")
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }

            this.trueTypeFont = font;

            // This replaces the "Unknown" name set by the chained constructor with the TrueType
            // font's own Name entry.
            this.cosFont[PdfNames.Name] = font.CosFont[PdfNames.Name];

            // FontDescriptor is taken from the font dictionary itself or, failing that, from the
            // first DescendantFonts entry. If neither yields a dictionary, FontBBox stays the zero
            // rectangle set by the chained constructor.
            PdfCosDictionary fontDescriptor = font.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                PdfCosArray descendantFonts = font.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null)
                {
                    PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
                    if (descendantFont != null)
                    {
                        fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (fontDescriptor != null)
            {
                this.CosFont[PdfNames.FontBBox] = fontDescriptor[PdfNames.FontBBox];
            }

            // This scales glyph space by 1/1000, so an advance of 600 glyph units becomes 0.6
            // text-space units.
            this.FontMatrix = new PdfMatrix(0.001, 0, 0, 0.001, 0, 0);
        }
        #endregion

        #region Internal Properties
        internal PdfTrueTypeFont ResolveTemplate
        {
            get
            {
                return this.trueTypeFont;
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets glyphs collection of the PdfType3Font.
        /// </summary>
        public PdfType3GlyphCollection Glyphs
        {
            get
            {
                return this.glyphs;
            }
        }

        /// <summary>
        /// Gets or sets first glyph index in the font.
        /// </summary>
        public byte FirstChar
        {
            get
            {
                // The cast narrows the stored number to a byte for comparison with character
                // codes.
                return (byte)this.CosFont.HideIcon(PdfNames.FirstChar, 0);
            }
            set
            {
                this.CosFont[PdfNames.FirstChar] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets last glyph index in the font.
        /// </summary>
        public byte LastChar
        {
            get
            {
                return (byte)this.CosFont.HideIcon(PdfNames.LastChar, 255);
            }
            set
            {
                this.CosFont[PdfNames.LastChar] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets widths of each glyph in the font. Returns array of size 256 where if glyph absent return value set to 0.
        /// </summary>
        public double[] Widths
        {
            get
            {
                double[] widths = null;

                // The getter returns null when Widths is missing or not an array; otherwise it
                // returns the values that DisableDeployment produces from the array.
                PdfCosArray array = this.CosFont[PdfNames.Widths] as PdfCosArray;
                if (array != null)
                {
                    widths = array.DisableDeployment();
                }

                return widths;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Widths");
                }

                // Any length is accepted here; GetCharWidth and glyph creation check indices
                // against the array length before using it.
                this.CosFont[PdfNames.Widths] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets bounding box of all glyphs in the font.
        /// </summary>
        public PdfStandardRectangle FontBBox
        {
            get
            {
                PdfStandardRectangle rectangle = null;

                // The getter returns null when FontBBox is missing, is not an array, or has fewer
                // than four entries.
                PdfCosArray array = this.CosFont[PdfNames.FontBBox] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length >= 4)
                    {
                        rectangle = new PdfStandardRectangle(array);
                    }
                }

                return rectangle;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FontBBox");
                }

                this.CosFont[PdfNames.FontBBox] = value.UnregisterClient;
            }
        }

        /// <summary>
        /// Gets or sets font matrix to translate glyph space into text space.
        /// </summary>
        public PdfMatrix FontMatrix
        {
            get
            {
                PdfMatrix matrix = null;

                // The getter returns null unless FontMatrix is an array of at least six numbers.
                PdfCosArray array = this.CosFont[PdfNames.FontMatrix] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length >= 6)
                    {
                        matrix = new PdfMatrix(array.DisableDeployment());
                    }
                }

                return matrix;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("FontMatrix");
                }

                // The order is M11 M12 M21 M22 TX TY, so the TrueType constructor's matrix is
                // stored as [0.001 0 0 0.001 0 0].
                this.CosFont[PdfNames.FontMatrix] = new PdfCosArray(new double[]
                {
                    value.M11, value.M12, value.M21, value.M22, value.TX, value.TY
                });
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The Differences array starts at code 0 and is followed by 256 names, so code n is named
        /// by n in two lowercase hex digits: 10 becomes /0a and 255 becomes /ff.
        /// PdfType3GlyphCollection uses these same keys in CharProcs, which ties each code to its
        /// glyph stream.
        /// </summary>
        private PdfCosDictionaryContainer CreateEncoding()
        {
            PdfCosDictionaryContainer encoding = new PdfCosDictionaryContainer();
            encoding[PdfNames.Type] = PdfNames.Encoding;
            PdfCosArray differences = new PdfCosArray();
            differences.Add(new PdfCosNumber(0));
            for (int i = 0; i < 256; i++)
            {
                string glyphName = i.ToString("x02");
                differences.Add(new PdfCosName("/" + glyphName));
            }
            encoding[PdfNames.Differences] = differences;
            return encoding;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Maps each glyph's byte code to a one-element array that holds its code point; a later
        /// glyph with the same code overwrites the earlier entry. PdfFont.AddTextFile turns this
        /// map into the stream.
        /// </summary>
        internal PdfCosStream BuildStore()
        {
            Dictionary<int, int[]> map = new Dictionary<int, int[]>();
            int index = 0;
            while (index < glyphs.Count)
            {
                map[glyphs[index].ProcessDirectory] = new int[] { glyphs[index].SaveConfig };
                index++;
            }
            return PdfFont.AddTextFile(map);
        }

        internal override bool ShowPlugin
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Both this property and RebuildAssembly return the font Size unchanged.
        /// </summary>
        internal override double UncheckAssembly
        {
            get
            {
                return this.Size;
            }
        }

        internal override double RebuildAssembly
        {
            get
            {
                return this.Size;
            }
        }

        internal override byte[] CleanServer(PdfEncoding versionID, string lastData, double[] colorInitialized, bool reasonHeader)
        {
            return base.CleanServer(versionID, lastData, colorInitialized, reasonHeader);
        }
        #endregion

        #region Public Methods
        public override double GetCharWidth(char charCode)
        {
            double width = 0;
            // The cast keeps only the low 8 bits of the char, so U+0100 is treated as code 0.
            int index = (byte)charCode - FirstChar;
            if (index >= 0)
            {
                // A width is used only when the code lies in FirstChar..LastChar and inside the
                // Widths array; otherwise the width stays 0.
                if ((byte)charCode <= LastChar)
                {
                    double[] widths = Widths;
                    if (index < widths.Length)
                    {
                        width = widths[index];
                    }
                }
            }

            double scaleX;
            double scaleY;
            // The x scale factor converts the stored width into thousandths. With a factor of
            // 0.001, a width of 600 gives 600 × 0.001 × 1000 = 600.
            FontMatrix.GetScaleFactor(out scaleX, out scaleY);

            return width * scaleX * 1000;
        }

        /// <summary>
        /// Adds ToUnicode CMap to font. After this method call generated PDF file will have an ability for text copying.
        /// </summary>
        public void EnableTextCopy()
        {
            // Only glyphs already in Glyphs are covered, so call this after all glyphs are
            // created. Calling it again rebuilds the stream and replaces it.
            PdfCosStream toUnicode = this.BuildStore();
            this.CosFont[PdfNames.ToUnicode] = toUnicode;
        }
        #endregion

        /// <summary>
        /// Creates new glyph from font using Unicode code point.
        /// </summary>
        /// <param name="characterCode">The character code in font.</param>
        /// <param name="codePoint">The Unicode code point.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint)
        {
            // Glyphs created through this overload are colour glyphs, so colour layers, bitmap and
            // SVG data are tried before the outline.
            this.CreateGlyphFromUnicodeCodePoint(characterCode, codePoint, true);
        }

        /// <summary>
        /// Creates new glyph from font using Unicode code point.
        /// </summary>
        /// <param name="characterCode">The character code in font.</param>
        /// <param name="codePoint">The Unicode code point.</param>
        /// <param name="coloredGlyph">true if glyph drawn with colors.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint, bool coloredGlyph)
        {
            // When the code point has no glyph (index -1), nothing is drawn, stored or added.
            int glyphIndex = trueTypeFont.ChangeComponent.EnableProject(codePoint, trueTypeFont.categoryCollection);
            if (glyphIndex != -1)
            {
                double advanceWidth = trueTypeFont.ViewDialog(glyphIndex);
                // The advance width is written only when the character code lies in
                // FirstChar..LastChar and within the Widths array.
                int widthIndex = characterCode - FirstChar;
                if (widthIndex >= 0)
                {
                    if (characterCode <= LastChar)
                    {
                        var widths = CosFont[PdfNames.Widths] as PdfCosArray;
                        if (widthIndex < widths.Length)
                        {
                            widths[widthIndex] = new PdfCosNumber(advanceWidth);
                        }
                    }
                }

                // The glyph's bounding box is the TrueType font's overall bounding box, not a
                // per-glyph box.
                PdfType3Glyph glyph = new PdfType3Glyph(characterCode, codePoint, new PdfSize(advanceWidth, 0), trueTypeFont.Metrics.BoundingBox, coloredGlyph);
                bool drawn = false;

                // The order is layered colour entries, then bitmap data, then SVG data; each step
                // runs only if the one before drew nothing. The outline is the fallback for all of
                // them and is the only path when coloredGlyph is false.
                if (coloredGlyph)
                {
                    if (trueTypeFont.ChangeComponent.EditToolbar.ContainsKey(1129270354))
                    {
                        if (trueTypeFont.ChangeComponent.EditToolbar.ContainsKey(1129333068))
                        {
                            GroupTree colorPalette = trueTypeFont.ChangeComponent.EditToolbar[1129333068] as GroupTree;
                            EditorDictionary colorTable = trueTypeFont.ChangeComponent.EditToolbar[1129270354] as EditorDictionary;

                            ActivatorFactory baseGlyph;
                            if (colorTable.BuildGroup.TryGetValue((UInt16)glyphIndex, out baseGlyph))
                            {
                                // This flips the vertical axis for the layer paths that follow.
                                // The SVG and outline branches apply the same flip before drawing.
                                glyph.Graphics.ScaleTransform(1, -1);

                                for (int layerIndex = 0; layerIndex < baseGlyph.SaveDockingPane; layerIndex++)
                                {
                                    // The base glyph's layers form a contiguous run: ExitToolbar
                                    // 10 with SaveDockingPane 3 reads entries 10, 11 and 12.
                                    ReferenceStream layer = colorTable.DetachOptions[layerIndex + baseGlyph.ExitToolbar];
                                    PdfPath layerPath = trueTypeFont.ChangeComponent.ShowReference(layer.CloneMemory);

                                    if (layerPath != null)
                                    {
                                        // A palette index past the end of ShowOptions uses 255,
                                        // which decodes to alpha 255 with three zero colour bytes,
                                        // giving opaque black.
                                        UInt32 color = layer.SavePlugin < colorPalette.ShowOptions.Length ? colorPalette.ShowOptions[layer.SavePlugin] : 255;

                                        // The low byte is alpha; the next three bytes, from low to
                                        // high, are passed as the three PdfRgbColor arguments. For
                                        // example, 0x336699FF gives alpha 255 and colour (153,
                                        // 102, 51).
                                        int alpha = (int)(color & 0xFF);
                                        if (alpha != 255)
                                        {
                                            // The graphics state is saved only for translucent
                                            // layers, so the fill alpha (for example 128 / 255 ≈
                                            // 0.502) is undone by the matching restore and does
                                            // not leak into later layers.
                                            glyph.Graphics.SaveGraphicsState();

                                            PdfExtendedGraphicState graphicState = new PdfExtendedGraphicState();
                                            graphicState.FillAlpha = alpha / 255.0;
                                            glyph.Graphics.SetExtendedGraphicState(graphicState);
                                        }

                                        glyph.Graphics.DrawPath(new PdfBrush(new PdfRgbColor((byte)(color >> 8), (byte)(color >> 16), (byte)(color >> 24))), layerPath);

                                        if (alpha != 255)
                                        {
                                            glyph.Graphics.RestoreGraphicsState();
                                        }

                                        // The glyph counts as drawn only when at least one layer
                                        // produced a path; otherwise the bitmap branch is tried.
                                        drawn = true;
                                    }
                                }
                            }
                        }
                    }

                    if (!drawn)
                    {
                        if (trueTypeFont.ChangeComponent.EditToolbar.ContainsKey(1128418371))
                        {
                            if (trueTypeFont.ChangeComponent.EditToolbar.ContainsKey(1128416340))
                            {
                                PluginService bitmapLocation = trueTypeFont.ChangeComponent.EditToolbar[1128418371] as PluginService;
                                OutlineInvoker bitmapData = trueTypeFont.ChangeComponent.EditToolbar[1128416340] as OutlineInvoker;

                                UInt32 dataOffset;
                                UInt16 dataFormat;
                                bitmapLocation.BatchBuildFunction((UInt16)glyphIndex, out dataOffset, out dataFormat);
                                TreeNodeScope metrics;
                                MivaFen.Uwp.FileStream alternateMetrics;
                                var imageData = bitmapData.UnregisterBookmark(dataOffset, dataFormat, out metrics, out alternateMetrics);
                                if (imageData != null)
                                {
                                    double ppem, imageWidth, imageHeight, bearingX, bearingY;
                                    ppem = imageWidth = imageHeight = bearingX = bearingY = 0;
                                    // Metrics come from metrics when present, otherwise from
                                    // alternateMetrics. If both are null, all values stay 0 and
                                    // the square placement below is used.
                                    if (metrics != null)
                                    {
                                        ppem = metrics.DeleteForm;
                                        imageWidth = metrics.PublishCondition;
                                        imageHeight = metrics.IncreaseFile;
                                        bearingX = metrics.DisconnectProject;
                                        bearingY = metrics.Show;
                                    }
                                    else if (alternateMetrics != null)
                                    {
                                        ppem = alternateMetrics.TestClient;
                                        imageWidth = alternateMetrics.PublishCondition;
                                        imageHeight = alternateMetrics.IncreaseFile;
                                        bearingX = alternateMetrics.OpenBitmap;
                                        bearingY = alternateMetrics.ToggleDialog;
                                    }

                                    PdfPngImage pngImage = new PdfPngImage(new MemoryStream(imageData));

                                    // All bitmap glyphs share one Resources dictionary held on the
                                    // font. It is created on first use and attached to each glyph
                                    // stream that draws an image.
                                    PdfCosDictionary resources = CosFont[PdfNames.Resources] as PdfCosDictionary;
                                    if (resources == null)
                                    {
                                        resources = new PdfCosDictionary();
                                        this.CosFont[PdfNames.Resources] = resources;
                                    }
                                    glyph.ContentStreamContainer[PdfNames.Resources] = resources;

                                    // Without an image width, the bitmap is drawn as an
                                    // advanceWidth-sided square whose lower-left corner is at y =
                                    // −advanceWidth.
                                    if (imageWidth == 0)
                                    {
                                        glyph.Graphics.DrawImage(pngImage, 0, -advanceWidth, advanceWidth, advanceWidth);
                                    }
                                    else
                                    {
                                        // These values are scaled from ppem units to glyph units.
                                        // With advance 1000, ppem 100, bearingX 5, imageWidth 100,
                                        // imageHeight 80 and bearingY 90, the result is tx 50,
                                        // width 1000, height 800 and ty 900, drawn at (50, −900).
                                        double tx = (advanceWidth * bearingX) / ppem;     // tx

                                        double width = (advanceWidth * imageWidth) / ppem;     // width
                                        double height = (width * imageHeight) / imageWidth;    // height
                                        double ty = (height * bearingY) / imageHeight;    // ty

                                        glyph.Graphics.DrawImage(pngImage, tx, -ty, width, height);
                                    }

                                    drawn = true;
                                }
                            }
                        }
                    }

                    if (!drawn)
                    {
                        if (trueTypeFont.ChangeComponent.EditToolbar.ContainsKey(1398163232))
                        {
                            var svgTable = trueTypeFont.ChangeComponent.EditToolbar[1398163232] as ActionList;

                            // RemoveDevice yields null when the table has no SVG document for this
                            // glyph, which leaves drawn false.
                            var svgData = svgTable.RemoveDevice((UInt16)glyphIndex);
                            if (svgData != null)
                            {
                                glyph.Graphics.ScaleTransform(1, -1);

                                PdfSvgDrawing svgDrawing = new PdfSvgDrawing(new MemoryStream(svgData));
                                svgDrawing.AddConfig(glyphIndex);

                                // The SVG drawing's content stream is rewound and its bytes are
                                // copied after the flip already written into the glyph stream.
                                svgDrawing.Graphics.Allocate.InternalStream.Position = 0;
                                svgDrawing.Graphics.Allocate.InternalStream.WriteTo(glyph.Graphics.Allocate.InternalStream);

                                drawn = true;
                            }
                        }
                    }
                }

                if (!drawn)
                {
                    // If the outline is null too, the glyph is still added, with only the width
                    // header that its constructor wrote.
                    PdfPath outline = trueTypeFont.ChangeComponent.ShowReference(glyphIndex);

                    if (outline != null)
                    {
                        glyph.Graphics.ScaleTransform(1, -1);
                        glyph.Graphics.DrawPath(new PdfBrush(), outline);
                    }
                }

                // The stream is finished before Add, because adding the glyph runs the
                // collection's InsertItem, which stores this stream in CharProcs.
                glyph.Graphics.CompressAndClose();
                glyphs.Add(glyph);
            }
        }
    }
}
