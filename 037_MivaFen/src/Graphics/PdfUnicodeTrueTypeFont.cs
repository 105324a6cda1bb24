using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents the unicode encoded (Identity-H)TrueType font.
	/// </summary>
	public class PdfUnicodeTrueTypeFont : PdfTrueTypeFont
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
		/// </summary>
		/// <param name="fontDictionary">The font dictionary.</param>
		/// <param name="isexisting">A value indicating whether this object is based on the existing font dictionary obtained from parsing the original file.</param>
		internal PdfUnicodeTrueTypeFont(PdfCosDictionary fontDictionary, bool isexisting)
			: base(fontDictionary, isexisting)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
		/// </summary>
		/// <param name="path">The path to the font file. Supported TrueType font formats are TTF, TTC files.</param>
		/// <param name="size">The font size.</param>
		/// <param name="embed">It represents a value whether to embed font data (true) or use System fonts (false).</param>
		/// <remarks>
		/// <para>
		/// If font is not embedded into documents it should be installed on any system, that views document.
		/// </para>
		/// <para>
		/// For adding a font to a text render run, set <see cref="PdfTextRun.Font"/> class property to this instance.
		/// </para>
		/// </remarks>
		public PdfUnicodeTrueTypeFont(string path, double size, bool embed) :
			base(path, 0, size, embed, true, null)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
		/// </summary>
		/// <param name="path">The path to the font file. Supported TrueType font formats are TTF, TTC files.</param>
		/// <param name="size">The font size.</param>
		/// <param name="embed">It represents a value whether to embed font data (true) or use System fonts (false).</param>
		/// <param name="fontFeatures">The additional selection of OpenType features of the TrueType font that can be used such as Color glyphs or Small caps.</param>
		/// <remarks>
		/// <para>
		/// If font is not embedded into documents it should be installed on any system, that views document.
		/// </para>
		/// <para>
		/// For adding a font to a text render run, set <see cref="PdfTextRun.Font"/> class property to this instance.
		/// </para>
		/// </remarks>
		public PdfUnicodeTrueTypeFont(string path, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures) :
			base(path, 0, size, embed, true, fontFeatures)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
		/// </summary>
		/// <param name="path">The path to the font file. Supported TrueType font formats are TTF, TTF and TTC files.</param>
		/// <param name="index">The 0 based font index if file contain multiple fonts. This can be used only from non embedded fonts.</param>
		/// <param name="size">The font size.</param>
		/// <param name="embed">It represents a value whether to embed font data (true) or use System fonts (false).</param>
		/// <remarks>
		/// <para>
		/// If font is not embedded into documents it should be installed on any system, that views document.
		/// </para>
		/// <para>
		/// For adding a font to a text render run, set <see cref="PdfTextRun.Font"/> class property to this instance.
		/// </para>
		/// </remarks>
		public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed) :
			base(path, index, size, embed, true, null)
		{

		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="path">The path to the font file. Supported TrueType font formats are TTF, TTF and TTC files.</param>
        /// <param name="index">The 0 based font index if file contain multiple fonts. This can be used only from non embedded fonts.</param>
        /// <param name="size">The font size.</param>
        /// <param name="embed">It represents a value whether to embed font data (true) or use System fonts (false).</param>
        /// <param name="fontFeatures">The additional selection of OpenType features of the TrueType font that can be used such as Color glyphs or Small caps.</param>
        /// <remarks>
        /// <para>
        /// If font is not embedded into documents it should be installed on any system, that views document.
        /// </para>
        /// <para>
        /// For adding a font to a text render run, set <see cref="PdfTextRun.Font"/> class property to this instance.
        /// </para>
        /// </remarks>
        public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures) :
            base(path, index, size, embed, true, fontFeatures)
        {

        }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
		/// </summary>
		/// <param name="stream">The font stream. Supported font formats are TrueType(TTF) and TTC.</param>
		/// <param name="size">The font size.</param>
		/// <param name="embed">It represents a value whether to embed font data (true) or use System fonts (false).</param>
		/// <remarks>
		/// <para>
		/// If font is not embedded into documents it should be installed on any system, that views document.
		/// </para>
		/// <para>
		/// For adding a font to a text render run, set <see cref="PdfTextRun.Font"/> class property to this instance.
		/// </para>
		/// </remarks>
		public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed)
			: base(stream, 0, size, embed, true, null)
		{

		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="stream">The font stream. Supported font formats are TrueType(TTF) and TTC.</param>
        /// <param name="size">The font size.</param>
        /// <param name="embed">It represents a value whether to embed font data (true) or use System fonts (false).</param>
        /// <param name="fontFeatures">The additional selection of OpenType features of the TrueType font that can be used such as Color glyphs or Small caps.</param>
        /// <remarks>
        /// <para>
        /// If font is not embedded into documents it should be installed on any system, that views document.
        /// </para>
        /// <para>
        /// For adding a font to a text render run, set <see cref="PdfTextRun.Font"/> class property to this instance.
        /// </para>
        /// </remarks>
        public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(stream, 0, size, embed, true, fontFeatures)
        {

        }

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
		/// </summary>
		/// <param name="stream">The font stream. Supported font formats are TrueType(TTF) and TTC.</param>
		/// <param name="index">The 0 based font index if file contain multiple fonts. This has no effect if embed parameter is true.</param>
		/// <param name="size">The font size.</param>
		/// <param name="embed">It represents a value whether to embed font data (true) or use System fonts (false).</param>
		/// <remarks>
		/// <para>
		/// If font is not embedded into documents it should be installed on any system, that views document.
		/// </para>
		/// <para>
		/// For adding a font to a text render run, set <see cref="PdfTextRun.Font"/> class property to this instance.
		/// </para>
		/// </remarks>
		public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed)
			: base(stream, index, size, embed, true, null)
		{

		}

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfUnicodeTrueTypeFont"/> class.
        /// </summary>
        /// <param name="stream">The font stream. Supported font formats are TrueType(TTF) and TTC.</param>
        /// <param name="index">The 0 based font index if file contain multiple fonts. This has no effect if embed parameter is true.</param>
        /// <param name="size">The font size.</param>
        /// <param name="embed">It represents a value whether to embed font data (true) or use System fonts (false).</param>
        /// <param name="fontFeatures">The additional selection of OpenType features of the TrueType font that can be used such as Color glyphs or Small caps.</param>
        /// <remarks>
        /// <para>
        /// If font is not embedded into documents it should be installed on any system, that views document.
        /// </para>
        /// <para>
        /// For adding a font to a text render run, set <see cref="PdfTextRun.Font"/> class property to this instance.
        /// </para>
        /// </remarks>
        public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(stream, index, size, embed, true, fontFeatures)
        {

        }

		/// <summary>
		/// Initializes a copy of a <see cref="PdfUnicodeTrueTypeFont"/> class instance.
		/// </summary>
		/// <param name="font">A <see cref="PdfUnicodeTrueTypeFont"/> object to copy. It cannot be null reference (Nothing in Visual Basic).</param>
		/// <exception cref="ArgumentNullException">The <paramref name="font"/> parameter cannot be a null reference (Nothing in Visual Basic).</exception>
		public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font)
			: base(font)
		{
		}

		/// <summary>
		/// Initializes a copy of a <see cref="PdfUnicodeTrueTypeFont"/> class instance.
		/// </summary>
		/// <param name="font">A <see cref="PdfUnicodeTrueTypeFont"/> object to copy. It cannot be null reference (Nothing in Visual Basic).</param>
		/// <param name="size">The font size.</param>
		/// <exception cref="ArgumentNullException">The <paramref name="font"/> parameter cannot be a null reference (Nothing in Visual Basic).</exception>
		public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font, double size)
			: this(font)
		{
			// Size is applied after the copy constructor has run, so the copied font keeps every
			// other setting and only the size differs.
			Size = size;
		}

		/// <summary>
		/// Gets or sets a value whether all glyph widths should be rebuilded from the font font/glyf font table.
		/// </summary>
		public bool EnableTextCopy
		{
			// This flag only matters when an OpenType font object is present; BatchBuildDomain
			// does nothing when it is false.
			get { return enableTextCopy; }
			set { enableTextCopy = value; }
		}

		/// <summary>
		/// Gets the TrueType font selection of available OpenType features that can be used such as Color glyphs or Small caps.
		/// </summary>
		public PdfTrueTypeFontFeatures FontFeatures
		{
			// May be null when the font was built by a constructor without a feature selection, or
			// from an existing font dictionary.
			get { return fontFeatures; }
		}

		/// <summary>
		/// Always false without a feature selection; otherwise it follows the complex scripts flag
		/// of that selection.
		/// </summary>
		internal override bool EnableContext
		{
			get
			{
                if (fontFeatures == null)
                    return false;

                return fontFeatures.CheckBuilder;
			}
		}

		/// <summary>
		/// Refreshes glyph widths for the given directories and features. Both the font object
		/// check and the flag must pass, otherwise nothing happens and the stored widths stay
		/// unchanged.
		/// </summary>
		internal void BatchBuildDomain(int directories, int[] features)
		{
			if (otfFont != null)
			{
				if (enableTextCopy)
				{
					// Must run before the widths are rebuilt, so the width update reads the font
					// in its toggled state.
					otfFont.ToggleActivity(directories, features);

                    // Expects the font dictionary to hold a DescendantFonts array whose first
                    // entry is a dictionary with a W array, as in a Type0 font. A missing entry
                    // leaves a null or throws here.
                    PdfCosArray widths = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)
                        [PdfNames.W]
                    as PdfCosArray;

					this.UpdateWidthsForGlyph(directories, widths);
				}
			}
		}
	}
}
