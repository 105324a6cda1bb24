/*
 * Builds a Type 3 font dictionary that covers all 256 single-byte codes. The Differences encoding
 * maps each code to the name "g" plus two hex digits, and PdfType3GlyphCollection stores each
 * added glyph's content stream in CharProcs under that same name. When the font is built from a
 * PdfTrueTypeFont, CreateGlyphFromUnicodeCodePoint draws one glyph from that font and records its
 * width in Widths. It tries layered coloured paths, then an embedded PNG bitmap, then SVG, and
 * finally the plain outline. EnableTextCopy should be called after the glyphs are added, because
 * it builds ToUnicode from the glyphs present at that moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    public class PdfType3Font : PdfFont
    {
        /// <summary>
        /// Integer keys looked up in the generator font's DetachDeployment.BatchBuildXmlFile; their
        /// presence decides which coloured drawing path CreateGlyphFromUnicodeCodePoint tries.
        /// </summary>
        private const int ColrTableTag = 1129270354;
        private const int CpalTableTag = 1129333068;
        private const int CblcTableTag = 1128418371;
        private const int CbdtTableTag = 1128416340;
        private const int SvgTableTag = 1398163232;

        /// <summary>
        /// Set only by the PdfTrueTypeFont constructor and null otherwise;
        /// CreateGlyphFromUnicodeCodePoint needs it.
        /// </summary>
        private PdfTrueTypeFont _generatorFont;
        /// <summary>
        /// Created last in the constructor, because the collection captures the CharProcs
        /// dictionary when it is built.
        /// </summary>
        private PdfType3GlyphCollection _glyphs;

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        public PdfType3Font()
            : this("TextStyle")
        {
        }

        /// <summary>
        /// Initializes new instance by a specified name.
        /// </summary>
        /// <param name="name">Font name.</param>
        public PdfType3Font(String name)
        {
            // A null, empty or whitespace-only name falls back to "TextStyle"; the stored name
            // gets a "g" prefix, so "Bold" becomes "gBold".
            if (name == null || String.IsNullOrEmpty(name.Trim()))
            {
                name = "TextStyle";
            }

            cosFont = new PdfCosDictionaryContainer();

            cosFont[PdfNames.Name] = new PdfCosName("g" + name);
            cosFont[PdfNames.Type] = PdfNames.Font;
            cosFont[PdfNames.Subtype] = PdfNames.Type3;
            // FirstChar 0, LastChar 255 and 256 zero widths give every byte code a width slot,
            // found at index code − FirstChar.
            cosFont[PdfNames.FirstChar] = new PdfCosNumber(0);
            cosFont[PdfNames.LastChar] = new PdfCosNumber(255);
            cosFont[PdfNames.Widths] = new PdfCosArray(new double[256]);
            // These property setters write into cosFont, so they must run after the dictionary is
            // created.
            FontBBox = new PdfStandardRectangle(0, 0, 0, 0);
            FontMatrix = new PdfMatrix(1, 0, 0, 1, 0, 0);
            cosFont[PdfNames.Encoding] = this.CreateEncoding();
            // CharProcs has to exist before the glyph collection is constructed on the next line.
            cosFont[PdfNames.CharProcs] = new PdfCosDictionaryContainer();

            _glyphs = new PdfType3GlyphCollection(this);
        }

        /// <summary>
        /// Initializes new instance by TrueType font.
        /// </summary>
        /// <param name="font">TrueType font.</param>
        public PdfType3Font(PdfTrueTypeFont font)
            : this()
        {
            // The null check runs only after this() has already built a complete default
            // dictionary.
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }

            _generatorFont = font;

            // Overwrites the "g"-prefixed default name with the source font's Name entry.
            this.CosFont[PdfNames.Name] = font.CosFont[PdfNames.Name];

            PdfCosDictionary fontDescriptor = font.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null)
            {
                // With no direct descriptor, the descriptor of the first DescendantFonts entry is
                // used; if neither exists, the zero FontBBox set by this() remains.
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

            // A 1/1000 scale means Widths and glyph coordinates are read in thousandths of a text
            // unit; GetCharWidth multiplies by 1000 to return to that scale.
            this.FontMatrix = new PdfMatrix(1.0 / 1000, 0, 0, 1.0 / 1000, 0, 0);
        }

        /// <summary>
        /// Gets connected generator TrueType font.
        /// </summary>
        internal PdfTrueTypeFont GeneratorFont
        {
            get { return _generatorFont; }
        }

        /// <summary>
        /// Gets type3 font gliphs collections.
        /// </summary>
        public PdfType3GlyphCollection Glyphs
        {
            get { return _glyphs; }
        }

        /// <summary>
        /// Gets and sets first char in font.
        /// </summary>
        public byte FirstChar
        {
            get
            {
                // Reads the entry through AddQueue with 0, the value the constructor writes, and
                // casts the result to byte.
                return (byte)CosFont.AddQueue(PdfNames.FirstChar, 0);
            }
            set
            {
                CosFont[PdfNames.FirstChar] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets and sets last char in font.
        /// </summary>
        public byte LastChar
        {
            get
            {
                return (byte)CosFont.AddQueue(PdfNames.LastChar, 255);
            }
            set
            {
                CosFont[PdfNames.LastChar] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets and sets char widths (1000 units from 1 unit space).
        /// </summary>
        public double[] Widths
        {
            get
            {
                double[] widths = null;

                PdfCosArray cosArray = CosFont[PdfNames.Widths] as PdfCosArray;

                if (cosArray != null)
                {
                    // Returns what CloneView yields, or null when Widths is missing or is not an
                    // array.
                    widths = cosArray.CloneView();
                }

                return widths;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Replaces the whole array; its length is not checked against LastChar − FirstChar
                // + 1.
                CosFont[PdfNames.Widths] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets font bounding box.
        /// </summary>
        public PdfStandardRectangle FontBBox
        {
            get
            {
                PdfStandardRectangle rectangle = null;

                PdfCosArray cosArray = CosFont[PdfNames.FontBBox] as PdfCosArray;

                if (cosArray != null)
                {
                    // An array with fewer than four numbers gives null instead of a rectangle.
                    if (cosArray.Length >= 4)
                    {
                        rectangle = new PdfStandardRectangle(cosArray);
                    }
                }
                return rectangle;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                CosFont[PdfNames.FontBBox] = value.BatchBuildMethod;
            }
        }

        /// <summary>
        /// Gets or sets font transformation matrix.
        /// </summary>
        public PdfMatrix FontMatrix
        {
            get
            {
                PdfMatrix matrix = null;

                PdfCosArray cosArray = CosFont[PdfNames.FontMatrix] as PdfCosArray;

                if (cosArray != null)
                {
                    // Fewer than six numbers gives null; GetCharWidth calls GetScaleFactor on this
                    // result.
                    if (cosArray.Length >= 6)
                    {
                        matrix = new PdfMatrix(cosArray.CloneView());
                    }
                }

                return matrix;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Written in the six-number PDF order [a b c d e f] as M11, M12, M21, M22, TX, TY.
                CosFont[PdfNames.FontMatrix] = new PdfCosArray(new Double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
            }
        }

        /// <summary>
        /// Creates basic type3 font encoding.
        /// </summary>
        /// <returns>Encoding.</returns>
        private PdfCosDictionaryContainer CreateEncoding()
        {
            // Builds a Differences array of 0 followed by 256 names, so code 65 maps to "g41".
            // These names must match the "g{0:X2}" keys the glyph collection writes into
            // CharProcs, so that each code finds its procedure.
            PdfCosDictionaryContainer encodingDictionary = new PdfCosDictionaryContainer();

            encodingDictionary[PdfNames.Type] = PdfNames.Encoding;
            PdfCosArray differences = new PdfCosArray();
            differences.Add(new PdfCosNumber(0));

            for (int i = 0; i < 256; i++)
            {
                string glyphName = i.ToString("X2");

                differences.Add(new PdfCosName("g" + glyphName));
            }

            encodingDictionary[PdfNames.Differences] = differences;

            return encodingDictionary;
        }

        /// <summary>
        /// Method creates cmaps for support text copy.
        /// </summary>
        /// <returns>Cmap.</returns>
        internal PdfCosStream CreateToUnicodeCMap()
        {
            // Maps each glyph's CharCode to a one-element array holding its code point; for
            // example, code 0x41 with code point 0x1F600 becomes 65 → [128512]. A later glyph with
            // the same code replaces the earlier entry, and the finished map is passed to
            // PdfFont.SortCommand.
            Dictionary<Int32, Int32[]> codePoints = new Dictionary<Int32, Int32[]>();

            int i = 0;
            while (i < _glyphs.Count)
            {
                codePoints[(int)_glyphs[i].CharCode] = new Int32[] { _glyphs[i].CodePoint };
                i++;
            }

            return PdfFont.SortCommand(codePoints);
        }

        #region PdfType3Font overrides

        /// <summary>
        /// Gets a value indicating if it is possible to get text by this fonts.
        /// </summary>
        internal override bool CopyDevice
        {
            get
            {
                // Always reports true, so text drawn with this font is treated as copyable.
                return true;
            }
        }

        /// <summary>
        /// Gets ascent (in 1 unit space).
        /// </summary>
        internal override double ToggleAspect
        {
            // Both this property and HideDialog return this.Size.
            get { return this.Size; }
        }

        /// <summary>
        /// Gets descent (in 1 unit space).
        /// </summary>
        internal override double HideDialog
        {
            get { return this.Size; }
        }

        /// <summary>
        /// Encodes text by this font.
        /// </summary>
        /// <param name="encoding">Text encoding.</param>
        /// <param name="text">Text to draw.</param>
        /// <param name="decodeMap">Text codes.</param>
        /// <param name="canBreakRtlString">Break rtl string on spaces (word wrapping).</param>
        /// <returns></returns>
        internal override byte[] ToggleQueue(PdfEncoding encoding, string text, double[] decodeMap, bool canBreakRtlString)
        {
            // Delegates unchanged to the base encoding.
            return base.ToggleQueue(encoding, text, decodeMap, canBreakRtlString);
        }

        /// <summary>
        /// Gets width of a specified character.
        /// </summary>
        /// <param name="charCode">Character code.</param>
        /// <returns></returns>
        public override double GetCharWidth(char charCode)
        {
            double nominalCharWidth = 0;

            // The char is cut to its low byte first, so U+0141 is treated as code 0x41; index =
            // byte − FirstChar.
            int charIndex = (int)(Byte)charCode - this.FirstChar;

            // Codes below FirstChar, above LastChar or past the end of Widths keep a width of 0.
            if (charIndex >= 0)
            {
                if ((Byte)charCode <= this.LastChar)
                {
                    double[] widths = this.Widths;

                    if (charIndex < widths.Length)
                    {
                        nominalCharWidth = widths[charIndex];
                    }
                }
            }

            double horizontalScale, verticalScale;

            this.FontMatrix.GetScaleFactor(out horizontalScale, out verticalScale);

            // Scales by the horizontal factor h from the font matrix and by 1000; Widths[65] = 600
            // gives 600 × h × 1000.
            return nominalCharWidth * horizontalScale * 1000;
        }

        /// <summary>
        /// Generates tou unicode cmap for text copy.
        /// </summary>
        public void EnableTextCopy()
        {
            // Covers only the glyphs already in the collection; call it again after adding glyphs,
            // and each call replaces the ToUnicode entry.
            PdfCosStream cMap = this.CreateToUnicodeCMap();

            CosFont[PdfNames.ToUnicode] = cMap;
        }
        /// <summary>
        /// Creates glyph from unicode codepoint.
        /// </summary>
        /// <param name="characterCode">The character code.</param>
        /// <param name="codePoint">The code point.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint)
        {
            // Defaults to trying coloured glyph sources.
            this.CreateGlyphFromUnicodeCodePoint(characterCode, codePoint, true);
        }

        /// <summary>
        /// Creates glyph from unicode codepoint.
        /// </summary>
        /// <param name="characterCode">The character code.</param>
        /// <param name="codePoint">The code point.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint, bool coloredGlyph)
        {
            // Requires a font built from a PdfTrueTypeFont; a result of −1 from QuoteSymbol
            // returns quietly without adding any glyph.
            int glyphIndex = _generatorFont.DetachDeployment.QuoteSymbol(codePoint, _generatorFont.rootUserData);

            if (glyphIndex == -1)
            {
                return;
            }

            double nominalGlyphWidth = _generatorFont.FindNetwork(glyphIndex);

            // Writes the width into the live Widths array of the font dictionary, but only when
            // the code lies inside FirstChar..LastChar and the array.
            int charIndex = (int)characterCode - this.FirstChar;

            if (charIndex >= 0)
            {
                if (characterCode <= this.LastChar)
                {
                    PdfCosArray widths = CosFont[PdfNames.Widths] as PdfCosArray;

                    if (charIndex < widths.Length)
                    {
                        widths[charIndex] = new PdfCosNumber(nominalGlyphWidth);
                    }
                }
            }

            // A coloured glyph writes a width-only "d0" header; otherwise a "d1" header with the
            // generator's bounding box is written (see PdfType3Glyph).
            PdfType3Glyph type3Glyph = new PdfType3Glyph(characterCode, codePoint, new PdfSize(nominalGlyphWidth, 0), _generatorFont.Metrics.BoundingBox, coloredGlyph);

            // Records whether any source drew something; each later source is tried only while
            // this is still false.
            bool glyphCreated = false;

            if (coloredGlyph)
            {
                // Layered drawing needs both tables; without either one, or without an OrderConfig
                // entry for this glyph index, control falls through to the bitmap branch.
                if (_generatorFont.DetachDeployment.BatchBuildXmlFile.ContainsKey(ColrTableTag))
                {
                    if (_generatorFont.DetachDeployment.BatchBuildXmlFile.ContainsKey(CpalTableTag))
                    {
                        AssistantOptions glyphColors = _generatorFont.DetachDeployment.BatchBuildXmlFile[CpalTableTag] as AssistantOptions;

                        XmlFileInfo glyfIndex = _generatorFont.DetachDeployment.BatchBuildXmlFile[ColrTableTag] as XmlFileInfo;

                        NodeList animationIndex;

                        if (glyfIndex.OrderConfig.TryGetValue((UInt16)glyphIndex, out animationIndex))
                        {
                            // Flips the y axis once, before all layers are drawn.
                            type3Glyph.Graphics.ScaleTransform(1, -1);

                            // Draws UnregisterMemory layers in turn, starting at offset
                            // HideMenuItem in SaveToolbar; each layer has its own path index.
                            for (int i = 0; i < animationIndex.UnregisterMemory; i++)
                            {
                                ToolboxScope glyfScopeData = glyfIndex.SaveToolbar[i + animationIndex.HideMenuItem];

                                PdfPath glyphPath = _generatorFont.DetachDeployment.EditAssistant(glyfScopeData.EnableOptions);

                                if (glyphPath != null)
                                {
                                    // ReduceTemplate selects a palette entry; an out-of-range
                                    // index uses 0xFF, which is opaque with all colour bytes zero.
                                    // Alpha is the low byte, and bits 8–15, 16–23 and 24–31 go to
                                    // the first, second and third PdfRgbColor arguments.
                                    UInt32 glyphTableColor = glyfScopeData.ReduceTemplate < glyphColors.UnregisterProcess.Length ? glyphColors.UnregisterProcess[glyfScopeData.ReduceTemplate] : 0xFF;
                                    int alpha = (int)glyphTableColor & 0xFF;

                                    // A layer that is not opaque, such as alpha 0x80, gets
                                    // FillAlpha 128/255 ≈ 0.502 inside a saved state. The matching
                                    // restore keeps that alpha from reaching later layers.
                                    if (alpha != 0xFF)
                                    {
                                        type3Glyph.Graphics.SaveGraphicsState();

                                        PdfExtendedGraphicState state = new PdfExtendedGraphicState();
                                        state.FillAlpha = alpha / 255.0;

                                        type3Glyph.Graphics.SetExtendedGraphicState(state);
                                    }

                                    type3Glyph.Graphics.DrawPath(new PdfBrush(new PdfRgbColor((Byte)(glyphTableColor >> 8), (Byte)(glyphTableColor >> 16), (Byte)(glyphTableColor >> 24))), glyphPath);

                                    if (alpha != 0xFF)
                                    {
                                        type3Glyph.Graphics.RestoreGraphicsState();
                                    }

                                    // Set only when a layer path exists, so a glyph whose layer
                                    // paths are all null falls through to the next source.
                                    glyphCreated = true;
                                }
                            }
                        }
                    }
                }

                if (glyphCreated == false)
                {
                    if (_generatorFont.DetachDeployment.BatchBuildXmlFile.ContainsKey(CblcTableTag))
                    {
                        if (_generatorFont.DetachDeployment.BatchBuildXmlFile.ContainsKey(CbdtTableTag))
                        {
                            DomainQueue chartGlyphs = _generatorFont.DetachDeployment.BatchBuildXmlFile[CblcTableTag] as DomainQueue;
                            DiskProvider tableGlyphs = _generatorFont.DetachDeployment.BatchBuildXmlFile[CbdtTableTag] as DiskProvider;

                            UInt32 glyphTableIndex;
                            UInt16 glyphTableLength;
                            // SearchDevice returns the offset and length of this glyph's data,
                            // which PrintQueue then reads together with one of two metrics
                            // objects.
                            chartGlyphs.SearchDevice((UInt16)glyphIndex, out glyphTableIndex, out glyphTableLength);

                            CommandStream glyphTable;
                            IconSerializer chatGlyph;
                            Byte[] glyphData = tableGlyphs.PrintQueue(glyphTableIndex, glyphTableLength, out glyphTable, out chatGlyph);

                            if (glyphData != null)
                            {
                                double offsetX = 0;
                                double offsetY = 0;
                                double width = 0;
                                double height = 0;
                                double originX = 0;

                                // Metrics come from whichever object is non-null; if both are null
                                // every value stays 0, and the square branch below is taken.
                                if (glyphTable != null)
                                {
                                    offsetX = glyphTable.ReplacePackage;
                                    offsetY = glyphTable.JoinQueue;
                                    width = glyphTable.RegisterAction;
                                    height = glyphTable.OrderAction;
                                    originX = glyphTable.UnregisterComponent;
                                }
                                else if (chatGlyph != null)
                                {
                                    offsetX = chatGlyph.BuildForm;
                                    offsetY = chatGlyph.JoinQueue;
                                    width = chatGlyph.RegisterAction;
                                    height = chatGlyph.SelectSymbol;
                                    originX = chatGlyph.CloseWindow;
                                }

                                PdfPngImage glyphImage = new PdfPngImage(new MemoryStream(glyphData));

                                // One Resources dictionary is created lazily on the font and
                                // shared by every bitmap glyph's content stream.
                                PdfCosDictionary resources = CosFont[PdfNames.Resources] as PdfCosDictionary;

                                if (resources == null)
                                {
                                    resources = new PdfCosDictionary();
                                    CosFont[PdfNames.Resources] = resources;
                                }

                                type3Glyph.ContentStreamContainer[PdfNames.Resources] = resources;

                                // When offsetY is 0, the image is drawn as a square of side
                                // nominalGlyphWidth at (0, −nominalGlyphWidth), and the divisions
                                // by offsetY below are avoided.
                                if (offsetY == 0)
                                {
                                    PdfSize size = type3Glyph.Graphics.DrawImage(glyphImage, 0, -nominalGlyphWidth, nominalGlyphWidth, nominalGlyphWidth);
                                }
                                else
                                {
                                    // With s = nominalGlyphWidth / offsetX, the four values reduce
                                    // to fX = s·height, fY = s·offsetY, im = s·width and iy =
                                    // s·originX. For example, width 1000 and offsetX 100 give s =
                                    // 10, so height 10 → fX 100 and originX 100 → iy 1000.
                                    double fX = nominalGlyphWidth * height / offsetX;
                                    double fY = nominalGlyphWidth * offsetY / offsetX;
                                    double im = fY * width / offsetY;
                                    double iy = im * originX / width;

                                    PdfSize size = type3Glyph.Graphics.DrawImage(glyphImage, fX, -iy, fY, im);
                                }

                                glyphCreated = true;
                            }
                        }
                    }
                }

                if (glyphCreated == false)
                {
                    if (_generatorFont.DetachDeployment.BatchBuildXmlFile.ContainsKey(SvgTableTag))
                    {
                        // Only reached when neither layered nor bitmap drawing produced anything.
                        Byte[] glyphSvgData = (_generatorFont.DetachDeployment.BatchBuildXmlFile[SvgTableTag] as ActivatorDesigner).ShowNetwork((UInt16)glyphIndex);

                        if (glyphSvgData != null)
                        {
                            type3Glyph.Graphics.ScaleTransform(1, -1);
                            Graphics.Svg.PdfSvgDrawing glyphSvgDrawing = new Graphics.Svg.PdfSvgDrawing(new MemoryStream(glyphSvgData));
                            glyphSvgDrawing.JoinActivator(glyphIndex);
                            // The separately parsed SVG content stream is rewound, then its bytes
                            // are appended to this glyph's content stream after the y flip.
                            glyphSvgDrawing.Graphics.CloseConnection.InternalStream.Position = 0;
                            glyphSvgDrawing.Graphics.CloseConnection.InternalStream.WriteTo(type3Glyph.Graphics.CloseConnection.InternalStream);
                            glyphCreated = true;
                        }
                    }
                }
            }

            // Also the only source used when coloredGlyph is false; if no outline exists, the
            // glyph keeps just its header and width.
            if (glyphCreated == false)
            {
                PdfPath glyphPath = _generatorFont.DetachDeployment.EditAssistant(glyphIndex);

                if (glyphPath != null)
                {
                    type3Glyph.Graphics.ScaleTransform(1, -1);
                    type3Glyph.Graphics.DrawPath(new PdfBrush(), glyphPath);
                }
            }

            // The content is closed before the glyph is registered, so CharProcs receives a
            // finished stream.
            type3Glyph.Graphics.CompressAndClose();

            // Add triggers InsertItem, which stores the stream in CharProcs as "g" plus two hex
            // digits; adding the same code twice overwrites that entry while both glyphs stay in
            // the list.
            _glyphs.Add(type3Glyph);
        }
        #endregion
    }
}
