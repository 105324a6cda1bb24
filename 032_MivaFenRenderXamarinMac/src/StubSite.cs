/*
 * Converts a PDF COS array of numbers into a plain int or double array, element by element; only
 * the double version accepts a null array, and it returns an empty one for it.
 */
using System;
using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
    class StubSite
    {
        public StubSite()
        {

        }

        internal static Int32[] GenerateContext(PdfCosArray idLength)
        {
            var xc = new int[idLength.Length];
            for (int i = 0; i < xc.Length; i++)
            {
                // Each element must be a PdfCosNumber, because `as` gives null for any other
                // object and the next line then reads Value from it.
                var density = idLength[i] as PdfCosNumber;
                xc[i] = (int)density.Value;
            }
            return xc;
        }

        internal static double[] QuoteXmlFile(PdfCosArray idLength) 
        {
            if (idLength != null)
            {
                var xc = new double[idLength.Length];
                for (int i = 0; i < xc.Length; i++)
                {
                    var density = idLength[i] as PdfCosNumber;
                    xc[i] = density.Value;
                }
                return xc;
            }

            return new double[0];
        }
    }
}
