/*
 * Collects bytes for a Stream in a 65536-byte array, where containerHeader counts the filled
 * bytes. InsertOutline writes that many bytes to the stream and resets both counters to zero.
 */
using System.IO;

namespace MivaFen.Win
{
	internal class BookmarkDesigner
    {
		internal byte[] reasonSet = default;
        internal int wrapperSet = default;
        internal int queryID = default;
        internal int containerHeader = default;

        private readonly Stream _stream = default;

        internal BookmarkDesigner(Stream stream)
        {
            _stream = stream;
            wrapperSet = 65536;
            this.reasonSet = new byte[wrapperSet];
            queryID = 0;
            containerHeader = 0;
        }

        internal bool InsertOutline()
        {
            // An empty buffer skips the write, and the method returns true either way.
            if (containerHeader > 0)
            {
                _stream.Write(reasonSet, 0, containerHeader);
                containerHeader = 0;
                queryID = 0;
            }
            return true;
        }

    }
}
