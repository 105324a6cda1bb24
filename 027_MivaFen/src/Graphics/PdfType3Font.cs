/*
 * Builds a PDF Type 3 font dictionary whose glyphs are drawn as small content streams, mostly by
 * rendering glyphs taken from a TrueType font. The constructors fill the font dictionary with a
 * full 0 to 255 code range, zero widths, an encoding and an empty CharProcs dictionary. The glyph
 * collection then registers each glyph's content stream in that CharProcs dictionary.
 * CreateGlyphFromUnicodeCodePoint looks up a glyph in the TrueType font, records its width and
 * draws it from the colour layer, bitmap, SVG or outline data, in that order of preference.
 * EnableTextCopy should run after glyphs are added, because it captures the current glyph list
 * into a ToUnicode entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Svg;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Type 3 PDF font.
    /// </summary>
    public class PdfType3Font : PdfFont
    {
        #region Fields
        /// <summary>
        /// Source font for CreateGlyphFromUnicodeCodePoint; it stays null when the font is built
        /// from a name only.
        /// </summary>
        private PdfTrueTypeFont trueTypeFont;
        /// <summary>
        /// Created last in the name constructor because its constructor reads the CharProcs entry
        /// from the font dictionary.
        /// </summary>
        private PdfType3GlyphCollection glyphs;
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfType3Font"/> class.
        /// </summary>
        public PdfType3Font()
            : this(ClientSettings.CloneDirectory(891))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfType3Font"/> class with specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        public PdfType3Font(string name)
        {
            // A null, empty or whitespace-only name falls back to the same default the
            // parameterless constructor passes.
            if (string.IsNullOrWhiteSpace(name))
            {
                name = ClientSettings.CloneDirectory(891);
            }

            // Every entry below is written before the glyph collection is created, so the
            // collection can find CharProcs.
            cosFont = new PdfCosDictionaryContainer();
            cosFont[PdfNames.Name] = new PdfCosName(ClientSettings.CloneDirectory(131) + name);
            cosFont[PdfNames.Type] = PdfNames.Font;
            cosFont[PdfNames.Subtype] = PdfNames.Type3;
            // FirstChar 0, LastChar 255 and a 256-entry Widths array together give every byte code
            // a width slot, initially zero.
            cosFont[PdfNames.FirstChar] = new PdfCosNumber(0);
            cosFont[PdfNames.LastChar] = new PdfCosNumber(255);
            cosFont[PdfNames.Widths] = new PdfCosArray(new double[256]);

            // The zero box and identity matrix are defaults that the TrueType constructor
            // overwrites.
            FontBBox = new PdfStandardRectangle(0, 0, 0, 0);
            FontMatrix = new PdfMatrix(1, 0, 0, 1, 0, 0);
            cosFont[PdfNames.Encoding] = CreateEncoding();
            cosFont[PdfNames.CharProcs] = new PdfCosDictionaryContainer();

            glyphs = new PdfType3GlyphCollection(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfType3Font"/> class.
        /// </summary>
        /// <param name="font">The TrueType font the glyphs are created from.</param>
        public PdfType3Font(PdfTrueTypeFont font)
            : this(ClientSettings.CloneDirectory(891))
        {
            // This check runs only after the chained name constructor has already built the
            // default dictionary.
            if (font == null)
            {
                throw new ArgumentNullException(ClientSettings.CloneDirectory(70125));
            }

            trueTypeFont = font;
            // Takes the source font's Name entry over the generated one.
            cosFont[PdfNames.Name] = font.CosFont[PdfNames.Name];
            var fontDescriptor = font.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

            // When the font dictionary has no FontDescriptor, the descriptor is sought in the
            // first element of DescendantFonts, as with PDF composite fonts.
            if (fontDescriptor == null)
            {
                var descendantFonts = font.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts != null)
                {
                    var container = descendantFonts[0] as PdfCosDictionary;
                    if (container != null)
                    {
                        fontDescriptor = container[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            // Without any descriptor, FontBBox keeps the zero rectangle set by the name
            // constructor.
            if (fontDescriptor != null)
            {
                CosFont[PdfNames.FontBBox] = fontDescriptor[PdfNames.FontBBox];
            }

            // A 0.001 scale maps 1000 glyph-space units to one text-space unit, so widths and
            // drawings use a 1000-unit em.
            FontMatrix = new PdfMatrix(0.001, 0, 0, 0.001, 0, 0);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Exposes the source TrueType font; CreateGlyphFromUnicodeCodePoint reads every font table
        /// through it.
        /// </summary>
        internal PdfTrueTypeFont ResolveDisk
        {
            get
            {
                return trueTypeFont;
            }
        }

        /// <summary>
        /// Gets a <see cref="PdfType3Glyph"/> collection for this font.
        /// </summary>
        public PdfType3GlyphCollection Glyphs
        {
            get
            {
                return glyphs;
            }
        }

        /// <summary>
        /// The smallest character code defined in the font.
        /// </summary>
        public byte FirstChar
        {
            get
            {
                // The stored number is cast to byte, so the property always reports a code in 0 to
                // 255.
                return (byte)CosFont.ChangeConnection(PdfNames.FirstChar, 0);
            }
            set
            {
                CosFont[PdfNames.FirstChar] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// The last character code defined in the font.
        /// </summary>
        public byte LastChar
        {
            get
            {
                return (byte)CosFont.ChangeConnection(PdfNames.LastChar, 255);
            }
            set
            {
                CosFont[PdfNames.LastChar] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Array of (LastChar FirstChar + 1) widths, each element being the glyph width for the character code that equals FirstChar plus the array index.
        /// </summary>
        public double[] Widths
        {
            get
            {
                double[] widths = null;
                var cosArray = CosFont[PdfNames.Widths] as PdfCosArray;
                if (cosArray != null)
                {
                    // Returns null, not an empty array, when the Widths entry is missing or is not
                    // an array.
                    widths = cosArray.UnregisterSymbol();
                }
                return widths;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(70084));
                }
                // Any length is accepted; GetCharWidth and CreateGlyphFromUnicodeCodePoint check
                // the index against the array length before reading or writing.
                CosFont[PdfNames.Widths] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the font bounding box, in glyph space.
        /// </summary>
        public PdfStandardRectangle FontBBox
        {
            get
            {
                PdfStandardRectangle fontBBox = null;
                var cosArray = CosFont[PdfNames.FontBBox] as PdfCosArray;

                if (cosArray != null)
                {
                    // An array with fewer than four numbers makes the getter return null, as does
                    // a missing entry.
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
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(69172));
                }
                CosFont[PdfNames.FontBBox] = value.CloneDirectory;
            }
        }

        /// <summary>
        /// An array of six numbers specifying the font matrix, mapping glyph space to text space.
        /// </summary>
        public PdfMatrix FontMatrix
        {
            get
            {
                PdfMatrix matrix = null;
                var cosArray = CosFont[PdfNames.FontMatrix] as PdfCosArray;
                if (cosArray != null)
                {
                    // A matrix entry with fewer than six numbers reads as null.
                    if (cosArray.Length >= 6)
                    {
                        matrix = new PdfMatrix(cosArray.UnregisterSymbol());
                    }
                }
                return matrix;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(70097));
                }
                // Written in the PDF order a b c d e f, which is M11 M12 M21 M22 TX TY.
                CosFont[PdfNames.FontMatrix] = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds an Encoding dictionary whose Differences array starts with 0 and then lists 256
        /// names. Under PDF rules each name is assigned to the next code, so codes 0 through 255
        /// each get their own glyph name.
        /// </summary>
        private PdfCosDictionaryContainer CreateEncoding()
        {
            PdfCosDictionaryContainer encodingDictionary = new PdfCosDictionaryContainer();
            encodingDictionary[PdfNames.Type] = PdfNames.Encoding;

            var differencesArray = new PdfCosArray();
            differencesArray.Add(new PdfCosNumber(0));
            for (int i = 0; i < 256; i++)
            {
                // Each name is the fixed prefix followed by the code formatted with the given
                // format string.
                string iStr = i.ToString(ClientSettings.CloneDirectory(70118));
                differencesArray.Add(new PdfCosName(ClientSettings.CloneDirectory(131) + iStr));
            }

            encodingDictionary[PdfNames.Differences] = differencesArray;
            return encodingDictionary;
        }

        /// <summary>
        /// Maps each glyph's character code to a one-element array holding its Unicode code point,
        /// then passes the map to PdfFont.HideQueue for the stream. If two glyphs share a code, the
        /// later glyph in the collection wins.
        /// </summary>
        internal PdfCosStream FreeServer()
        {
            var toUnicodeDictionary = new Dictionary<int, int[]>();

            for (int i = 0; i < Glyphs.Count; i++)
            {
                toUnicodeDictionary[Glyphs[i].ViewDomain] = new int[] { Glyphs[i].FindDeployment };
            }

            return PdfFont.HideQueue(toUnicodeDictionary);
        }
        #endregion

        #region Internal Methods
        internal override bool ExitActivity
        {
            get
            {
                return true;
            }
        }

        internal override double DisableDevice
        {
            get
            {
                return Size;
            }
        }

        internal override double NavigateLine
        {
            get
            {
                return Size;
            }
        }

        /// <summary>
        /// Passes all arguments to the base implementation unchanged.
        /// </summary>
        internal override byte[] CloneReference(PdfEncoding syncObjectHandle, string firstNode, double[] nodeInstance, bool handlerID)
        {
            return base.CloneReference(syncObjectHandle, firstNode, nodeInstance, handlerID);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Normalized for font matrix scale factor (to 1000).
        /// </summary>
        public override double GetCharWidth(char charCode)
        {
            // Codes outside FirstChar..LastChar, or beyond the end of Widths, keep a width of 0.
            double charWidth = 0.0;
            // The char is cast to byte first, so only its low 8 bits count: 0x141 is treated as
            // 0x41.
            int charIndex = (byte)charCode - FirstChar;

            if (charIndex >= 0)
            {
                if ((byte)charCode <= LastChar)
                {
                    double[] widths = Widths;

                    if (charIndex < widths.Length)
                    {
                        charWidth = widths[charIndex];
                    }
                }
            }

            double scaleFactorX;
            double scaleFactorY;
            // The width is multiplied by the matrix's x scale and then by 1000. With Widths[65] =
            // 600 and a matrix that reports an x scale of 0.001, 'A' gives 600 × 0.001 × 1000 =
            // 600.
            FontMatrix.GetScaleFactor(out scaleFactorX, out scaleFactorY);
            return charWidth * scaleFactorX * 1000;
        }

        public void EnableTextCopy()
        {
            // Captures only the glyphs present now, so glyphs added after this call are missing
            // from ToUnicode until it is called again.
            var ToUnicode = FreeServer();
            CosFont[PdfNames.ToUnicode] = ToUnicode;
        }

        /// <summary>
        /// Creates new colored glyph from unicode.
        /// </summary>
        /// <param name="characterCode">The character code.</param>
        /// <param name="codePoint">The code point.</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint)
        {
            // Defaults to trying the colour, bitmap and SVG sources before the plain outline.
            CreateGlyphFromUnicodeCodePoint(characterCode, codePoint, true);
        }

        /// <summary>
        /// Creates new glyph from unicode.
        /// </summary>
        /// <param name="characterCode">The character code.</param>
        /// <param name="codePoint">The code point.</param>
        /// <param name="coloredGlyph">if set to <c>true</c> [colored glyph].</param>
        public void CreateGlyphFromUnicodeCodePoint(byte characterCode, int codePoint, bool coloredGlyph)
        {
            // A result of -1 means no glyph was found, and then the method changes nothing and
            // adds no glyph.
            int glyphId = ResolveDisk.ResolveAspect.PublishMenuItem(codePoint, ResolveDisk.firstNode);
            if (glyphId != -1)
            {
                double size = ResolveDisk.SortTemplate(glyphId);
                // With FirstChar 32 and characterCode 65, the index is 33; codes outside the range
                // leave Widths untouched but still produce a glyph.
                int charIndex = characterCode - FirstChar;
                if ((charIndex >= 0) && (characterCode <= LastChar))
                {
                    var widthsArray = CosFont[PdfNames.Widths] as PdfCosArray;
                    if (charIndex < widthsArray.Length)
                    {
                        widthsArray[charIndex] = new PdfCosNumber(size);
                    }
                }

                // The glyph's width and the PDF Widths entry both use the same size value, so the
                // drawing advance and the font metrics agree.
                var glyph = new PdfType3Glyph(characterCode, codePoint, new PdfSize(size, 0), ResolveDisk.Metrics.BoundingBox, coloredGlyph);
                // Each source below is tried only while nothing has been drawn yet, so the first
                // one that draws wins. With coloredGlyph false the method goes straight to the
                // outline.
                bool isDrawn = false;
                if (coloredGlyph)
                {
                    if (ResolveDisk.ResolveAspect.CleanSolution.ContainsKey(1129270354)) //COLR
                    {
                        if (ResolveDisk.ResolveAspect.CleanSolution.ContainsKey(1129333068)) //CPAL
                        {
                            PluginSet palette = ResolveDisk.ResolveAspect.CleanSolution[1129333068] as PluginSet;
                            DatabaseType colorTable = ResolveDisk.ResolveAspect.CleanSolution[1129270354] as DatabaseType;

                            StubQueue baseGlyph;
                            if (colorTable.EditResource.TryGetValue((ushort)glyphId, out baseGlyph))
                            {
                                // Flips the y axis once, before any layers are drawn, so every
                                // layer path is drawn under that vertical mirror.
                                glyph.Graphics.ScaleTransform(1, -1);
                                // Layers run from SaveMemory to SaveMemory + ResolveBitmap - 1 in
                                // the layer list, and each layer is drawn over the ones before it.
                                for (int i = 0; i < baseGlyph.ResolveBitmap; i++)
                                {
                                    PageConverter layer = colorTable.CloseControl[i + baseGlyph.SaveMemory];

                                    PdfPath path = ResolveDisk.ResolveAspect.DeleteMethod(layer.ViewAction);
                                    if (path != null)
                                    {
                                        // A palette index past the end of the palette gives 255,
                                        // which reads as opaque with all three colour bytes zero.
                                        uint color = layer.NavigateImage < palette.BatchBuildEditor.Length ? palette.BatchBuildEditor[layer.NavigateImage] : 255;
                                        // The lowest byte is the alpha, and bits 8-15, 16-23 and
                                        // 24-31 are passed as the three colour components. For
                                        // example, alpha 128 gives a fill alpha of 128/255 ≈
                                        // 0.502.
                                        int alpha = (int)color & 255;
                                        if (alpha != 255)
                                        {
                                            // The state is saved so that the lowered fill alpha
                                            // applies only to this layer and is restored before
                                            // the next one.
                                            glyph.Graphics.SaveGraphicsState();
                                            var graphicState = new PdfExtendedGraphicState();
                                            graphicState.FillAlpha = alpha / 255d;
                                            glyph.Graphics.SetExtendedGraphicState(graphicState);
                                        }

                                        glyph.Graphics.DrawPath(new PdfBrush(new PdfRgbColor((byte)(color >> 8), (byte)(color >> 16), (byte)(color >> 24))), path);

                                        if (alpha != 255)
                                        {
                                            glyph.Graphics.RestoreGraphicsState();
                                        }

                                        // Set once any layer path exists, even if other layers had
                                        // no path.
                                        isDrawn = true;
                                    }
                                }
                            }
                        }
                    }

                    if (!isDrawn)
                    {
                        if (ResolveDisk.ResolveAspect.CleanSolution.ContainsKey(1128418371)) //CBLC
                        {
                            if (ResolveDisk.ResolveAspect.CleanSolution.ContainsKey(1128416340)) //CBDT
                            {
                                ConnectionTable locationTable = ResolveDisk.ResolveAspect.CleanSolution[1128418371] as ConnectionTable; //CBLC
                                StoreAttribute dataTable = ResolveDisk.ResolveAspect.CleanSolution[1128416340] as StoreAttribute; //CBDT

                                uint locationA;
                                ushort locationT;
                                // Returns, through the out values, the location data passed to
                                // ShowGroup to fetch the image bytes.
                                locationTable.EnablePartition((ushort)glyphId, out locationA, out locationT);

                                OptionsScope bigMetrics;
                                LineHelper smallMetrics;
                                byte[] pngData = dataTable.ShowGroup(locationA, locationT, out bigMetrics, out smallMetrics);
                                if (pngData != null)
                                {
                                    double fontX = 0;
                                    double fontRows = 0;
                                    double horzBearingX = 0;
                                    double horzBearingY = 0;

                                    double horzAdvance = 0;

                                    // The first set of metrics is preferred; if neither is
                                    // present, every value stays 0 and the square drawing below is
                                    // used.
                                    if (bigMetrics != null)
                                    {
                                        fontX = bigMetrics.AllocateAction;
                                        fontRows = bigMetrics.ShowOptions;
                                        horzBearingX = bigMetrics.SelectLine;
                                        horzBearingY = bigMetrics.ExitSymbol;
                                        horzAdvance = bigMetrics.ListLine;
                                    }
                                    else if (smallMetrics != null)
                                    {
                                        fontX = smallMetrics.SelectClient;
                                        fontRows = smallMetrics.ShowOptions;
                                        horzBearingX = smallMetrics.SelectLine;
                                        horzBearingY = smallMetrics.QuoteLine;
                                        horzAdvance = smallMetrics.SaveFunction;
                                    }

                                    var img = new PdfPngImage(new MemoryStream(pngData));

                                    // A single Resources dictionary is created on the font for the
                                    // first bitmap glyph and reused by later ones. Each bitmap
                                    // glyph's stream then refers to it.
                                    PdfCosDictionary imgResources = CosFont[PdfNames.Resources] as PdfCosDictionary;
                                    if (imgResources == null)
                                    {
                                        imgResources = new PdfCosDictionary();
                                        CosFont[PdfNames.Resources] = imgResources;
                                    }
                                    glyph.ContentStreamContainer[PdfNames.Resources] = imgResources;

                                    if (fontRows == 0)
                                    {
                                        // With no row count, the image fills a size × size square
                                        // whose bottom-left corner sits at (0, -size), without the
                                        // y flip used by the other sources.
                                        glyph.Graphics.DrawImage(img, 0, -size, size, size);
                                    }
                                    else
                                    {
                                        // Example: size 1000, fontX 100, fontRows 50, horzBearingX
                                        // 40, horzBearingY 10 and horzAdvance 80 give imgX 100,
                                        // imgY 500, imgWidth 400 and imgHeight 800. The image is
                                        // then drawn at (100, -800) with arguments 500 and 400.
                                        double imgX = (size * horzBearingY) / fontX;
                                        double imgY = (size * fontRows) / fontX;
                                        double imgWidth = (imgY * horzBearingX) / fontRows;
                                        double imgHeight = (imgWidth * horzAdvance) / horzBearingX;

                                        PdfSize imgDrawResult = glyph.Graphics.DrawImage(img, imgX, -imgHeight, imgY, imgWidth);
                                    }

                                    isDrawn = true;
                                }
                            }
                        }
                    }

                    if (!isDrawn)
                    {
                        if (ResolveDisk.ResolveAspect.CleanSolution.ContainsKey(1398163232)) //SVG
                        {
                            var svgTable = ResolveDisk.ResolveAspect.CleanSolution[1398163232] as RegistryLayout; //SVG

                            byte[] svgData = svgTable.CloseDeployment((ushort)glyphId);
                            if (svgData != null)
                            {
                                glyph.Graphics.ScaleTransform(1, -1);
                                var img = new PdfSvgDrawing(new MemoryStream(svgData));
                                // The glyph id is passed to the drawing before its content is
                                // copied.
                                img.UnregisterActivator(glyphId);

                                // Resets the drawing's content stream to position 0, then copies
                                // its content into the glyph's own content stream.
                                img.Graphics.SelectTreeNode.InternalStream.Position = 0;
                                img.Graphics.SelectTreeNode.InternalStream.WriteTo(glyph.Graphics.SelectTreeNode.InternalStream);

                                isDrawn = true;
                            }
                        }
                    }
                }

                // The plain outline is the last resort, filled with a default brush; if it has no
                // path, the glyph keeps only the start-up content its constructor wrote.
                if (!isDrawn)
                {
                    PdfPath path = ResolveDisk.ResolveAspect.DeleteMethod(glyphId);
                    if (path != null)
                    {
                        glyph.Graphics.ScaleTransform(1, -1);
                        glyph.Graphics.DrawPath(new PdfBrush(), path);
                    }
                }

                // The glyph stream is finished before it is added, because adding it to Glyphs
                // also stores its content stream in the font's CharProcs dictionary under a name
                // built from the character code.
                glyph.Graphics.CompressAndClose();
                Glyphs.Add(glyph);
            }
        }
        #endregion
    }
}
