using System.Collections.Generic;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// Caches PdfCosNumber values in the internal buffer. Used for conservation of heap memory.
    /// </summary>
    internal class QueueSetAddinService
    {
        /// <summary>
        /// A process-wide cache shared by every caller; entries are never removed.
        /// </summary>
        private static Dictionary<double, PdfCosNumber> uriHeader;

        /// <summary>
        /// Static QueueSetAddinService constructor.
        /// </summary>
        static QueueSetAddinService()
        {
            uriHeader = new Dictionary<double, PdfCosNumber>();
        }

        /// <summary>
        /// QueueSetAddinService constructor.
        /// </summary>
        private QueueSetAddinService()
        {

        }

        /// <summary>
        /// Creates new instance of PdfCosNumber (if necessary) and adds it to the cache.
        /// </summary>
        /// <param name="uriHeader">Double value of a cos number.</param>
        /// <returns>Returns PdfCosNumber instance.</returns>
        internal static PdfCosNumber EditPlugin(double uriHeader)
        {
            PdfCosNumber result = null;

            // Equal doubles share one instance, so the returned object must not be changed by
            // callers.
            if (QueueSetAddinService.uriHeader.ContainsKey(uriHeader))
            {
                result = QueueSetAddinService.uriHeader[uriHeader];
            }
            else
            {
                result = new PdfCosNumber(uriHeader);
                QueueSetAddinService.uriHeader[uriHeader] = result;
            }

            return result;
        }
    }
}
