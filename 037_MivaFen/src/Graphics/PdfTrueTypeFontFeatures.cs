using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.TextFormatting;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents available OpenType features of the TrueType font that can be used with <see cref="PdfTextRun"/> instance.
	/// </summary>
	public class PdfTrueTypeFontFeatures
	{
		private bool m_EnableColorGlyphs;
		private bool m_EnableVerticalGlyphs;
		private bool m_EnableSmallCapsForUppercase;
		private bool m_EnableSmallCapsForLowercase;
		private bool m_EnableOldStyleFigures;
		private bool m_EnableStandardLigatures;
		private bool m_EnableComplexScripts;

		/// <summary>
		/// Specifies if glyphs that have more than one color layer are to be rendered with their indicated color.
		/// </summary>
		public bool EnableColorGlyphs
		{
			get
			{
				return m_EnableColorGlyphs;
			}
			set
			{
				m_EnableColorGlyphs = value;
			}
		}

        /// <summary>
        /// Specifies if glyphs are to be rendered using their vertical glyph forms.
        /// </summary>
        public bool EnableVerticalGlyphs
        {
            get
            {
                return m_EnableVerticalGlyphs;
            }
            set
            {
                m_EnableVerticalGlyphs = value;
            }
        }

		/// <summary>
		/// Specifies if uppercase glyphs are to be rendered as SmallCaps variants.
		/// </summary>
		public bool EnableSmallCapsForUppercase
		{
			get
			{
				return m_EnableSmallCapsForUppercase;
			}
			set
			{
				m_EnableSmallCapsForUppercase = value;
			}
		}

		/// <summary>
		/// Specifies if lowercase glyphs are to be rendered as SmallCaps variants.
		/// </summary>
		public bool EnableSmallCapsForLowercase
		{
			get
			{
				return m_EnableSmallCapsForLowercase;
			}
			set
			{
				m_EnableSmallCapsForLowercase = value;
			}
		}

        /// <summary>
        /// Specifies if digits are to be rendered as Old-Style variants.
        /// </summary>
        public bool EnableOldStyleFigures
        {
            get
            {
                return m_EnableOldStyleFigures;
            }
            set
            {
                m_EnableOldStyleFigures = value;
            }
        }

		/// <summary>
		/// Specifies if glyphs are to be rendered using their standard ligature substitution.
		/// </summary>
		public bool EnableStandardLigatures
		{
			get
			{
				return m_EnableStandardLigatures;
			}
			set
			{
				m_EnableStandardLigatures = value;
			}
		}

        /// <summary>
        /// Specifies if glyphs are to be rendered from the associated glyph collection, Complex Scripts.
        /// </summary>
        public bool EnableComplexScripts
        {
            get
            {
                return m_EnableComplexScripts;
            }
            set
            {
                m_EnableComplexScripts = value;
            }
        }

		internal bool CheckBuilder
		{
			get
			{
				return m_EnableComplexScripts;
			}
		}

		/// <summary>
		/// Builds the set of font table tags to keep for the selected features. A HashSet is used
		/// so each tag appears once; the returned array order follows the set's enumeration and is
		/// not guaranteed to match insertion order. With no feature enabled the result is an empty
		/// array.
		/// </summary>
		internal int[] CloseConnection()
		{
            HashSet<int> features = new HashSet<int>();

			if (m_EnableColorGlyphs)
			{
                // Font table 'CPAL'.
                features.Add(1129333068);
                // Font table 'COLR'.
				features.Add(1129270354);
                // Font table 'CBLC'.
				features.Add(1128418371);
                // Font table 'CBDT'.
				features.Add(1128416340);
                // Font table 'SVG '.
				features.Add(1398163232);
			}

			// Any single typographic option needs the substitution table, so one enabled flag is
			// enough to set this.
			bool typographicfeatures = m_EnableVerticalGlyphs || m_EnableSmallCapsForUppercase || m_EnableSmallCapsForLowercase || m_EnableOldStyleFigures || m_EnableStandardLigatures;
            bool srp1 = false;
            bool srp2 = false;
            // Complex scripts also rely on substitution, so they join the same flag.
            typographicfeatures = typographicfeatures || m_EnableComplexScripts;

			// The definition, positioning and kerning tables are added only for complex scripts.
			// Other typographic options alone keep just the substitution table.
			if (m_EnableComplexScripts == true)
			{
                srp2 = typographicfeatures;
                srp1 = typographicfeatures;
			}

            if (srp2 == true)
			{
                // Font table 'GDEF'.
                features.Add(1195656518);
			}

			if (typographicfeatures == true)
			{
                // Font table 'GSUB'.
                bool e = features.Add(1196643650);
			}

			if (srp1 == true)
			{
                // Font table 'GPOS'.
                bool e = features.Add(1196445523);
                // Font table 'kern'.
                features.Add(1801810542);
			}

            // Copied into a fresh array so callers cannot change the set.
            int[] featuresArray = new int[features.Count];
			features.CopyTo(featuresArray, 0);

            return featuresArray;
		}
	}
}
