/*
 * Builds a PDF Type 3 font whose glyphs are small content streams, drawn either by the caller
 * through Glyphs or from a TrueType font by CreateGlyphFromUnicodeCodePoint. The constructors fill
 * the font's COS dictionary with a 0–255 code range, 256 zero widths, a Differences encoding that
 * names each code /g plus its number, and an empty CharProcs dictionary. The glyph collection then
 * stores each glyph's stream in CharProcs under that same name. For a font built from a TrueType
 * font, each new glyph is drawn from the first colour source that works (layered COLR/CPAL
 * outlines, CBLC/CBDT bitmaps, SVG documents), or else from its plain outline, and its advance
 * goes into Widths. EnableTextCopy later turns the code points stored on the glyphs into a
 * ToUnicode stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Svg;
using MivaFen.Core.Encodings;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the Type 3 font.
    /// </summary>
    public class PdfType3Font : PdfFont
    {
        /// <summary>
        /// Keys into the TrueType font's DisposeServer table dictionary.
        /// CreateGlyphFromUnicodeCodePoint tests them to choose a colour source, and it uses COLR
        /// only together with CPAL and CBLC only together with CBDT.
        /// </summary>
        private const int ColrTableTag = 0x434F4C52;
        private const int CpalTableTag = 0x4350414C;
        private const int CblcTableTag = 0x43424C43;
        private const int CbdtTableTag = 0x43424454;
        private const int SvgTableTag = 0x53564720;

        /// <summary>
        /// Null unless the PdfTrueTypeFont constructor was used. CreateGlyphFromUnicodeCodePoint
        /// dereferences it, so that method requires a font built from a TrueType font.
        /// </summary>
        private PdfTrueTypeFont trueTypeFont;
        private PdfType3GlyphCollection type3Glyphs;

        /// <summary>
        /// Initializes new instance of <see cref="PdfType3Font"/>.
        /// </summary>
        public PdfType3Font() : this("NewType3Font")
        {
        }

        /// <summary>
        /// Initializes new instance of <see cref="PdfType3Font"/>.
        /// </summary>
        /// <param name="name">The name of the font.</param>
        public PdfType3Font(string name)
        {
            // A blank or whitespace-only name falls back to the same default the parameterless
            // constructor passes.
            if (string.IsNullOrEmpty(name.Trim()))
            {
                name = "NewType3Font";
            }

            cosFont = new PdfCosDictionaryContainer();
            cosFont[PdfNames.Name] = new PdfCosName("/" + name);
            cosFont[PdfNames.Type] = PdfNames.Font;
            cosFont[PdfNames.Subtype] = PdfNames.Type3;
            // Codes 0 to 255 get one zero width each, so Widths index i belongs to code FirstChar
            // + i until a glyph's advance is written there.
            cosFont[PdfNames.FirstChar] = new PdfCosNumber(0);
            cosFont[PdfNames.LastChar] = new PdfCosNumber(255);
            cosFont[PdfNames.Widths] = new PdfCosArray(new double[256]);
            FontBBox = new PdfStandardRectangle(0, 0, 0, 0);
            FontMatrix = new PdfMatrix(1, 0, 0, 1, 0, 0);
            cosFont[PdfNames.Encoding] = GetDefaultEncoding();
            // This entry must exist before the glyph collection is created on the next line,
            // because the collection captures this dictionary in its constructor and writes every
            // added glyph into it.
            cosFont[PdfNames.CharProcs] = new PdfCosDictionaryContainer();
            type3Glyphs = new PdfType3GlyphCollection(this);
        }

        /// <summary>
        /// Initializes new instance of <see cref="PdfType3Font"/> from <see cref="PdfTrueTypeFont"/>.
        /// </summary>
        /// <param name="font">The <see cref="PdfTrueTypeFont"/> to load.</param>
        public PdfType3Font(PdfTrueTypeFont font) : this("NewType3Font")
        {
            if (font == null)
            {
                throw new ArgumentNullException(nameof(font));
            }

            // keep the pointer to be able to create glyph streams from ttf
            trueTypeFont = font;
            // Takes over the TrueType font's Name entry, replacing the default name set by the
            // chained constructor.
            cosFont[PdfNames.Name] = font.CosFont[PdfNames.Name];
            PdfCosDictionary fontDescriptor = font.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

            // A simple font carries FontDescriptor directly, and a composite font keeps it in its
            // first DescendantFonts entry, which is the fallback lookup. If neither is found,
            // FontBBox stays the all-zero box from the chained constructor.
            if (fontDescriptor == null)
            {
                PdfCosArray descendant = font.CosFont[PdfNames.DescendantFonts] as PdfCosArray;

                if (descendant != null)
                {
                    PdfCosDictionary descendantFont = descendant[0] as PdfCosDictionary;

                    if (descendantFont != null)
                    {
                        fontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (fontDescriptor != null)
            {
                CosFont[PdfNames.FontBBox] = fontDescriptor[PdfNames.FontBBox];
            }

            // A 0.001 scale maps 1000 glyph-space units to one text-space unit, so widths and
            // outlines taken from the TrueType font are read as thousandths. GetCharWidth
            // multiplies the horizontal scale back by 1000.
            FontMatrix = new PdfMatrix(0.001, 0, 0, 0.001, 0, 0);
        }

        /// <summary>
        /// Exposes the source TrueType font, or null when the font was built without one.
        /// </summary>
        internal PdfTrueTypeFont DeployEmulator
        {
            get
            {
                return trueTypeFont;
            }
        }

        /// <summary>
        /// Gets glyphs collection.
        /// </summary>
        public PdfType3GlyphCollection Glyphs
        {
            get
            {
                return type3Glyphs;
            }
        }

        /// <summary>
        /// Gets or sets the first character encoding.
        /// </summary>
        public byte FirstChar
        {
            get
            {
                return (byte)CosFont.ListActivator(PdfNames.FirstChar, 0);
            }
            set
            {
                // Changing FirstChar does not shift the Widths array, so every width moves to a
                // different code: after setting 32, Widths[0] belongs to code 32.
                CosFont[PdfNames.FirstChar] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the last character encoding.
        /// </summary>
        public byte LastChar
        {
            get
            {
                return (byte)CosFont.ListActivator(PdfNames.LastChar, 255);
            }
            set
            {
                // LastChar only bounds which codes GetCharWidth and
                // CreateGlyphFromUnicodeCodePoint accept. Widths is not resized to match.
                CosFont[PdfNames.LastChar] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets an array of glyphs width.
        /// </summary>
        public double[] Widths
        {
            get
            {
                // Null when the Widths entry is missing or is not an array.
                double[] widths = null;
                PdfCosArray widthsArray = CosFont[PdfNames.Widths] as PdfCosArray;

                if (widthsArray != null)
                {
                    widths = widthsArray.PublishToolbox();
                }

                return widths;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // The whole array is replaced and its length is not checked against FirstChar and
                // LastChar. GetCharWidth returns 0 for codes past its end.
                CosFont[PdfNames.Widths] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the font bounding box.
        /// </summary>
        public PdfStandardRectangle FontBBox
        {
            get
            {
                PdfStandardRectangle bbox = null;
                PdfCosArray rect = CosFont[PdfNames.FontBBox] as PdfCosArray;

                if (rect != null)
                {
                    // A FontBBox array with fewer than four numbers is treated as absent and
                    // yields null.
                    if (rect.Length >= 4)
                    {
                        bbox = new PdfStandardRectangle(rect);
                    }
                }

                return bbox;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                CosFont[PdfNames.FontBBox] = value.NavigateProcess;
            }
        }

        /// <summary>
        /// Gets or sets the font matrix.
        /// </summary>
        public PdfMatrix FontMatrix
        {
            get
            {
                PdfMatrix matrix = null;
                PdfCosArray matrixArray = CosFont[PdfNames.FontMatrix] as PdfCosArray;

                if (matrixArray != null)
                {
                    // Fewer than six entries yield null instead of a matrix.
                    if (matrixArray.Length >= 6)
                    {
                        matrix = new PdfMatrix(matrixArray.PublishToolbox());
                    }
                }

                return matrix;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // Stored in PDF matrix order a b c d e f. For example, the TrueType constructor
                // writes [0.001 0 0 0.001 0 0].
                CosFont[PdfNames.FontMatrix] = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
            }
        }

        /// <summary>
        /// Each code n gets the glyph name /g plus its decimal code starting from code 0, for
        /// example 65 gives /g65. This matches the CharProcs keys written by the glyph collection,
        /// which uses /g plus the decimal code.
        /// </summary>
        private PdfCosDictionaryContainer GetDefaultEncoding()
        {
            PdfCosDictionaryContainer encoding = new PdfCosDictionaryContainer();
            encoding[PdfNames.Type] = PdfNames.Encoding;
            PdfCosArray differencesArray = new PdfCosArray();
            // The leading 0 makes the following 256 names apply to codes 0, 1, 2 and so on, giving
            // [0 /g0 /g1 ... /g255].
            differencesArray.Add(new PdfCosNumber(0));

            for (int n = 0; n < 256; n++)
            {
                string charIndex = "g" + n.ToString();
                differencesArray.Add(new PdfCosName("/" + charIndex));
            }

            encoding[PdfNames.Differences] = differencesArray;

            return encoding;
        }

        /// <summary>
        /// Creates the ToUnicode stream that maps the glyph codes to their Unicode code points.
        /// </summary>
        internal PdfCosStream Deploy()
        {
            // Keyed by glyph code, so if two glyphs share a code the later one in the collection
            // wins. Each value is a one-element array holding the glyph's code point; a glyph with
            // code 65 created for code point 0x263A maps 65 to {0x263A}.
            Dictionary<int, int[]> codeToUnicode = new Dictionary<int, int[]>();

            for (int n = 0; n < type3Glyphs.Count; n++)
            {
                codeToUnicode[type3Glyphs[n].ResolveAssistant] = new int[] { type3Glyphs[n].RegisterLine };
            }

            return PdfFont.OpenNetwork(codeToUnicode);
        }

        internal override bool ConnectDeployment
        {
            get
            {
                return true;
            }
        }

        internal override double ChangeResource
        {
            get
            {
                return Size;
            }
        }

        internal override double FreeAddin
        {
            get
            {
                return Size;
            }
        }

        internal override byte[] NavigateForm(PdfEncoding encoding, string text, double[] values, bool flag)
        {
            return base.NavigateForm(encoding, text, values, flag);
        }

        public override double GetCharWidth(char charCode)
        {
            double result = 0;
            int charIndex = (byte)charCode - FirstChar;

            // Codes below FirstChar, above LastChar or past the end of Widths give a width of 0.
            if (charIndex >= 0)
            {
                if ((byte)charCode <= LastChar)
                {
                    double[] Widths = this.Widths;

                    if (charIndex < Widths.Length)
                    {
                        result = Widths[charIndex];
                    }
                }
            }

            // The stored width is in glyph space, and multiplying by the matrix's horizontal scale
            // and 1000 gives thousandths of text space. A width of 600 with scale 0.001 returns
            // 600, and a width of 0.6 with the identity matrix also returns 600.
            double hscale, vscale;
            FontMatrix.GetScaleFactor(out hscale, out vscale);
            return result * hscale * 1000;
        }

        /// <summary>
        /// Enable the copy of text from this PDF font.
        /// </summary>
        public void EnableTextCopy()
        {
            // Builds the mapping only from the glyphs present now. Glyphs added afterwards are not
            // in the stored ToUnicode stream until this method is called again.
            PdfCosStream ToUnicode = Deploy();
            CosFont[PdfNames.ToUnicode] = ToUnicode;
        }

        /// <summary>
        /// Creates glyph from Unicode code point.
        /// </summary>
        /// <param name="characterCode">The character code.</param>
        /// <param name="codePoint">The Unicode code point of character.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint)
        {
            CreateGlyphFromUnicodeCodePoint(characterCode, codePoint, true);
        }

        /// <summary>
        /// Creates glyph with specified character code from Unicode code point
        /// </summary>
        /// <param name="characterCode">The character code.</param>
        /// <param name="codePoint">The Unicode code point of character.</param>
        /// <param name="coloredGlyph">If true PDF viewer will not apply user color on this glyph.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint, bool coloredGlyph)
        {
            // PublishLine maps the code point to a glyph ID in the TrueType font. A result of -1
            // means there is no glyph; then nothing is added and Widths is unchanged.
            int gID = trueTypeFont.ReplaceStub.PublishLine(codePoint, trueTypeFont.nextData);

            if (gID != -1)
            {
                // The advance is written into Widths only when the code lies between FirstChar and
                // LastChar and inside the array. The glyph itself is created either way.
                double advanceWidth = trueTypeFont.GenerateAspect(gID);
                int charIndex = characterCode - FirstChar;

                if (charIndex >= 0 && characterCode <= LastChar)
                {
                    PdfCosArray widthsArray = CosFont[PdfNames.Widths] as PdfCosArray;

                    if (charIndex < widthsArray.Length)
                    {
                        widthsArray[charIndex] = new PdfCosNumber(advanceWidth);
                    }
                }

                // The glyph gets size (advance, 0) and the TrueType font's bounding box. Drawing
                // tries COLR, then CBDT, then SVG, moving on only while nothing has been drawn,
                // and each stage sets drawn only when it succeeds.
                PdfType3Glyph type3Glyph = new PdfType3Glyph(characterCode, codePoint, new PdfSize(advanceWidth, 0), trueTypeFont.Metrics.BoundingBox, coloredGlyph);
                bool drawn = false;

                if (coloredGlyph)
                {
                    #region draw from COLR table

                    if (trueTypeFont.ReplaceStub.DisposeServer.ContainsKey(ColrTableTag))
                    {
                        if (trueTypeFont.ReplaceStub.DisposeServer.ContainsKey(CpalTableTag))
                        {
                            PartitionEditor cpalTable = trueTypeFont.ReplaceStub.DisposeServer[CpalTableTag] as PartitionEditor;
                            MethodSerializer colrTable = trueTypeFont.ReplaceStub.DisposeServer[ColrTableTag] as MethodSerializer;

                            if (colrTable.SplitPlugin.TryGetValue((ushort)gID, out var colorTable))
                            {
                                // Layer outlines are flipped vertically before drawing. The SVG
                                // and plain-outline paths apply the same flip.
                                type3Glyph.Graphics.ScaleTransform(1, -1);

                                // The base glyph record gives a layer count (SearchStub) and a
                                // first index (ProcessLine) into CopyAssistant. ProcessLine 10
                                // with SearchStub 3 draws layers 10, 11 and 12 in that order, with
                                // later layers painting over earlier ones.
                                for (int n = 0; n < colorTable.SearchStub; n++)
                                {
                                    NodeOptions layerRecord = colrTable.CopyAssistant[n + colorTable.ProcessLine];
                                    PdfPath layerPath = trueTypeFont.ReplaceStub.ExitWindow(layerRecord.RegisterDirectory);

                                    if (layerPath != null)
                                    {
                                        // A palette index outside DisconnectWindow falls back to
                                        // 0xFF: fully opaque, with all colour bytes zero. The low
                                        // byte is alpha, and the three higher bytes go to
                                        // PdfRgbColor, lowest first. For example, 0x0000FF80 gives
                                        // alpha 128, FillAlpha about 0.502, and colour arguments
                                        // 0xFF, 0, 0.
                                        uint color = layerRecord.DisableAssembly < cpalTable.DisconnectWindow.Length ? cpalTable.DisconnectWindow[layerRecord.DisableAssembly] : 0xFF;
                                        int alpha = (int)(color & 0xFF);

                                        // Only translucent layers get a saved graphics state, so
                                        // their fill alpha is restored after the layer and does
                                        // not carry over to the next one.
                                        if (alpha != 0xFF)
                                        {
                                            type3Glyph.Graphics.SaveGraphicsState();
                                            PdfExtendedGraphicState pdfExtendedGraphicState = new PdfExtendedGraphicState();
                                            pdfExtendedGraphicState.FillAlpha = alpha / 255.0;
                                            type3Glyph.Graphics.SetExtendedGraphicState(pdfExtendedGraphicState);
                                        }

                                        type3Glyph.Graphics.DrawPath(new PdfBrush(new PdfRgbColor(((byte)(color >> 8)), (byte)(color >> 16), (byte)(color >> 24))), layerPath);

                                        if (alpha != 0xFF)
                                        {
                                            type3Glyph.Graphics.RestoreGraphicsState();
                                        }

                                        // If a glyph has a COLR record but none of its layer
                                        // outlines exist, it stays undrawn, and the bitmap, SVG
                                        // and outline paths get their turn.
                                        drawn = true;
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    #region draw from CBDT table

                    if (!drawn)
                    {
                        if (trueTypeFont.ReplaceStub.DisposeServer.ContainsKey(CblcTableTag))
                        {
                            if (trueTypeFont.ReplaceStub.DisposeServer.ContainsKey(CbdtTableTag))
                            {
                                TemplateQueue cblcTable = trueTypeFont.ReplaceStub.DisposeServer[CblcTableTag] as TemplateQueue;
                                SymbolManager cbdtTable = trueTypeFont.ReplaceStub.DisposeServer[CbdtTableTag] as SymbolManager;
                                uint loc;
                                ushort level;
                                // The CBLC lookup yields a location and a level. RebuildTemplate
                                // uses them to fetch the glyph's image bytes plus whichever
                                // metrics form it carries. Null data means there is no bitmap, and
                                // the code falls through to SVG.
                                cblcTable.UncheckContext((ushort)gID, out loc, out level);
                                FileSerializer smallMetrics;
                                StoreToken bigMetrics;
                                byte[] data = cbdtTable.RebuildTemplate(loc, level, out smallMetrics, out bigMetrics);

                                if (data != null)
                                {
                                    // The metrics stay zero when neither form is present, which
                                    // selects the square placement below.
                                    double width = 0, height = 0, advance = 0, bearingX = 0, bearingY = 0;

                                    if (smallMetrics != null)
                                    {
                                        width = smallMetrics.ReduceNetwork;
                                        height = smallMetrics.ToggleStore;
                                        advance = smallMetrics.AttachTemplate;
                                        bearingX = smallMetrics.ShowToolbox;
                                        bearingY = smallMetrics.ProcessSymbol;
                                    }
                                    else if (bigMetrics != null)
                                    {
                                        width = bigMetrics.DeleteCondition;
                                        height = bigMetrics.ToggleStore;
                                        advance = bigMetrics.AttachTemplate;
                                        bearingX = bigMetrics.CheckActivator;
                                        bearingY = bigMetrics.SearchSelection;
                                    }

                                    // The bitmap bytes are decoded as a PNG image.
                                    PdfPngImage img = new PdfPngImage(new MemoryStream(data));
                                    PdfCosDictionary xobjectDictionary = CosFont[PdfNames.Resources] as PdfCosDictionary;

                                    // The font's Resources dictionary is created on first use and
                                    // then set on every bitmap glyph's content stream, so all such
                                    // glyphs share that one dictionary object.
                                    if (xobjectDictionary == null)
                                    {
                                        xobjectDictionary = new PdfCosDictionary();
                                        CosFont[PdfNames.Resources] = xobjectDictionary;
                                    }

                                    type3Glyph.ContentStreamContainer[PdfNames.Resources] = xobjectDictionary;

                                    if (height == 0)
                                    {
                                        // height is undefined, use scale factor as the image has square form
                                        PdfSize imgSize = type3Glyph.Graphics.DrawImage(img, 0, -advanceWidth, advanceWidth, advanceWidth);
                                    }
                                    else
                                    {
                                        // Example with advanceWidth 1000, width 100, height 100,
                                        // advance 100, bearingX 0 and bearingY 80: dstX 0,
                                        // dstWidth 1000, dstHeight 1000 and dstY 800, so the image
                                        // is drawn at (0, -800) with size 1000 by 1000.
                                        double dstX = advanceWidth * bearingX / width;
                                        double dstWidth = advanceWidth * height / width;
                                        double dstHeight = dstWidth * advance / height;
                                        double dstY = dstHeight * bearingY / advance;
                                        PdfSize imgSize = type3Glyph.Graphics.DrawImage(img, dstX, -dstY, dstWidth, dstHeight);
                                    }

                                    drawn = true;
                                }
                            }
                        }
                    }

                    #endregion

                    #region draw from SVG table

                    if (!drawn)
                    {
                        if (trueTypeFont.ReplaceStub.DisposeServer.ContainsKey(SvgTableTag))
                        {
                            // RemoveSolution returns the SVG document bytes for the glyph ID, or
                            // null when there are none.
                            byte[] svgData = (trueTypeFont.ReplaceStub.DisposeServer[SvgTableTag] as OutlineFactory).RemoveSolution((ushort)gID);

                            if (svgData != null)
                            {
                                type3Glyph.Graphics.ScaleTransform(1, -1);
                                PdfSvgDrawing svg = new PdfSvgDrawing(new MemoryStream(svgData));
                                svg.AddDirectory(gID);
                                // The drawing's content bytes are copied from the start of its
                                // stream and appended to the glyph's stream, after the header
                                // written by the glyph constructor, instead of being referenced as
                                // a separate object.
                                svg.Graphics.ReplaceFile.InternalStream.Position = 0;
                                svg.Graphics.ReplaceFile.InternalStream.WriteTo(type3Glyph.Graphics.ReplaceFile.InternalStream);
                                drawn = true;
                            }
                        }
                    }

                    #endregion
                }

                // Reached when coloredGlyph is false or every colour source failed. A glyph with
                // no outline is still added, with an empty drawing.
                if (!drawn)
                {
                    PdfPath gpath = trueTypeFont.ReplaceStub.ExitWindow(gID);

                    if (gpath != null)
                    {
                        type3Glyph.Graphics.ScaleTransform(1, -1);
                        type3Glyph.Graphics.DrawPath(new PdfBrush(), gpath);
                    }
                }

                // Adding the glyph stores its content stream in CharProcs under /g plus its code,
                // the name GetDefaultEncoding gives that code. A second glyph with the same code
                // replaces the CharProcs entry, while both glyphs stay in Glyphs.
                type3Glyph.Graphics.CompressAndClose();
                type3Glyphs.Add(type3Glyph);
            }
        }
    }
}
