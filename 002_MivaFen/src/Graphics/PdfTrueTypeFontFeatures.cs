using System;
using System.Collections.Generic;
using MivaFen.Core;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Specifies that certain features will be used while shaping text for complex script languages.
	/// </summary>
	public class PdfTrueTypeFontFeatures
	{
		#region Fields
		private bool enableColorGlyphs;
		private bool enableVerticalGlyphs;
		private bool enableSmallCapsForUppercase;
		private bool enableSmallCapsForLowercase;
		private bool enableOldStyleFigures;
		private bool enableStandardLigatures;
        private bool enableComplexScripts;

        #endregion
		
		/// <summary>
		/// Initializes a new instance of the PdfTrueTypeFontFeatures.
		/// </summary>
		public PdfTrueTypeFontFeatures() : base() { }

		/// <summary>
		/// Gets or set a value indicating whether font text rendering engine should transform character glyphs with colored representations.
		/// </summary>
		public bool EnableColorGlyphs
		{
            get { return enableColorGlyphs; }
            set { enableColorGlyphs = value; }
		}

        /// <summary>
		/// Gets or set a value indicating whether font text rendering engine should transform character glyphs with vertical representations.
		/// </summary>
		public bool EnableVerticalGlyphs
		{
            get { return enableVerticalGlyphs; }
            set { enableVerticalGlyphs = value; }
		}

		/// <summary>
		/// Gets or set a value indicating whether font text rendering engine should transform uppercase character glyphs into small caps character glyphs.
		/// </summary>
		public bool EnableSmallCapsForUppercase
		{
            get { return enableSmallCapsForUppercase; }
            set { enableSmallCapsForUppercase = value; }
		}

        /// <summary>
		/// Gets or set a value indicating whether font text rendering engine should transform lowercase character glyphs into small caps character glyphs.
		/// </summary>
		public bool EnableSmallCapsForLowercase
		{
            get { return enableSmallCapsForLowercase; }
            set { enableSmallCapsForLowercase = value; }
		}

        /// <summary>
		/// Gets or set a value indicating whether font text rendering engine should transform numbers into 'oldstyle' figures.
		/// </summary>
		public bool EnableOldStyleFigures
		{
            get { return enableOldStyleFigures; }
            set { enableOldStyleFigures = value; }
		}

		/// <summary>
		/// Gets or set a value indicating whether font text rendering engine should transform characters into standard ligatures.
		/// </summary>
		public bool EnableStandardLigatures
		{
            get { return enableStandardLigatures; }
            set { enableStandardLigatures = value; }
		}

		/// <summary>
		/// Gets or set a value indicating whether font text rendering engine should render text with complex scripts.
		/// </summary>
		public bool EnableComplexScripts
		{
            get { return enableComplexScripts; }
            set { enableComplexScripts = value; }
		}

		internal bool HasOpenTypeFeatures
		{
			get { return enableComplexScripts; }
		}

		/// <summary>
		/// This returns the font tables to load for the enabled features. The set removes
		/// duplicates.
		/// </summary>
		internal int[] GetTablesToLoad()
		{
			var result = new HashSet<int>();
			if (enableColorGlyphs)
			{
				result.Add(1129333068); // CPAL
				result.Add(1129270354); // COLR
				result.Add(1128418371); // CBLC
				result.Add(1128416340); // CBDT
				result.Add(1398163232); // SVG
			}

			// Without complex scripts, only the substitution table is requested for the
			// typographic features. The definition and positioning tables are added only when
			// complex scripts are enabled.
			bool anyEnabled = enableVerticalGlyphs || enableSmallCapsForLowercase || enableSmallCapsForUppercase || enableOldStyleFigures || enableStandardLigatures;
			bool anyLigature = false;
			bool anyHorizontal = false;

			// Complex scripts alone are enough to request all three layout tables.
			anyEnabled = anyEnabled || enableComplexScripts;
			if (enableComplexScripts)
			{
				anyLigature = anyEnabled;
				anyHorizontal = anyEnabled;
			}

			if (anyHorizontal)
			{
				result.Add(1195656518); // GDEF
			}

			if (anyEnabled)
			{
				result.Add(1196643650); // GSUB
			}

			if (anyLigature)
			{
				result.Add(1196445523); // GPOS
				result.Add(1801810542); // kern
			}

			var array = new int[result.Count];
			result.CopyTo(array, 0);

			return array;
		}
	}
}
