/*
 * Collects OpenType layout and color options as plain flags and turns them into the set of font
 * table tags to keep when the font is loaded. Callers set the public Enable properties in any
 * order, and nothing is computed until the internal Process method runs, so a flag changed later
 * only affects later calls. UnicodeMapRequired lets the owning font read the complex-scripts flag
 * on its own, apart from the tag list.
 */
using System.Collections.Generic;

namespace MivaFen.Graphics
{
    public class PdfTrueTypeFontFeatures
    {
        /// <summary>
        /// All state is these seven flags, so a new instance starts with every feature off, and
        /// Process then returns an empty array.
        /// </summary>
        private bool enableColorGlyphs;
        private bool enableVerticalGlyphs;
        private bool enableSmallCapsForUppercase;
        private bool enableSmallCapsForLowercase;
        private bool enableOldStyleFigures;
        private bool enableStandardLigatures;
        private bool enableComplexScripts;

        public PdfTrueTypeFontFeatures()
        {
            // Default constructor.
        }

        /// <summary>
        /// Gets or set the value indicating whether the font should be loaded with color glyphs if possible.
        /// </summary>
        public bool EnableColorGlyphs
        {
            get
            {
                return enableColorGlyphs;
            }
            set
            {
                enableColorGlyphs = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the font should be loaded as vertical font, if it is possible.
        /// </summary>
        public bool EnableVerticalGlyphs
        {
            get
            {
                return enableVerticalGlyphs;
            }
            set
            {
                enableVerticalGlyphs = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the font should be loaded with uppercase glyphs replaced by small-caps glyphs.
        /// </summary>
        public bool EnableSmallCapsForUppercase
        {
            get
            {
                return enableSmallCapsForUppercase;
            }
            set
            {
                enableSmallCapsForUppercase = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the font should be loaded with lowercase glyphs replaced by small-caps glyphs.
        /// </summary>
        public bool EnableSmallCapsForLowercase
        {
            get
            {
                return enableSmallCapsForLowercase;
            }
            set
            {
                enableSmallCapsForLowercase = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the font should be loaded with latin numbers replaced by old style numbers.
        /// </summary>
        public bool EnableOldStyleFigures
        {
            get
            {
                return enableOldStyleFigures;
            }
            set
            {
                enableOldStyleFigures = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the font should be loaded with standard ligatures enabled.
        /// </summary>
        public bool EnableStandardLigatures
        {
            get
            {
                return enableStandardLigatures;
            }
            set
            {
                enableStandardLigatures = value;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the font should be loaded with complex scripts support enabled.
        /// </summary>
        public bool EnableComplexScripts
        {
            get
            {
                return enableComplexScripts;
            }
            set
            {
                enableComplexScripts = value;
            }
        }

        /// <summary>
        /// Mirrors only the complex-scripts flag; the other six flags never change it.
        /// </summary>
        internal bool UnicodeMapRequired
        {
            get
            {
                return enableComplexScripts;
            }
        }

        /// <summary>
        /// Builds the tag list anew on every call from the current flags. The HashSet keeps each
        /// tag once, and the array follows the set's enumeration order, so callers should not rely
        /// on the order of the result.
        /// </summary>
        internal int[] Process()
        {
            HashSet<int> tables = new HashSet<int>();

            // The five color tags depend on this flag alone and are added whatever the other
            // options are.
            if (enableColorGlyphs == true)
            {
                tables.Add(1129333068); // CPAL
                tables.Add(1129270354); // COLR
                tables.Add(1128418371); // CBLC
                tables.Add(1128416340); // CBDT
                tables.Add(1398163232); // SVG
            }

            // Any one of these five features is enough to require the GSUB tag.
            bool substitutionRequired = (enableVerticalGlyphs || enableSmallCapsForUppercase || enableSmallCapsForLowercase || enableOldStyleFigures || enableStandardLigatures);

            bool positioningRequired = false;
            bool definitionRequired = false;

            // Complex scripts also need substitution, so after this line substitutionRequired is
            // true whenever enableComplexScripts is.
            substitutionRequired = (substitutionRequired || enableComplexScripts);

            // Because of the line above, both values assigned here are always true. GDEF, GPOS and
            // kern are therefore added exactly when complex scripts are on, and never for the
            // other features alone.
            if (enableComplexScripts == true)
            {
                positioningRequired = substitutionRequired;
                definitionRequired = substitutionRequired;
            }

            if (definitionRequired == true)
            {
                tables.Add(1195656518); // GDEF
            }

            if (substitutionRequired == true)
            {
                tables.Add(1196643650); // GSUB
            }

            // Example: with only ligatures on, the result holds just GSUB. With complex scripts on
            // and color off, it holds GDEF, GSUB, GPOS and kern (four entries). Turning color on
            // as well makes nine.
            if (positioningRequired == true)
            {
                tables.Add(1196445523); // GPOS
                tables.Add(1801810542); // kern
            }

            // The array is sized from Count, so it has no unused slots.
            int[] result = new int[tables.Count];
            tables.CopyTo(result, 0);

            return result;
        }
    }
}
