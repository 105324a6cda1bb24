using System;
using System.Collections.Generic;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents features can be enabled on true type fonts with opentype layout table features.
	/// </summary>
	public class PdfTrueTypeFontFeatures
	{
		private bool enableColorGlyphs;
        private bool enableVerticalGlyphs;
        private bool enableSmallCapsForUppercase;
        private bool enableSmallCapsForLowercase;
        private bool enableOldStyleFigures;
        private bool enableStandardLigatures;
        private bool enableComplexScripts;

		/// <summary>
		/// Gets or sets the value that shows whether MivaFen library should detect color glyphs while generating toUnicode map or not. 
		/// Default value is false;
		/// </summary>
		public bool EnableColorGlyphs
		{
			get { return this.enableColorGlyphs; }
			set { this.enableColorGlyphs = value; }
		}

		/// <summary>
		/// Gets or sets the value that shows whether MivaFen library should detect vertical glyphs while generating toUnicode map or not. 
		/// Default value is false;
		/// </summary>
		public bool EnableVerticalGlyphs
		{
			get { return this.enableVerticalGlyphs; }
			set { this.enableVerticalGlyphs = value; }
		}

		/// <summary>
		/// Gets or sets whether true type font features 'small caps from capital' is enabled or not.
		/// </summary>
		public bool EnableSmallCapsForUppercase
		{
			get { return this.enableSmallCapsForUppercase; }
			set { this.enableSmallCapsForUppercase = value; }
		}

		/// <summary>
		/// Gets or sets whether true type font features 'small caps' is enabled or not.
		/// </summary>
		public bool EnableSmallCapsForLowercase
		{
			get { return this.enableSmallCapsForLowercase; }
			set { this.enableSmallCapsForLowercase = value; }
		}

		/// <summary>
		/// Gets or sets whether true type font features 'old style figures' is enabled or not.
		/// </summary>
		public bool EnableOldStyleFigures
		{
			get { return this.enableOldStyleFigures; }
			set { this.enableOldStyleFigures = value; }
		}

		/// <summary>
		/// Gets or sets whether true type font features 'standard ligatures' is enabled or not.
		/// </summary>
		public bool EnableStandardLigatures
		{
			get { return this.enableStandardLigatures; }
			set { this.enableStandardLigatures = value; }
		}

		/// <summary>
		/// Gets or sets whether true type font features 'complex scripts' is enabled or not.
		/// </summary>
		public bool EnableComplexScripts
		{
			get { return this.enableComplexScripts; }
			set { this.enableComplexScripts = value; }
		}

		/// <summary>
		/// Mirrors EnableComplexScripts; it has no setter of its own.
		/// </summary>
		internal bool SplitBookmark
		{
			get { return this.enableComplexScripts; }
		}

		/// <summary>
		/// Builds the set of table tags to keep for the enabled features. Duplicates collapse in
		/// the HashSet, so the result has no repeated tags; with nothing enabled it is an empty
		/// array. The order of the returned tags is not defined.
		/// </summary>
		internal int[] ReplaceFile()
		{
			HashSet<int> supportedLayoutTables = new HashSet<int>();

			if (this.enableColorGlyphs)
			{
				// tables for glyphs with colors and color bitmaps, usually for emoji support
				supportedLayoutTables.Add(0x4350414C); // 'CPAL'
				supportedLayoutTables.Add(0x434F4C52); // 'COLR'
				supportedLayoutTables.Add(0x43424C43); // 'CBLC'
				supportedLayoutTables.Add(0x43424454); // 'CBDT'
				supportedLayoutTables.Add(0x53564720); // 'SVG '
			}

			// Vertical glyphs, small caps, old style figures and ligatures all need only glyph
			// substitution, so any one of them pulls in GSUB alone.
			bool layoutsNeedsGSUB = (this.enableVerticalGlyphs) || (this.enableSmallCapsForLowercase || this.enableSmallCapsForUppercase || this.enableOldStyleFigures) || (this.enableStandardLigatures);
			bool layoutsNeedsGDEF = false;
			bool layoutsNeedsGPOS = false;

			layoutsNeedsGSUB = layoutsNeedsGSUB || this.enableComplexScripts;
			// GDEF, GPOS and kern are kept only for complex scripts; the other features never add
			// positioning tables.
			if (this.enableComplexScripts)
			{
				// GSUB is already true at this point because complex scripts forced it above, so
				// both flags here are always true.
				layoutsNeedsGDEF = layoutsNeedsGSUB;
				layoutsNeedsGPOS = layoutsNeedsGSUB;
			}

			if (layoutsNeedsGDEF)
			{
				supportedLayoutTables.Add(0x47444546); // 'GDEF'
			}

			if (layoutsNeedsGSUB)
			{
				supportedLayoutTables.Add(0x47535542); // 'GSUB'
			}

			if (layoutsNeedsGPOS)
			{
				supportedLayoutTables.Add(0x47504F53); // 'GPOS'
				// The legacy 'kern' table travels with GPOS, so both are kept together.
				supportedLayoutTables.Add(0x6B65726E); // 'kern'
			}

			// CopyTo fills the array in the set's enumeration order, not in the order the tags
			// were added.
			int[] tables = new int[supportedLayoutTables.Count];
			supportedLayoutTables.CopyTo(tables, 0);

			return (tables);
		}
	}
}
