/*
 * Builds PdfPattern objects from parsed pattern dictionaries. ToggleView picks the subclass by
 * /PatternType: 1 gives a tiling pattern whose /PaintType chooses colored or uncolored, 2 gives a
 * shading pattern built from the /Shading entry. Any other input yields null.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a pattern.
    /// </summary>
    public abstract class PdfPattern
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPattern"/> class.
        /// </summary>
        protected PdfPattern()
        {
        }

        /// <summary>
        /// The base returns null; the tiling and shading subclasses override it to return the
        /// dictionary they write into.
        /// </summary>
        internal virtual PdfCosDictionaryContainer EnableClient
        {
            get
            {
                return null;
            }
        }

        internal static PdfPattern ToggleView(PdfCosDictionary patternDictionary)
        {
            const int kPatternTypeTiling = 1;
            const int kPatternTypeShading = 2;

            PdfPattern result = null;

            if (patternDictionary != null)
            {
                int patternType = patternDictionary.HideIcon(PdfNames.PatternType, 0);

                //Type=/Pattern, PatternType= 1 (Tiling pattern) or 2 (Shading pattern). Shading patterns are stream objects.

                switch (patternType)
                {
                    case kPatternTypeTiling:
                        PdfFormXObject pdfFormXObject = new PdfFormXObject(patternDictionary as PdfCosStream);
                        int paintType = patternDictionary.HideIcon(PdfNames.PaintType, 0);

                        switch (paintType)
                        {
                            //Colored tiling pattern when PaintType is 1
                            case 1:
                                // The 1 by 1 cell is only for the constructor; assigning
                                // PatternContainer replaces the container it built, so cell size,
                                // steps and paint type come from the parsed dictionary.
                                result = new PdfColoredTilingPattern(1, 1);
                                (result as PdfColoredTilingPattern).PatternContainer = pdfFormXObject;

                                break;
                            //Uncolored tiling pattern when PaintType is 2
                            case 2:
                                result = new PdfUncoloredTilingPattern(1, 1);
                                (result as PdfUncoloredTilingPattern).PatternContainer = pdfFormXObject;

                                break;
                            // A /PaintType other than 1 or 2 leaves result null.
                            default:
                                break;
                        }
                        break;
                    case kPatternTypeShading:
                        PdfCosDictionary shadingDictionary = patternDictionary[PdfNames.Shading] as PdfCosDictionary;
                        if (shadingDictionary != null)
                        {
                            // The new pattern builds its own dictionary with /Type and
                            // /PatternType 2 and takes only the shading from the parsed one.
                            result = new PdfShadingPattern(PdfShading.ExtractResource(shadingDictionary));
                        }
                        break;

                    default:
                        //Invalid pattern type
                        break;
                }
            }

            return result;
        }
    }
}
