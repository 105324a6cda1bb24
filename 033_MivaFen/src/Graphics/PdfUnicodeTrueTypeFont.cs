/*
 * Unicode variant of the TrueType font. Every file and stream constructor passes true as the fifth
 * argument to the shared base constructor, which is the one difference from the plain
 * PdfTrueTypeFont constructors. It adds a text-copy switch and exposes the optional feature set.
 * The feature set also drives EnableXmlFile. RegisterGlyph ties the two together: when text copy
 * is on and otfFont is present, each glyph's Unicode values are handed to otfFont, and that
 * glyph's entry in the descendant font's /W widths array is updated.
 */
using System.IO;

using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	///     Represents a Unicode TrueType font.
	/// </summary>
	public class PdfUnicodeTrueTypeFont : PdfTrueTypeFont
	{
		internal PdfUnicodeTrueTypeFont(Core.Cos.PdfCosDictionary fontDictionary, bool validCmapEncoding)
            : base(fontDictionary, validCmapEncoding)
        {
        }

		/// <summary>
		///     Creates a new instance of PdfUnicodeTrueTypeFont class.
		/// </summary>
		public PdfUnicodeTrueTypeFont(string path, double size, bool embed)
			: base(path, 0, size, embed, true, (PdfTrueTypeFontFeatures)null)
		{
		}

        /// <summary>
        ///     Creates a new instance of PdfUnicodeTrueTypeFont class.
        /// </summary>
        public PdfUnicodeTrueTypeFont(string path, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
			: base(path, 0, size, embed, true, fontFeatures)
		{
		}

		public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed)
			: base(path, index, size, embed, true, (PdfTrueTypeFontFeatures)null)
		{
		}

		public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
			: base(path, index, size, embed, true, fontFeatures)
		{
		}

		public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed)
			: base(stream, 0, size, embed, true, (PdfTrueTypeFontFeatures)null)
		{
		}

		public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
			: base(stream, 0, size, embed, true, fontFeatures)
		{
		}

		public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed)
			: base(stream, index, size, embed, true, (PdfTrueTypeFontFeatures)null)
		{
		}

		public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
			: base(stream, index, size, embed, true, fontFeatures)
		{
		}

		/// <summary>
		/// Relies on the base copy constructor and adds no state of its own.
		/// </summary>
		public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font)
			: base(font)
		{

		}

		public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font, double size)
			: this(font)
		{
			this.Size = size;
		}

		/// <summary>
		///     Gets or sets whether text copying is enabled in PDF document.
		/// </summary>
		public bool EnableTextCopy
		{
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
		///     Gets the font features that activates advanced typography features.
		/// </summary>
		public PdfTrueTypeFontFeatures FontFeatures
		{
			get
			{
				return this.categoryCollection;
			}
		}

		/// <summary>
		/// With no feature set this is false. Otherwise the feature set's ExtractResource decides.
		/// </summary>
		internal override bool EnableXmlFile
		{
			get
			{
				if (this.categoryCollection == null)
				{
					return false;
				}
				else
				{
					return this.categoryCollection.ExtractResource;
				}
			}
		}

		/// <summary>
		/// Does nothing unless otfFont exists and text copy is enabled. A glyph registered while
		/// either condition is off is not recorded later.
		/// </summary>
		internal void RegisterGlyph(int glyphIndex, int[] unicodeValues)
		{
			if (this.otfFont != null)
			{
				if (this.enableTextCopy == true)
				{
					this.otfFont.UncheckToolbox(glyphIndex, unicodeValues);

					// Requires CosFont to hold /DescendantFonts whose first entry is a dictionary
					// with a /W array. If any link is missing, the chained casts produce null and
					// the indexer throws a NullReferenceException.
					PdfCosArray cosWidths = (((this.CosFont[Core.PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[Core.PdfNames.W] as PdfCosArray);

                    this.UpdateWidthsForGlyph(glyphIndex, cosWidths);
				}
			}
		}
    }
}
