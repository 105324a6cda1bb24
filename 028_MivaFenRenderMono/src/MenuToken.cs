/*
 * Static helpers that copy the numbers in a COS array, in order, into a plain int or double array.
 */
namespace MivaFen.Render.Mono
{
    internal class MenuToken
    {
        public MenuToken()
        {
        }

        /// <summary>
        /// The int cast drops fractions toward zero, so 2.7 gives 2 and -2.7 gives -2; every
        /// element is expected to be a number, because the as-cast yields null for anything else.
        /// </summary>
        internal static int[] ReduceTreeNode(Core.Cos.PdfCosArray dataEnabled)
        {
            int[] iDst = new int[dataEnabled.Length];
            for (int i = 0; i < iDst.Length; i++) {
                Core.Cos.PdfCosNumber num = dataEnabled[i] as Core.Cos.PdfCosNumber;
                iDst[i] = (int)num.Value;
            }
            return iDst;
        }

        internal static double[] FreeRegistry(Core.Cos.PdfCosArray dataEnabled)
        {
            // A null array gives an empty result rather than an exception.
            if (dataEnabled != null) {
                double[] flDst = new double[dataEnabled.Length];
                for (int i = 0; i < flDst.Length; i++) {
                    Core.Cos.PdfCosNumber num = dataEnabled[i] as Core.Cos.PdfCosNumber;
                    flDst[i] = num.Value;
                }
                return flDst;
            } else {
                return new double[0];
            }
        }
    }
}
