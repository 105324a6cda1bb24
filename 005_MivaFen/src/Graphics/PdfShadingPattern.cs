/*
 * Wraps a PatternType 2 pattern dictionary that it owns and keeps the Shading and Matrix entries
 * in step with its typed properties. Setting Shading stores the shading's BuildPage object, and
 * setting Matrix writes the six matrix numbers. Assigning null to either property writes null into
 * its entry.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    public class PdfShadingPattern : PdfPattern
    {
        #region fields

        private PdfCosDictionaryContainer patternContainer;
        private PdfShading shading;

        #endregion fields

        #region initialization
        public PdfShadingPattern()
        {
            patternContainer = new PdfCosDictionaryContainer();
            patternContainer[PdfNames.Type] = PdfNames.Pattern;
            patternContainer[PdfNames.PatternType] = new PdfCosNumber(2); // Shading pattern
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so Type and PatternType exist before the
        /// Shading entry is added.
        /// </summary>
        public PdfShadingPattern(PdfShading shading)
            : this()
        {
            this.Shading = shading;
        }
        #endregion

        #region properties


        internal override PdfCosDictionaryContainer PatternDictionary
        {
            get
            {
                return (patternContainer);
            }
        }

        public PdfShading Shading
        {
            get
            {
                return (shading);
            }
            set
            {
                shading = value;

                if (shading != null)
                {
                    patternContainer[PdfNames.Shading] = shading.BuildPage;
                }
                else
                {
                    patternContainer[PdfNames.Shading] = null;
                }
            }
        }

        /// <summary>
        /// Each read builds a new PdfMatrix from the stored array, or returns null when the entry
        /// is missing or is not an array.
        /// </summary>
        public PdfMatrix Matrix
        {
            get
            {
                PdfMatrix matrix = null;
                PdfCosArray m = patternContainer[PdfNames.Matrix] as PdfCosArray;
                if (m != null)
                {
                    matrix = new PdfMatrix(m.PublishToolbox());
                }
                return (matrix);
            }
            set
            {
                PdfCosArray m = null;
                if (value != null)
                {
                    // Entries follow the PDF order a b c d e f; for example, a pure shift by (10,
                    // 20) is stored as [1 0 0 1 10 20].
                    m = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
                }

                patternContainer[PdfNames.Matrix] = m;
            }
        } 

        #endregion properties
    }
}
