/*
 * Copies the numeric entries of a PDF COS array into a plain .NET array, either truncated to int
 * or kept as double. Both methods are stateless and read the source by index, so the result
 * matches it in length and order.
 */
using MivaFen.Core.Cos;


namespace MivaFen.Render.Xamarin.iOS
{
    internal class EditorContext
    {
        public EditorContext()
        {

        }

        internal static int[] CheckClient(PdfCosArray wrapperHeader)
        {
            var traceFrame = new int[wrapperHeader.Length];
            for (var i = 0; i < traceFrame.Length; i++)
            {
                var device = wrapperHeader[i] as PdfCosNumber;
                // The cast truncates toward zero, so 2.7 becomes 2 and -1.5 becomes -1.
                traceFrame[i] = (int)device.Value;
            }

            return traceFrame;
        }

        internal static double[] AttachDevice(PdfCosArray wrapperHeader)
        {
            if(wrapperHeader != null) { 
                double[] numericFrame = new double[wrapperHeader.Length];
                for (int i = 0; i < numericFrame.Length; i++)
                {
                    var sentinelClient = wrapperHeader[i] as PdfCosNumber;
                    numericFrame[i] = sentinelClient.Value;
                }

                return numericFrame;
            }
            else
            {
                // A null array yields an empty result instead of null, so callers can iterate it
                // without a null check.
                return new double[0];
            }
            
        }
    }
}
