using System;
using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>Options for text extraction in PDF document.</summary>
	public class PdfTextExtractionOptions
	{
        #region Fields

        /// <summary>
        /// Bounds given in visual coordinates, with the origin at the top. Null means no area limit
        /// was given.
        /// </summary>
        private PdfVisualRectangle visualExtractionBounds;
        private PdfStandardRectangle standardExtractionBounds;
        /// <summary>
        /// Defaults to true, so glyphs that lie only partly inside the bounds are included unless
        /// the caller opts out.
        /// </summary>
        private Boolean includePartialMatches;

        #endregion Fields

        #region Constructors

        /// <summary>Creates instance of PdfTextExtractionOptions class</summary>
        public PdfTextExtractionOptions()
        {
            // The bounds constructor chains here, so it also gets this default.
            this.includePartialMatches = true;
        }

        /// <summary>Creates instance of PdfTextExtractionOptions class.</summary>
        public PdfTextExtractionOptions(PdfVisualRectangle visualExtractionBounds) : this()
		{
            this.visualExtractionBounds = visualExtractionBounds;
		}

        #endregion Constructors

        #region Public properties

        /// <summary>Gets or sets visual extraction bounds based on tops origin.</summary>
        public PdfVisualRectangle VisualExtractionBounds { get => this.visualExtractionBounds; set => this.visualExtractionBounds = value; }
		/// <summary>Gets or sets visual extraction bounds in PDF units based on bottom origin (Std coordinates).</summary>
		internal PdfStandardRectangle StandardExtractionBounds { get => this.standardExtractionBounds; set => this.standardExtractionBounds = value; }
		/// <summary>Gets or sets a value wether include partial glyph matches.</summary>
		public Boolean IncludePartialMatches { get => this.includePartialMatches; set => this.includePartialMatches = value; }

        #endregion Public properties
	}
}
