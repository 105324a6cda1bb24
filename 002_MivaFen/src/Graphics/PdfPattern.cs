/*
 * Defines the abstract base for pattern objects and rebuilds a pattern from a parsed dictionary.
 * FromCosDictionary reads PatternType: type 1 wraps the dictionary as a form XObject cell and
 * picks a colored or uncolored tiling pattern by PaintType, while type 2 wraps its Shading entry
 * in a shading pattern. Subclasses override PatternDictionary to expose the dictionary they write
 * into.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Serves as the base class for all pattern types.
    /// </summary>
    public abstract class PdfPattern
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPattern"/> class.
        /// </summary>
        protected PdfPattern()
        {
        }

        internal virtual PdfCosDictionaryContainer PatternDictionary
        {
            // The base has no dictionary, so subclasses must override this to supply one.
            get { return null; }
        }

        internal static PdfPattern FromCosDictionary(MivaFen.Core.Cos.PdfCosDictionary patternObject)
        {
            PdfPattern pattern = null;

            switch (patternObject.GetKeyValueAsInteger(PdfNames.PatternType, 0))
            {
                case 1:
                    // A tiling pattern dictionary is also the cell's content stream, so it is
                    // wrapped as a form XObject.
                    PdfFormXObject patternCell = new PdfFormXObject(patternObject as PdfCosStream);
                    int paintType = patternObject.GetKeyValueAsInteger(PdfNames.PaintType, 0);

                    switch (paintType)
                    {
                        case 1:
                            // The 1 by 1 size only seeds a placeholder cell; the next line
                            // replaces it, so size and step values come from the parsed cell.
                            pattern = new PdfColoredTilingPattern(1, 1);
                            ((PdfColoredTilingPattern)pattern).PatternContainer = patternCell;
                            break;
                        case 2:
                            pattern = new PdfUncoloredTilingPattern(1, 1);
                            ((PdfUncoloredTilingPattern)pattern).PatternContainer = patternCell;
                            break;
                    }
                    // Any other PaintType, including a missing one read as 0, leaves pattern null.
                    break;
                case 2:
                    PdfCosDictionary shadingDictionary = patternObject[PdfNames.Shading] as PdfCosDictionary;
                    if (shadingDictionary != null)
                    {
                        pattern = new PdfShadingPattern(PdfShading.CreateShading(shadingDictionary));
                    }
                    break;
            }

            // Null for an unknown or missing PatternType, or for type 2 without a Shading
            // dictionary.
            return pattern;
        }
    }
}
