using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Drawing;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a unicode TrueType font in PDF document. See PdfFont class for more details about specifing font properties.
    /// </summary>
    public class PdfUnicodeTrueTypeFont : PdfTrueTypeFont
    {
        /// <summary>
        /// Wraps an existing font dictionary. The flag is passed to the base class unchanged.
        /// </summary>
        internal PdfUnicodeTrueTypeFont(PdfCosDictionary syncObjectHandle, bool firstNode) :
            base(syncObjectHandle, firstNode)
        {
        }


		/// <summary>
		/// Use this constructor to create new instance of PdfUnicodeTrueTypeFont.
		/// All parameters except font size can be changed later using properties of this class.
		/// </summary>
		/// <param name="path">Specifies path to TrueType font file on disk.</param>
		/// <param name="size">Specifies size of the font.</param>
		/// <param name="embed">Determines whether font will be embeded to PDF document. If font is not embeded it must be installed on a machine that opens document
		/// otherwise text in PDF will be rendered with any other font which is not preferred.
		/// Standard PDF viewers like Adobe Reader are aware of fallbacks, but if the document will be converted before printing or displaying to another format, 
		/// the document will render with any other appropiately font available on such system.</param>
		public PdfUnicodeTrueTypeFont(string path, double size, bool embed)
            : base(path, 0, size, embed, true, null)
        {
        }

		/// <summary>
		/// Use this constructor to create new instance of PdfUnicodeTrueTypeFont.
		/// All parameters except font size can be changed later using properties of this class.
		/// </summary>
		/// <param name="path">Specifies path to TrueType font file on disk.</param>
		/// <param name="fontFeatures">Specifies the features that should be enabled to replace text glyphs when rendering text. If set to null,
		/// all features are disabled.</param>
		/// <param name="size">Specifies size of the font.</param>
		/// <param name="embed">Determines whether font will be embeded to PDF document. If font is not embeded it must be installed on a machine that opens document
		/// otherwise text in PDF will be rendered with any other font which is not preferred.
		/// Standard PDF viewers like Adobe Reader are aware of fallbacks, but if the document will be converted before printing or displaying to another format, 
		/// the document will render with any other appropiately font available on such system.</param>
		public PdfUnicodeTrueTypeFont(string path, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(path, 0, size, embed, true, fontFeatures)
        {
        }

		/// <summary>
		/// Use this constructor to create new instance of PdfUnicodeTrueTypeFont.
		/// All parameters except font size can be changed later using properties of this class.
		/// </summary>
		/// <param name="path">Specifies path to TrueType or OpenType font collection file on disk.</param>
		/// <param name="index">Specifies the index or order of the font to load in the font collection.</param>
		/// <param name="size">Specifies size of the font.</param>
		/// <param name="embed">Determines whether font will be embeded to PDF document. If font is not embeded it must be installed on a machine that opens document
		/// otherwise text in PDF will be rendered with any other font which is not preferred.
		/// Standard PDF viewers like Adobe Reader are aware of fallbacks, but if the document will be converted before printing or displaying to another format, 
		/// the document will render with any other appropiately font available on such system.</param>
		public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed)
            : base(path, index, size, embed, true, null)
		{
		}

		/// <summary>
		/// Use this constructor to create new instance of PdfUnicodeTrueTypeFont.
		/// All parameters except font size can be changed later using properties of this class.
		/// </summary>
		/// <param name="path">Specifies path to TrueType or OpenType font collection file on disk.</param>
		/// <param name="index">Specifies the index or order of the font in the font collection to load.</param>
		/// <param name="fontFeatures">Specifies the features that should be enabled to replace text glyphs when rendering text. If set to null,
		/// all features are disabled.</param>
		/// <param name="size">Specifies size of the font.</param>
		/// <param name="embed">Determines whether font will be embeded to PDF document. If font is not embeded it must be installed on a machine that opens document
		/// otherwise text in PDF will be rendered with any other font which is not preferred.
		/// Standard PDF viewers like Adobe Reader are aware of fallbacks, but if the document will be converted before printing or displaying to another format, 
		/// the document will render with any other appropiately font available on such system.</param>
		public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(path, index, size, embed, true, fontFeatures)
		{
		}

		/// <summary>
		/// Use this constructor to create new instance of PdfUnicodeTrueTypeFont.
		/// All parameters except font size can be changed later using properties of this class.
		/// </summary>
		/// <param name="stream">Specifies steam containing the raw TrueType or OpenType font data.</param>
		/// <param name="size">Specifies size of the font.</param>
		/// <param name="embed">Determines whether font will be embeded to PDF document. If font is not embeded it must be installed on a machine that opens document
		/// otherwise text in PDF will be rendered with any other font which is not preferred.
		/// Standard PDF viewers like Adobe Reader are aware of fallbacks, but if the document will be converted before printing or displaying to another format, 
		/// the document will render with any other appropiately font available on such system.</param>
		public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed)
            : base(stream, 0, size, embed, true, null)
        {
        }

		/// <summary>
		/// Use this constructor to create new instance of PdfUnicodeTrueTypeFont.
		/// All parameters except font size can be changed later using properties of this class.
		/// </summary>
		/// <param name="stream">Specifies steam containing the raw TrueType or OpenType font data.</param>
		/// <param name="size">Specifies size of the font.</param>
		/// <param name="embed">Determines whether font will be embeded to PDF document. If font is not embeded it must be installed on a machine that opens document
		/// otherwise text in PDF will be rendered with any other font which is not preferred.
		/// Standard PDF viewers like Adobe Reader are aware of fallbacks, but if the document will be converted before printing or displaying to another format, 
		/// the document will render with any other appropiately font available on such system.</param>
		/// <param name="fontFeatures">Specifies the features that should be enabled to replace text glyphs when rendering text. If set to null,
		/// all features are disabled.</param>
		public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(stream, 0, size, embed, true, fontFeatures)
        {
        }

		/// <summary>
		/// Use this constructor to create new instance of PdfUnicodeTrueTypeFont.
		/// All parameters except font size can be changed later using properties of this class.
		/// </summary>
		/// <param name="stream">Specifies steam containing the raw TrueType or OpenType font data.</param>
		/// <param name="size">Specifies size of the font.</param>
		/// <param name="embed">Determines whether font will be embeded to PDF document. If font is not embeded it must be installed on a machine that opens document
		/// otherwise text in PDF will be rendered with any other font which is not preferred.
		/// Standard PDF viewers like Adobe Reader are aware of fallbacks, but if the document will be converted before printing or displaying to another format, 
		/// the document will render with any other appropiately font available on such system.</param>
		/// <param name="index">Specifies the index or order of the font to load in the font collection.</param>
		public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed)
            : base(stream, index, size, embed, true, null)
		{
		}

		/// <summary>
		/// Use this constructor to create new instance of PdfUnicodeTrueTypeFont.
		/// All parameters except font size can be changed later using properties of this class.
		/// </summary>
		/// <param name="stream">Specifies steam containing the raw TrueType or OpenType font data.</param>
		/// <param name="size">Specifies size of the font.</param>
		/// <param name="embed">Determines whether font will be embeded to PDF document. If font is not embeded it must be installed on a machine that opens document
		/// otherwise text in PDF will be rendered with any other font which is not preferred.
		/// Standard PDF viewers like Adobe Reader are aware of fallbacks, but if the document will be converted before printing or displaying to another format, 
		/// the document will render with any other appropiately font available on such system.</param>
		/// <param name="index">Specifies the index or order of the font in the font collection to load.</param>
		/// <param name="fontFeatures">Specifies the features that should be enabled to replace text glyphs when rendering text. If set to null,
		/// all features are disabled.</param>
		public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(stream, index, size, embed, true, fontFeatures)
		{
		}

        /// <summary>
        /// Copy constructor. What is shared or duplicated depends on the base class.
        /// </summary>
        public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font)
            : base(font)
        {
        }

        /// <summary>
        /// Size is applied after the base copy, so the copy keeps every other setting of the source
        /// and differs only in size.
        /// </summary>
        public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font, double size)
            : this(font)
        {
            this.Size = size;
        }

        /// <summary>
        /// Use this constructor to create new instance of PdfUnicodeTrueTypeFont.
        /// All parameters except font can be changed later using properties of this class.
        /// </summary>
        /// <param name="font">Specifies System.Drawing.Font object.</param>
        /// <param name="embed">Determines whether font will be embeded to PDF document. If font is not embeded it must be installed on a machine that opens document
        /// otherwise text in PDF will be rendered with any other font which is not preferred.
        /// Standard PDF viewers like Adobe Reader are aware of fallbacks, but if the document will be converted before printing or displaying to another format, the document will render with any other appropiately font available on such system.</param>
        public PdfUnicodeTrueTypeFont(System.Drawing.Font font, bool embed)
            : base(font, embed, true, null)
        {
        }

        /// <summary>
        /// Use this constructor to create new instance of PdfUnicodeTrueTypeFont.
        /// All parameters except font can be changed later using properties of this class.
        /// </summary>
        /// <param name="font">Specifies System.Drawing.Font object.</param>
        /// <param name="embed">Determines whether font will be embeded to PDF document. If font is not embeded it must be installed on a machine that opens document
        /// otherwise text in PDF will be rendered with any other font which is not preferred.
        /// Standard PDF viewers like Adobe Reader are aware of fallbacks, but if the document will be converted before printing or displaying to another format, the document will render with any other appropiately font available on such system.</param>
        /// <param name="fontFeatures">Specifies the features that should be enabled to replace text glyphs when rendering text. If set to null,
        /// all features are disabled.</param>
        public PdfUnicodeTrueTypeFont(System.Drawing.Font font, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(font, embed, true, fontFeatures)
        {
        }

        /// <summary>
        /// Determines whether text rendered using the font is extractable by clipboard copy operation.
        /// </summary>
        public bool EnableTextCopy
        {
            // Only recorded here. HideGroup reads it when glyphs are used, so changing it affects
            // only glyphs that come after the change.
            get
            {
                return this.enableTextCopy;
            }
            set
            {
                this.enableTextCopy = value;
            }
        }

        /// <summary>
        /// Gets font features that should be enabled to replace text glyphs when rendering text.
        /// </summary>
        public PdfTrueTypeFontFeatures FontFeatures
        {
            // Can be null when the font was built without features, and callers must check for
            // that, as SortBuilder does.
            get
            {
                return this.firstNode;
            }
        }

        /// <summary>
        /// A null feature set counts as disabled. Otherwise this follows the complex-scripts
        /// option.
        /// </summary>
        internal override bool SortBuilder
        {
            get
            {
                if (this.FontFeatures == null)
                {
                    return false;
                }
                return this.FontFeatures.DisconnectFile;
            }
        }

        /// <summary>
        /// Records the code points for a glyph and refreshes its width entry. It does nothing when
        /// no OpenType font is loaded or when text copy is off.
        /// </summary>
        internal void HideGroup(int glyphIndex, int[] codePoints)
        {
            if (this.otfFont == null)
            {
                return;
            }
            if (this.EnableTextCopy)
            {
                this.otfFont.RemoveDomain(glyphIndex, codePoints);
                // Assumes the font dictionary has a DescendantFonts array whose first element is a
                // dictionary with a W widths array. Otherwise the cast yields null and the
                // indexing throws.
                PdfCosArray w = ((((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray))[0] as PdfCosDictionary)[PdfNames.W] as PdfCosArray);
                this.UpdateWidthsForGlyph(glyphIndex, w);
            }
        }
    }
}
