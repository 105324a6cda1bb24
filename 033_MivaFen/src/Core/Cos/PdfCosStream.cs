/*
 * Holds a PDF stream object: dictionary entries come from the base container, and the raw,
 * still-encoded bytes sit in internalStream. DecodedStream clones that raw stream and hands it to
 * Filter.UnregisterClient together with the filter and parameter arrays that
 * Filter.ConnectDatabase fills. SetStreamContent stores the /Filter name and the matching encoded
 * bytes together. Saving goes SelectView → WriteNoCheck, which writes the object header, the
 * dictionary, the optional stream section and "endobj" to context.RemoveProject in that order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core.Filters;
using System.Globalization;
using MivaFen.Uwp;
using MivaFen;
using System;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents PDF COS object that has stream associated with it.
	/// </summary>
	public class PdfCosStream : PdfCosDictionaryContainer
    {
        private bool firstFlag;
        private bool secondFlag;
        /// <summary>
        /// When true, DecodedStream decodes from the raw stream's current position and writes the
        /// final position back to it; when false, decoding always starts at 0.
        /// </summary>
        private bool preservePosition;
        private long storedValue;
        private PdfStream internalStream;
        
        /// <summary>
        /// Initializes a new instance of the PdfCosStream class with the default environment.
        /// </summary>
        public PdfCosStream() { }
        internal PdfCosStream(Dictionary<PdfCosName, PdfCosObject> items) : base(items) { }
		internal bool TestDevice { get { return this.firstFlag; } set { this.firstFlag = value; } }
		internal bool TestServer { get { return this.secondFlag; } set { this.secondFlag = value; } }
		internal bool DetachDeployment { get { return this.preservePosition; } set { this.preservePosition = value; } }
		internal long ExtractPath { get { return this.storedValue; } set { this.storedValue = value; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
        public PdfStream InternalStream { get { return this.internalStream; } set { this.internalStream = value; } }

        /// <summary>
        /// Gets the decoded stream associated with the PDF COS object.
        /// </summary>
        public PdfStream DecodedStream
        {
            // Works on a clone, so decoding does not move internalStream unless preservePosition
            // copies the position back afterwards.
            get
            {
                if (this.internalStream == null) { return null; }
                PdfStream source = this.internalStream.Clone();
                if (!this.preservePosition) { source.Position = 0; }
                PdfCosArray filters = new PdfCosArray();
                PdfCosArray decodeParams = new PdfCosArray();
                // Fills both empty arrays for this object before decoding; the filled arrays are
                // then passed to Filter.UnregisterClient.
                Filter.ConnectDatabase(this, filters, decodeParams);
                if (this.preservePosition) { source.Position = this.internalStream.Position; }
                PdfStream decoded = Filter.UnregisterClient(source, filters, decodeParams, this.preservePosition);
                if (this.preservePosition) { this.internalStream.Position = source.Position; }
                return decoded;
            }
        }

        /// <summary>
        /// Gets or sets the PDF COS object's stream value as a byte array.
        /// </summary>
        public byte[] Stream
        {
            get { if (this.internalStream == null) { return null; } return (this.internalStream as PdfBlockStream).ToArray(); }
            // A non-null array is copied into a fresh PdfBlockStream, replacing any previous
            // stream; null removes the stream.
            set
            {
                if (value != null)
                {
                    this.internalStream = new PdfBlockStream();
                    this.internalStream.Write(value, 0, value.Length);
                }
                else { this.internalStream = null; }
            }
        }

        /// <summary>
        /// Sets PDF COS object stream content and filter.
        /// </summary>
        /// <param name="sourceStream">Source stream which will be set as contents of the PDF COS object's stream.</param>
        /// <param name="pdfFilter">PDF filter for encoding source stream.</param>
        public void SetStreamContent(System.IO.Stream sourceStream, PdfFilterType pdfFilter)
        {
            if (sourceStream == null) { throw new System.ArgumentNullException("sourceStream"); }
            // Only FlateDecode and LZWDecode are handled; any other value leaves both the /Filter
            // entry and the stream unchanged.
            switch (pdfFilter)
            {
                case PdfFilterType.FlateDecode:
                    {
                        this[PdfNames.Filter] = PdfNames.FlateDecode;
                        this.InternalStream = Filter.Allocate(sourceStream);
                        break;
                    }
                case PdfFilterType.LZWDecode:
                    {
                        this[PdfNames.Filter] = PdfNames.LZWDecode;
                        LzwFilter filter = new LzwFilter(new PdfCosDictionary());
                        PdfBlockStream encoded = new PdfBlockStream();
                        filter.Encode(sourceStream, encoded);
                        this.InternalStream = encoded;
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns a string that represents this COS stream object.
        /// </summary>
        /// <returns>A string that represents this COS stream object.</returns>
        public override string ToString()
        {
            // The stream body is shown only as "..." and is not read, so this string never
            // contains the stream bytes.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                 "{0} {1} obj\r\n{2}\r\nstream\r\n...\r\nendstream\r\nendobj", 
                                        this.RemoveDomain, this.SequenceNumber, base.ToString());
        }

        internal override void SelectView(GroupSet context, long objectNumber)
        {
            // WriteNoCheck copies context.Allocate into saveContextID, so a second call within the
            // same save context writes nothing.
            if (this.IncreaseAssistant || (!context.BatchBuildDrive || this.EnableProject != this.RemoveDomain))  { if (context.Allocate != this.saveContextID) { this.WriteNoCheck(context, objectNumber); } }
        }
        
        /// <summary>
        /// Writes the PDF COS stream object to the save context.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            GroupSet context = saveContextObj as GroupSet;
            this.saveContextID = context.Allocate; PdfStream data = this.internalStream;
            if (data != null)
            {
                // The encrypted result is kept only in the local data; the internalStream field is
                // not reassigned.
                if (!(context.ClearStub is FileInfo)) { data = data.Encrypt(context.ClearStub, (int)this.RemoveDomain, 0); }
                // /Length is set to the size of the bytes actually written, after any encryption,
                // and before ToggleMethod runs.
                this["/Length"] = new PdfCosNumber(data.Length);
            }
			// Records where this object starts in the output, keyed by RemoveDomain.
			context.SelectBitmap[this.RemoveDomain] = context.RemoveProject.Position;
			ControlFactory.ToggleView(context.RemoveProject, this.RemoveDomain);
            context.RemoveProject.Write(PdfCosObject.currentCaption, 0, PdfCosObject.currentGenerator);
            this.ToggleMethod(context, this.RemoveDomain);
            if (data != null)
            {
                context.RemoveProject.Write(PdfCosObject.outputMap, 0, PdfCosObject.cancelInstance);
                // For an empty stream the cursor steps back over the final "\n" of "\nstream\n".
                // "\nendstream" then overwrites it, giving "\nstream\nendstream" rather than a
                // blank line between the two keywords.
                if (data.Length > 0)  { data.WriteTo(context.RemoveProject); }
                else { var position = context.RemoveProject.Seek(-1, System.IO.SeekOrigin.Current); }
                context.RemoveProject.Write(PdfCosObject.logLength, 0, PdfCosObject.optionsID);
			}
            context.RemoveProject.Write(PdfCosObject.userDataHandle, 0, PdfCosObject.propStoreCount);
        }

        /// <summary>
        /// Fails when either stream is missing or the raw lengths differ. The bytes themselves are
        /// not compared here; the base comparison decides the rest.
        /// </summary>
        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosStream other = objectToMatch as PdfCosStream;
            if (other == null) { return false; }
            if (other.InternalStream != null && this.InternalStream != null)
            {
                if (other.InternalStream.Length != this.InternalStream.Length) { return false; }
            }
            else { return false; }
            return base.IsLogicalMatch(objectToMatch);
        }
    }
}
