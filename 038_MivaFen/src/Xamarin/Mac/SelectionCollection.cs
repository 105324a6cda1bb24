/*
 * Collects bytes in a 64 KiB array (65536 bytes, with the capacity kept in queryHeader) and writes
 * them to the wrapped stream on demand.
 */
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    internal class SelectionCollection
    {
        internal SelectionCollection(Stream stream)
        {
            m_stream = stream;
            queryHeader = 64 * 1024;
            addressInstance = new byte[queryHeader];
            currentCategory = 0;
            urlHandle = 0;
        }

        internal byte[] addressInstance;
        internal int queryHeader;
        internal int currentCategory;
        internal int urlHandle;

        private Stream m_stream;

        /// <summary>
        /// Writes the first urlHandle bytes and then resets both counters; does nothing when
        /// urlHandle is 0, and returns true every time.
        /// </summary>
        internal bool ChangeNode()
        {
            if (urlHandle > 0)
            {
                m_stream.Write(addressInstance, 0, urlHandle);

                urlHandle = 0;
                currentCategory = 0;
            }
            return true;
        }
    }
}
