using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Carries the output stream, security handler and per-object byte offsets while a file is
    /// written.
    /// </summary>
    internal class PdfWriteContext
    {
        private PdfStandardFormatter formatter;
        private int handlerIndex;
        private Stream stream;
        private PdfSecurityHandler securityHandler;

        private long[] objectPositions;
        /// <summary>
        /// Largest object number written so far.
        /// </summary>
        private long maxPosition = 0;

        private bool enableObjectCompression;
        internal PdfWriteContext(int handlerIndex, Stream memoryStream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            this.handlerIndex = handlerIndex;
            this.stream = memoryStream;
            this.enableObjectCompression = enableObjectCompression;
            this.securityHandler = securityHandler;
        }

        /// <summary>
        /// Gets or sets standard formatter.
        /// </summary>
        internal PdfStandardFormatter Formatter { get { return this.formatter; } set { this.formatter = value; } }

        /// <summary>
        /// Gets handler index.
        /// </summary>
        internal int HandlerIndex { get { return this.handlerIndex; } }

        /// <summary>
        /// Gets memory stream.
        /// </summary>
        internal Stream OutputStream { get { return this.stream; } }

        /// <summary>
        /// Gets or sets security handler.
        /// </summary>
        internal PdfSecurityHandler SecurityHandler { get { return this.securityHandler; } set { this.securityHandler = value; } }

        /// <summary>
        /// Gets or sets object positions.
        /// </summary>
        internal long[] ObjectPositions { get { return this.objectPositions; } set { this.objectPositions = value; } }

        /// <summary>
        /// Gets or sets maximal position.
        /// </summary>
        internal long MaxPosition { get { return this.maxPosition; } set { this.maxPosition = value; } }

        /// <summary>
        /// Gets a value, which indicates whether object compression is enabled.
        /// </summary>
        internal bool EnableCompression { get { return this.enableObjectCompression; } }

        /// <summary>
        /// Resizes the object position array to hold the given capacity.
        /// </summary>
        /// <param name="capacity">
        /// Capacity.
        /// </param>
        internal void EnsureCapacity(long capacity)
        {
            // Index i holds the offset of object i, so capacity + 1 slots are allocated; existing
            // offsets are kept. Capacity must fit in an int.
            Array.Resize<long>(ref this.objectPositions, (int)(capacity + 1));
        }
    }
}
