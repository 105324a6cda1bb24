using System;
using System.Collections.Generic;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Used to defined TrueType font features to use to replace text glyphs when rendering text.
    /// </summary>
    public class PdfTrueTypeFontFeatures
    {
        /// <summary>
        /// Each tag packs four ASCII characters of an OpenType table name into one big-endian int,
        /// first character in the high byte.
        /// </summary>
        private const int TagCPAL = 0x4350414C;
        private const int TagCOLR = 0x434F4C52;
        private const int TagCBLC = 0x43424C43;
        private const int TagCBDT = 0x43424454;
        /// <summary>
        /// The SVG tag is padded with a trailing space to make four characters, as table tags
        /// require.
        /// </summary>
        private const int TagSVG = 0x53564720;
        private const int TagGDEF = 0x47444546;
        private const int TagGSUB = 0x47535542;
        private const int TagGPOS = 0x47504F53;
        private const int TagKern = 0x6B65726E;

        /// <summary>
        /// This feature allows user to enable the use of color glyphs if TrueType font has color glyphs provided in COLR and CPAL tables.
        /// </summary>
        public bool EnableColorGlyphs { get; set; }

        /// <summary>
        /// This feature allows to enable the use of the vertical writing form substitute for characters based on their vrt2 (or vert) glyph substitution, when the 
        /// writing direction is vertical.
        /// </summary>
        public bool EnableVerticalGlyphs { get; set; }

        /// <summary>
        /// This feature allows to replace with small caps for uppercase characters where available.
        /// </summary>
        public bool EnableSmallCapsForUppercase { get; set; }

        /// <summary>
        /// This feature allows to replace with small caps for lowercase characters where available.
        /// </summary>
        public bool EnableSmallCapsForLowercase { get; set; }

        /// <summary>
        /// When enabled, text is rendered with using old/lining style figures instead of the default aligned figures if available.
        /// </summary>
        public bool EnableOldStyleFigures { get; set; }

        /// <summary>
        /// When enabled, commonly occurring letter combinations, such as "fi" and "ff", are represented by special ligature characters that can be displayed and printed.
        /// </summary>
        public bool EnableStandardLigatures { get; set; }

        /// <summary>
        /// Indicates to use complex scripts substitution and ligature features that are required to correctly render text in Urdu or Arabic.
        /// </summary>
        public bool EnableComplexScripts { get; set; }

        /// <summary>
        /// Complex scripts are the only option that makes this true, so that option alone drives
        /// the matching font behaviour.
        /// </summary>
        internal bool DisconnectFile
        {
            get
            {
                return this.EnableComplexScripts;
            }
        }

        /// <summary>
        /// Returns the table tags to keep for the enabled options; with every option off the array
        /// is empty. The set removes duplicates, and its order is not guaranteed.
        /// </summary>
        internal int[] DisposeMethod()
        {
            HashSet<int> feature_tags = new HashSet<int>();

            // Colour glyphs keep all five colour-related tables together, covering layered, bitmap
            // and SVG colour data.
            if (this.EnableColorGlyphs)
            {
                feature_tags.Add(TagCPAL);
                feature_tags.Add(TagCOLR);
                feature_tags.Add(TagCBLC);
                feature_tags.Add(TagCBDT);
                feature_tags.Add(TagSVG);
            }

            bool ennable_standard_subsitution = this.EnableVerticalGlyphs || this.EnableSmallCapsForLowercase || this.EnableSmallCapsForUppercase || this.EnableOldStyleFigures || this.EnableStandardLigatures;
            bool enable_subsitution = false;
            bool enable_position = false;

            // Complex scripts need glyph substitution too, so they switch on the GSUB table even
            // when no other substitution option is set.
            ennable_standard_subsitution = ennable_standard_subsitution || this.EnableComplexScripts;

            // The positioning and definition tables are kept only for complex scripts. The simple
            // options keep only GSUB.
            if (this.EnableComplexScripts)
            {
                enable_subsitution = ennable_standard_subsitution;
                enable_position = ennable_standard_subsitution;
            }

            if (enable_position)
            {
                feature_tags.Add(TagGDEF);
            }
            if (ennable_standard_subsitution)
            {
                feature_tags.Add(TagGSUB);
            }
            // Despite its name, this flag keeps the positioning tables GPOS and kern. It is set
            // only when complex scripts are enabled.
            if (enable_subsitution)
            {
                feature_tags.Add(TagGPOS);
                feature_tags.Add(TagKern);
            }

            int[] result = new int[feature_tags.Count];
            feature_tags.CopyTo(result, 0);
            return result;
        }
    }
}
