using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Unicode true type embedded or not embedded font to be used to write encountered unicode chars.
	/// </summary>
	public class PdfUnicodeTrueTypeFont : PdfTrueTypeFont
	{
        #region PdfUnicodeTrueTypeFont

        /// <summary>
        /// Wraps an existing COS font dictionary instead of loading a font file.
        /// </summary>
        internal PdfUnicodeTrueTypeFont(PdfCosDictionary cosFont, bool contextual)
            : base(cosFont, contextual)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfUnicodeTrueTypeFont class.
        /// True type font is embedded or not embedded unicode font.
        /// Once true type font is constructed it can be used to write unicode encoded chars only, such as utf8.
		/// </summary>
		public PdfUnicodeTrueTypeFont(string path, double size, bool embed)
            : base(path, 0, size, embed, true, null)
		{
		}

        /// <summary>
        /// Initializes a new instance of the PdfUnicodeTrueTypeFont class.
        /// True type font is embedded or not embedded unicode font.
        /// Use this constructor to pass font features, use tounicode true .
        /// Once true type font is constructed it can be used to write unicode encoded chars only, such as utf8.
        /// </summary>
        public PdfUnicodeTrueTypeFont(string path, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(path, 0, size, embed, true, fontFeatures)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfUnicodeTrueTypeFont class.
        /// True type font is embedded or not embedded unicode font.
        /// Once true type font is constructed it can be used to write unicode encoded chars only, such as utf8.
        /// </summary>
        public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed)
            : base(path, index, size, embed, true, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfUnicodeTrueTypeFont class.
        /// True type font is embedded or not embedded unicode font.
        /// Use this constructor to pass font features, use tounicode true .
        /// Once true type font is constructed it can be used to write unicode encoded chars only, such as utf8.
        /// </summary>
        public PdfUnicodeTrueTypeFont(string path, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(path, index, size, embed, true, fontFeatures)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfUnicodeTrueTypeFont class.
        /// True type font is embedded or not embedded unicode font.
        /// Once true type font is constructed it can be used to write unicode encoded chars only, such as utf8.
        /// </summary>
        public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed)
            : base(stream, 0, size, embed, true, null)
		{
		}

        /// <summary>
        /// Initializes a new instance of the PdfUnicodeTrueTypeFont class.
        /// True type font is embedded or not embedded unicode font.
        /// Use this constructor to pass font features, use tounicode true .
        /// Once true type font is constructed it can be used to write unicode encoded chars only, such as utf8.
        /// </summary>
        public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(stream, 0, size, embed, true, fontFeatures)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfUnicodeTrueTypeFont class.
        /// True type font is embedded or not embedded unicode font.
        /// Once true type font is constructed it can be used to write unicode encoded chars only, such as utf8.
        /// </summary>
        public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed)
            : base(stream, index, size, embed, true, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfUnicodeTrueTypeFont class.
        /// True type font is embedded or not embedded unicode font.
        /// Use this constructor to pass font features, use tounicode true .
        /// Once true type font is constructed it can be used to write unicode encoded chars only, such as utf8.
        /// </summary>
        public PdfUnicodeTrueTypeFont(Stream stream, int index, double size, bool embed, PdfTrueTypeFontFeatures fontFeatures)
            : base(stream, index, size, embed, true, fontFeatures)
        {
        }

		/// <summary>
		/// Initializes a new instance of the PdfUnicodeTrueTypeFont class.
		/// </summary>
		public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font)
			: base(font)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfUnicodeTrueTypeFont class.
		/// </summary>
		public PdfUnicodeTrueTypeFont(PdfUnicodeTrueTypeFont font, double size)
			: this(font)
		{
			this.Size = size;
		}

		#endregion

        /// <summary>
		/// Gets or sets the value that shows whether MivaFen library should copy text as char code or use char glyph indexes to map char codes to glyphs.
		/// Default value is false.
		/// </summary>
		public bool EnableTextCopy
		{
			get { return this.enableTextCopy; }
			set { this.enableTextCopy = value; }
		}

        public PdfTrueTypeFontFeatures FontFeatures
        {
            // Null when the font was built through a constructor without features.
            get { return fontFeatures; }
        }

        /// <summary>
        /// With no features supplied this is false; otherwise it follows the complex scripts
        /// setting.
        /// </summary>
        internal override bool HideTextFile
        {
            get
            {
                if (fontFeatures == null)
                {
                    return false;
                }

                return (fontFeatures.SplitBookmark);
            }
        }

        /// <summary>
        /// Does nothing unless otfFont is present and EnableTextCopy is on. When it runs, the glyph
        /// is recorded in otfFont first and only then is the W width array of the first descendant
        /// font updated for nodeID.
        /// </summary>
        internal void ExtractDockingPane(int nodeID, int[] reason)
        {
            if (otfFont != null)
            {
                if (this.enableTextCopy)
                {
                    otfFont.ReplaceStore(nodeID, reason);

                    // update cos font W
                    PdfCosArray cosWidths = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                    cosWidths = (cosWidths[0] as PdfCosDictionary)[PdfNames.W] as PdfCosArray;
                    UpdateWidthsForGlyph(nodeID, cosWidths);
                }
            }
        }
    }
}
