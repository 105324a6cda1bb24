/*
 * An encoding that maps nothing: it ignores registrations, and each lookup or conversion returns a
 * fixed result no matter what input it gets.
 */
using System.Runtime.ExceptionServices;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents null font encoding.
    /// </summary>
    internal class StoreScope : PdfEncoding
    {
        /// <summary>
        /// Create a new instance of the StoreScope class.
        /// </summary>
        public StoreScope()
        {
        }

        /// <summary>
        /// Ignores the code and name it is given, so later lookups still find nothing.
        /// </summary>
        internal override void ReduceIcon(int versionCache, string currentHandler)
        {
        }

        internal override int CloneDomain(char versionCache)
        {
            // Every character gets -1, so no character ever resolves to a code.
            return -1;
        }

        internal override char[] SplitXmlFile(int versionCache)
        {
            return null;
        }

        internal override byte[] UncheckPane(string versionCache)
        {
            // Conversions return null rather than an empty array or string, so callers must check
            // for null before using a result.
            return null;
        }

        internal override int UncheckPane(string versionCache, byte[] currentHandler, int activeTimer)
        {
            // Writes nothing into the buffer and reports 0 bytes.
            return 0;
        }

        internal override string SortResource(byte[] versionCache, int currentHandler, int activeTimer)
        {
            return null;
        }
    }
}
