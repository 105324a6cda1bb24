/*
 * Bundles state that other code reads and replaces through properties: a formatter, a stream, a
 * security handler, a fixed length, a table of long offsets, a current id and a flag set once at
 * construction. WriteXref grows the offset table so that a given id can index it.
 */
using System; 
using MivaFen.Core;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Win
{
    internal class ContextDictionary
    {
        #region Private Fields

        private PdfStandardFormatter mBuffer;
        private int mLength;
        private System.IO.Stream mStream;
        private PdfSecurityHandler mHandler;
        private long[] mOffsets;
        private long mId;
        private bool mIsDisposed;

        #endregion

        /// <summary>
        /// The fourth argument is stored as-is and is what IsDisposed later returns; nothing in
        /// this class changes it afterwards.
        /// </summary>
        internal ContextDictionary(int length, System.IO.Stream stream, PdfSecurityHandler handler, bool isFilled)
        {
            mLength = length;
            mStream = stream;
            mIsDisposed = isFilled;
            mHandler = handler;
        }

        #region Internal Properties

        internal PdfStandardFormatter Buffer
        {
            get { return mBuffer; }
            set { mBuffer = value; }
        }

        internal int Length
        {
            get { return mLength; }
        }

        internal System.IO.Stream Stream
        {
            get { return mStream; }
        }

        internal PdfSecurityHandler Handler
        {
            get { return mHandler; }
            set { mHandler = value; }
        }

        internal long[] Offsets
        {
            get { return mOffsets; }
            set { mOffsets = value; }
        }

        internal long ID
        {
            get { return mId; }
            set { mId = value; }
        }

        internal bool IsDisposed
        {
            get { return mIsDisposed; }
        }
        #endregion

        /// <summary>
        /// Array.Resize keeps existing entries and creates the array if it is null, so id 7 gives
        /// eight slots, indexes 0 to 7; a smaller id drops the entries above it.
        /// </summary>
        internal void WriteXref(long id)
        {
            Array.Resize(ref mOffsets, (int)(id + 1));
        }
    }
}
