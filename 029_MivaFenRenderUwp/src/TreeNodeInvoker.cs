using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Provides helpers that convert arrays of PDF number objects to numeric arrays.
    /// </summary>
    internal class TreeNodeInvoker 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeInvoker"/> class.
        /// </summary>
        public TreeNodeInvoker()
        {
        }

        /// <summary>
        /// Converts the specified array of PDF numbers to an array of integers.
        /// </summary>
        /// <param name="timer">The array of PDF numbers.</param>
        /// <returns>The integer values of the array items.</returns>
        internal static int[] DisableNode(PdfCosArray timer)
        {
            // The result has one slot per array item, in the same order as the items.
            var visibility = new int[timer.Length];

            for (int i = 0; i < visibility.Length; i++)
            {
                var element = timer[i] as PdfCosNumber;
                // The cast truncates toward zero rather than rounding, so 2.7 becomes 2 and -2.7
                // becomes -2.
                visibility[i] = (int)element.Value;
            }

            return visibility;
        }

        /// <summary>
        /// Converts the specified array of PDF numbers to an array of doubles.
        /// </summary>
        /// <param name="timer">The array of PDF numbers.</param>
        /// <returns>The values of the array items, or an empty array when the array is null.</returns>
        internal static double[] ResolveControl(PdfCosArray timer)
        {
            // A missing array is accepted here, unlike the integer conversion, which reads the
            // length without checking for null.
            if (timer != null)
            {
                var start = new double[timer.Length];

                for (int i = 0; i < start.Length; i++)
                {
                    var element = timer[i] as PdfCosNumber;
                    start[i] = element.Value;
                }

                return start;
            }

            // A missing array yields an empty result rather than null, so callers can loop over it
            // directly.
            return new double[0];
            
        }
    }
}
