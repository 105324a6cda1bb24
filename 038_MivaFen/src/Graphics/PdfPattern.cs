/*
 * Builds a pattern object from a PDF pattern dictionary. PatternType 1 becomes a colored or
 * uncolored tiling pattern depending on PaintType, and PatternType 2 becomes a shading pattern.
 * JoinPlugin returns null for a null dictionary, for any other pattern or paint type, and for a
 * shading pattern without a Shading dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Abstract base class for specific patterns.
    /// </summary>
    public abstract class PdfPattern
    {
        protected PdfPattern()
        {
        }

        /// <summary>
        /// The base class returns null; a subclass can override this to supply its own container.
        /// </summary>
        internal virtual PdfCosDictionaryContainer ExtractWindow
        {
            get
            {
                return null;
            }
        }

        internal static PdfPattern JoinPlugin(PdfCosDictionary patternDictionary)
        {
            PdfPattern pattern = null;
            
            if (patternDictionary != null)
            {
                switch (patternDictionary.OrderStub(Core.PdfNames.PatternType, 0))
                {
                    // tile pattern
                    case 1:
                        // The dictionary is cast to a stream, so a non-stream dictionary passes
                        // null to PdfFormXObject.
                        PdfFormXObject stream = new PdfFormXObject(patternDictionary as PdfCosStream);

                        switch (patternDictionary.OrderStub(MivaFen.Core.PdfNames.PaintType, 0))
                        {
                            // colored
                            case 1:
                                // The 1 by 1 size only satisfies the constructor. The container it
                                // builds is replaced at once by the stream read from the document.
                                pattern = new PdfColoredTilingPattern(1, 1);
                                (pattern as PdfColoredTilingPattern).PatternContainer = stream;
                                break;

                            // uncolored
                            case 2:
                                pattern = new PdfUncoloredTilingPattern(1, 1);
                                (pattern as PdfUncoloredTilingPattern).PatternContainer = stream;
                                break;
                        }

                        break;

                    // shading pattern
                    case 2:

                        PdfCosDictionary shading = patternDictionary[PdfNames.Shading] as PdfCosDictionary;

                        if (shading != null)
                        {
                            // The Shading dictionary is turned into a shading object by
                            // ConnectActivity before it is wrapped.
                            pattern = new PdfShadingPattern(PdfShading.ConnectActivity(shading));
                        }

                        break;
                }
            }

            return pattern;
        }
    }
}
