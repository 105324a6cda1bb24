/*
 * Base for pattern wrappers, with a factory that reads a pattern dictionary and builds the
 * matching subclass. PatternType 1 is wrapped as a form XObject and handed to a colored or
 * uncolored tiling pattern according to PaintType. PatternType 2 wraps its Shading dictionary in a
 * shading pattern. Any other type, an unknown paint type or a missing shading yields null.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public abstract class PdfPattern
    {
        #region initialization
        protected PdfPattern()
        {
        }
        #endregion

        #region properties

        /// <summary>
        /// Subclasses that own a pattern dictionary override this, and the base returns null.
        /// </summary>
        internal virtual PdfCosDictionaryContainer PatternDictionary
        {
            get
            {
                return null;
            }
        }

        #endregion properties

        #region methods

        internal static PdfPattern FromCosPattern(PdfCosDictionary cosPattern)
        {
            PdfPattern pattern = null;
            int patternType = cosPattern.ListActivator(PdfNames.PatternType, 0);
            switch (patternType)
            {
                case 1: //Tiling pattern
                    // The cast to a stream is needed because tiling patterns carry their cell
                    // content as a stream; a plain dictionary gives null here.
                    PdfFormXObject pageContentStream = new PdfFormXObject((cosPattern as PdfCosStream));                    
                    switch (cosPattern.ListActivator(PdfNames.PaintType, 0))
                    {
                        case 1: // colored
                            pattern = new PdfColoredTilingPattern(1, 1);
                            (pattern as PdfColoredTilingPattern).PatternContainer = pageContentStream;
                            break;

                        case 2: // uncolored
                            pattern = new PdfUncoloredTilingPattern(1, 1);
                            (pattern as PdfUncoloredTilingPattern).PatternContainer = pageContentStream;
                            break;
                    }
                    break;

                case 2: //Shading pattern
                    PdfCosDictionary cosShading = cosPattern[PdfNames.Shading] as PdfCosDictionary;
                    if (cosShading != null)
                    {
                        pattern = new PdfShadingPattern(PdfShading.SplitBookmark(cosShading));
                    }
                    break;
            }
            return pattern;
        }

        #endregion methods
    }
}
