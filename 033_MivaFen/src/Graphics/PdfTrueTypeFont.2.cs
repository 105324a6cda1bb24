/*
 * Wraps a TrueType font as a PDF font: it either adopts an existing font dictionary or is built
 * from a file path or stream, with an optional face index and feature set. The public path and
 * stream constructors all forward to one six-argument constructor with false as the fifth
 * argument, while PdfUnicodeTrueTypeFont passes true. The glyph lookups chain two tables,
 * associatedCharCode and then faceCharCode, and return 0 when a code falls outside them. The
 * cap-height metric reads /CapHeight from the font descriptor, falls back to /Ascent, and finally
 * to 750, then scales the result by the font size.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security;

using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;

namespace MivaFen.Graphics
{
    /// <summary>
    ///     Represents a TrueType font.
    /// </summary>
    public partial class PdfTrueTypeFont : PdfFont
    {
        /// <summary>
        /// Wraps a font dictionary that already exists. It builds no font program and does not
        /// touch Size, so the caller supplies everything the dictionary lacks.
        /// </summary>
        internal PdfTrueTypeFont(PdfCosDictionary fontDictionary, bool validCmapEncoding)
        {
            this.cosFont = fontDictionary;
            this.hasValidCmapEncoding = validCmapEncoding;
        }

        /// <summary>
        ///     Creates a new instance of PdfTrueTypeFont class.
        /// </summary>
        public PdfTrueTypeFont(string path, double size, bool embed)
            : this(path, 0, size, embed, false, null)
        {
        }

        /// <summary>
        ///     Creates a new instance of PdfTrueTypeFont class.
        /// </summary>
        public PdfTrueTypeFont(string path, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : this(path, 0, size, embed, false, fontFeatures)
        {
        }

        /// <summary>
        ///     Creates a new instance of PdfTrueTypeFont class.
        /// </summary>
        public PdfTrueTypeFont(string path, int index, double size, bool embed)
            : this(path, index, size, embed, false, null)
        {
        }

        /// <summary>
        ///     Creates a new instance of PdfTrueTypeFont class.
        /// </summary>
        public PdfTrueTypeFont(string path, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : this(path, index, size, embed, false, fontFeatures)
        {
        }

        /// <summary>
        ///     Creates a new instance of PdfTrueTypeFont class.
        /// </summary>
        public PdfTrueTypeFont(Stream stream, double size, bool embed)
            : this(stream, 0, size, embed, false, null)
        {
        }

        /// <summary>
        ///     Creates a new instance of PdfTrueTypeFont class.
        /// </summary>
        public PdfTrueTypeFont(Stream stream, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : this(stream, 0, size, embed, false, fontFeatures)
        {
        }

        /// <summary>
        ///     Creates a new instance of PdfTrueTypeFont class.
        /// </summary>
        public PdfTrueTypeFont(Stream stream, int index, double size, bool embed)
            : this(stream, index, size, embed, false, null)
        {
        }

        /// <summary>
        ///     Creates a new instance of PdfTrueTypeFont class.
        /// </summary>
        public PdfTrueTypeFont(Stream stream, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : this(stream, index, size, embed, false, fontFeatures)
        {
        }

        /// <summary>
        /// Copies the base font state first, then the one flag this class adds. The flag has to be
        /// copied here because the PdfFont copy constructor only handles what it knows about.
        /// </summary>
        public PdfTrueTypeFont(PdfTrueTypeFont font)
            : base((PdfFont)font)
        {
            this.hasValidCmapEncoding = font.hasValidCmapEncoding;
        }

        /// <summary>
        /// Chains to the copy constructor, so Size is set last and overrides the size copied from
        /// the source font.
        /// </summary>
        public PdfTrueTypeFont(PdfTrueTypeFont font, double size)
            : this(font)
        {
            this.Size = size;
        }

        /// <summary>
        ///     Gets value determining whether padding (e.g. space) characters must be skipped when drawing or measuring strings using this font.
        /// </summary>
        public bool SkipPaddingChars
        {
            get
            {
                return this.skipPaddingChars;
            }
            set
            {
                this.skipPaddingChars = value;
            }
        }

        internal bool HasValidCmapEncoding
        {
            get
            {
                return this.hasValidCmapEncoding;
            }
        }

        /// <summary>
        /// Maps a code to its byte in associatedCharCode. Negative codes and codes past the end of
        /// the table give 0 rather than throwing, so 0 doubles as "no mapping".
        /// </summary>
        private byte GetCharCode(Int32 charCode)
        {
            byte valueCode = 0;

            if (charCode > -1 && charCode < this.associatedCharCode.Length)
            {
                valueCode = this.associatedCharCode[charCode];
            }

            return valueCode;
        }

        /// <summary>
        /// Resolves a byte code to a glyph in two steps: associatedCharCode gives an index, and
        /// that index picks the entry in faceCharCode. An empty faceCharCode makes the result
        /// (char)0.
        /// </summary>
        private char GetGlyphCode(byte charCode)
        {
            char valueCode = (char)0;

            if (charCode < this.associatedCharCode.Length)
            {
                valueCode = ((this.faceCharCode.Length > 0) ? this.faceCharCode[this.associatedCharCode[charCode]] : (char)0);
            }

            return valueCode;
        }

        /// <summary>
        /// Forwards to the five-argument overload with true as the last argument and passes the
        /// caller's encoding through unchanged.
        /// </summary>
        internal override byte[] CleanServer(PdfEncoding textEncoding, string text, double[] charWidths, bool option)
        {
            return this.CleanServer(textEncoding, text, charWidths, option, true);
        }

        internal override bool ShowPlugin
        {
            get
            {
                return true;
            }
        }

        internal override double RebuildAssembly
        {
            get
            {
                return this.Size;
            }
        }

        /// <summary>
        /// Uses -1 as the default so that a missing entry can be told apart from a real value. A
        /// stored negative /CapHeight therefore also falls through to /Ascent. Example: Size 10, no
        /// /CapHeight, /Ascent 900 gives 10 * 900 / 1000 = 9.
        /// </summary>
        internal override double UncheckAssembly
        {
            get
            {
                double capHeight = 750;//Default value

                PdfCosDictionary cosFontDescriptor = (this.CosFont[Core.PdfNames.FontDescriptor] as PdfCosDictionary);

                if (cosFontDescriptor != null)
                {
                    capHeight = cosFontDescriptor.CleanContext("/CapHeight", -1);

					if (capHeight < 0)
					{
						capHeight = cosFontDescriptor.CleanContext("/Ascent", -1);

						if (capHeight < 0)
						{
							capHeight = 750;
						}
					}
                }

                // Metrics are in units of 1/1000 of the font size, so the division converts them
                // to text-space units at the current size.
                return this.Size * capHeight / 1000;
            }
        }

        public override double GetCharWidth(char charCode)
        {
            double valueWidths = this.RetrieveCharWidth(charCode);

            return valueWidths;
        }

        /// <summary>
        /// Always false for a plain TrueType font. The Unicode subclass overrides it to follow its
        /// feature set.
        /// </summary>
        internal virtual bool EnableXmlFile
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Callback shape that receives a widths array and may write its result back through the ref
    /// parameter.
    /// </summary>
    public delegate void ListDictionary(double[] widths, ref double pathMetafile);
}
