/*
 * Holds on/off flags for OpenType features and turns them into the OpenType table tags a font
 * should use, each packed as a big-endian four-byte int. Any substitution flag selects GSUB, and
 * color glyphs adds the color and bitmap tables. Only complex scripts adds GDEF, GPOS and kern,
 * and it is also the only flag HasOpenTypeFeatures reports.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Class represents different features of the TrueType font.
	/// Using features parameters you can setup OpenType font features.
	/// </summary>
	public class PdfTrueTypeFontFeatures
	{
		#region Members

		private bool m_EnableColorGlyphs;
		private bool m_EnableVerticalGlyphs;
		private bool m_EnableSmallCapsForUppercase;
		private bool m_EnableSmallCapsForLowercase;
		private bool m_EnableOldStyleFigures;
		private bool m_EnableStandardLigatures;
		private bool m_EnableComplexScripts;

		#endregion // Private members

		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public PdfTrueTypeFontFeatures()
		{

		} // ~PdfTrueTypeFontFeatures()

		#endregion // Constructors

		#region Properties
		/// <summary>
		/// Gets or sets value indicating if font should try to extract color glyphs
		/// </summary>
		public bool EnableColorGlyphs
		{
			get { return m_EnableColorGlyphs; }
			set { m_EnableColorGlyphs = value; }
		} // EnableColorGlyphs


		public bool EnableVerticalGlyphs
		{
			get { return m_EnableVerticalGlyphs; }
			set { m_EnableVerticalGlyphs = value; }
		} // EnableVerticalGlyphs


		public bool EnableSmallCapsForUppercase
		{
			get { return m_EnableSmallCapsForUppercase; }
			set { m_EnableSmallCapsForUppercase = value; }
		} // EnableSmallCapsForUppercase


		public bool EnableSmallCapsForLowercase
		{
			get { return m_EnableSmallCapsForLowercase; }
			set { m_EnableSmallCapsForLowercase = value; }
		} // EnableSmallCapsForLowercase


		public bool EnableOldStyleFigures
		{
			get { return m_EnableOldStyleFigures; }
			set { m_EnableOldStyleFigures = value; }
		} // EnableOldStyleFigures


		public bool EnableStandardLigatures
		{
			get { return m_EnableStandardLigatures; }
			set { m_EnableStandardLigatures = value; }
		} // EnableStandardLigatures


		public bool EnableComplexScripts
		{
			get { return m_EnableComplexScripts; }
			set { m_EnableComplexScripts = value; }
		} // EnableComplexScripts


		/// <summary>
		/// Only complex scripts counts here; the other flags still affect GetOpenTypeGSUBTables.
		/// PdfUnicodeTrueTypeFont passes this value on through its own HasOpenTypeFeatures.
		/// </summary>
		internal bool HasOpenTypeFeatures
		{
			get
			{
				return
					m_EnableComplexScripts;
			}
		}

		/// <summary>
		/// Example: only ligatures enabled gives {GSUB}, and complex scripts alone gives GDEF,
		/// GSUB, GPOS and kern. The HashSet removes duplicates, and the array follows its
		/// enumeration order, so the order of tags is not fixed by this code.
		/// </summary>
		internal int[] GetOpenTypeGSUBTables()
		{
			var tables = new System.Collections.Generic.HashSet<int>();

			if (m_EnableColorGlyphs)
			{
				tables.Add(0x4350414C); // CPAL
				tables.Add(0x434f4c52); // COLR
				tables.Add(0x43424C43); // CBLC
				tables.Add(0x43424454); // CBDT
				// The last byte 0x20 is a space, padding the three-letter name to four bytes.
				tables.Add(0x53564720); // SVG
			}

			bool enableGlyphSubstitution = m_EnableVerticalGlyphs
				|| m_EnableSmallCapsForLowercase
				|| m_EnableSmallCapsForUppercase
				|| m_EnableOldStyleFigures
				|| m_EnableStandardLigatures;
			var enableGlyphDefinitions = false;
			var enableGlyphPositioning = false;
			// Complex scripts forces substitution on, so both flags in the next block always
			// become true.
			enableGlyphSubstitution = enableGlyphSubstitution || m_EnableComplexScripts;

			if (m_EnableComplexScripts)
			{
				enableGlyphDefinitions = enableGlyphSubstitution;
				enableGlyphPositioning = enableGlyphSubstitution;
			}

			if (enableGlyphDefinitions)
			{
				tables.Add(0x47444546); // GDEF
			}

			if (enableGlyphSubstitution)
			{
				tables.Add(0x47535542); // GSUB
			}

			if (enableGlyphPositioning)
			{
				tables.Add(0x47504F53); // GPOS
				tables.Add(0x6B65726E); // kern
			}

			int[] result = new int[tables.Count];
			tables.CopyTo(result, 0);

			return result;
		} // GetOpenTypeGSUBTables()

		#endregion // Properties
	} // class PdfTrueTypeFontFeatures
} // namespace MivaFen.Graphics
