/*
 * Turns a pattern dictionary read from a PDF into a pattern object, choosing the subclass from its
 * PatternType entry and, for tiling patterns, its PaintType entry. Tiling patterns wrap the
 * dictionary itself as a form XObject, and shading patterns wrap its Shading sub-dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Class implements PdfPattern.
    /// </summary>
    public abstract class PdfPattern
    {
        /// <summary>
        /// PdfPattern constructor.
        /// </summary>
        protected PdfPattern()
        {

        }

        /// <summary>
        /// The base returns null; tiling patterns override this to return their form's dictionary.
        /// </summary>
        internal virtual PdfCosDictionaryContainer RegisterClient
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null for a null dictionary, a missing or unknown PatternType (read as 0), a
        /// PaintType other than 1 or 2, or a missing Shading entry.
        /// </summary>
        internal static PdfPattern OrderDockingPane(PdfCosDictionary patternDictionary)
        {
            PdfPattern pdfPattern = null;

            if (patternDictionary != null)
            {
                int patternType = patternDictionary.SplitCommand(PdfNames.PatternType, 0);

                switch (patternType)
                {
	                case 1:
	                    {
	                        var formXObject = new PdfFormXObject(patternDictionary as PdfCosStream);
	                        int paintType = patternDictionary.SplitCommand(PdfNames.PaintType, 0);
	
	                        switch (paintType)
	                        {
	                            case 1:
	                                // Assigning PatternContainer replaces the form the constructor
	                                // built, so the 1 by 1 size never reaches the result.
	                                pdfPattern = new PdfColoredTilingPattern(1, 1) {PatternContainer = formXObject};
	                                break;
	                            case 2:
	                                pdfPattern = new PdfUncoloredTilingPattern(1, 1) {PatternContainer = formXObject};
	                                break;
	                        }
	
	                        break;
	                    }

                    case 2:
                        {
                            var shading = patternDictionary[PdfNames.Shading] as PdfCosDictionary;

                            if (shading != null)
                            {
                                pdfPattern = new PdfShadingPattern(PdfShading.FindTemplate(shading));
                            }

                            break;
                        }
                }
            }

            return pdfPattern;
        }
    }
}
