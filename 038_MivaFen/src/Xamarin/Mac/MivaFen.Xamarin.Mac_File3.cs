/*
 * Holds the reading state for one numbered object: its number, its source stream, a security
 * handler, a formatter, and a growable array of positions together with the last position. The
 * constructor fixes the object number, the stream, the handler and the seekable flag. The
 * formatter, the positions and the last position are set afterwards through properties.
 */
using System.IO;
using MivaFen.Core.Security;
using MivaFen.Standards;


namespace MivaFen.Xamarin.Mac
{
    class TextFileDictionary
    {
        PdfStandardFormatter standardFormatter;

        int objectNumber;

        Stream sourceStream;

        PdfSecurityHandler securityHandler;

        long[] positions;
        long lastPosition;

        bool seekableStream;

        internal TextFileDictionary(int objNumber, Stream source, PdfSecurityHandler securityHandler, bool canUseFilterFactory)
        {
            this.objectNumber = objNumber;

            this.sourceStream = source;

            // The seekable flag comes from the canUseFilterFactory argument and has no setter, so
            // it cannot change after construction.
            this.seekableStream = canUseFilterFactory;

            this.securityHandler = securityHandler;
        }

        internal PdfStandardFormatter StandardFormatter
        {
            get { return standardFormatter; }
            set { standardFormatter = value; }
        }

        internal int ObjectNumber { get { return objectNumber; } }

        internal Stream SourceStream { get { return sourceStream; } }

        internal PdfSecurityHandler SecurityHandler
        {
            get { return securityHandler; }
            set { securityHandler = value; }
        }

        internal long[] Positions
        {
            get { return positions; }
            set { positions = value; }
        }

        internal long LastPosition
        {
            get { return lastPosition; }
            set { lastPosition = value; }
        }

        internal bool SeekableStream
        {
            get { return seekableStream; }
        }

        /// <summary>
        /// Array.Resize keeps the existing entries and allocates a new array when positions is
        /// null. Asking for size + 1 slots lets index size itself be stored, so a size of 5 gives
        /// indices 0 to 5.
        /// </summary>
        internal void ResizePositionList(long size)
        {
            System.Array.Resize(ref positions, (int)(size + 1));
        }
    }
}
