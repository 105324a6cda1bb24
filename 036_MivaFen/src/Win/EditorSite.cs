using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	/// <summary>
	/// Represents Stream Cos Object.
	/// </summary>
	internal class EditorSite : PdfCosStream
	{
		#region Variables

		/// <summary>
		/// Stream.
		/// </summary>
		protected Stream currentQuery;

		/// <summary>
		/// Value indicating whether to dispose the stream.
		/// </summary>
		private bool shouldDisposeStream;

		/// <summary>
		/// Callback that writes the stream data.
		/// </summary>
		internal PartitionTree pathInitialized;

		#endregion

		#region Initialization

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorSite"/> class.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="disposeStream">Value indicating whether to dispose the stream.</param>
		internal EditorSite(Stream stream, bool disposeStream)
			: base()
		{
			this.currentQuery = stream;
			this.shouldDisposeStream = disposeStream;

			// The Length entry is a placeholder number in a container; the real byte count is
			// filled in only after the data has been written.
			var streamLength = new OptionsDesigner(new PdfCosNumber());
			this[PdfNames.Length] = streamLength;
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// Gets or sets a value indicating whether to dispose the stream.
		/// </summary>
		internal bool DeleteRegistry
		{
			get
			{
				return this.shouldDisposeStream;
			}

			set
			{
				this.shouldDisposeStream = value;
			}
		}
		#endregion

		#region Internal Methods

		public override string ToString()
		{
			// Composes the string from the object number, the sequence number and the base text,
			// formatted with invariant culture.
			return string.Format(CultureInfo.InvariantCulture, DeploymentList.DeleteControl(537551), this.DisableFile, this.SequenceNumber, base.ToString());
		}
		/// <summary>
		/// Called when this cos object is about to write in writer.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="objectNumber">The object number.</param>
        internal override void HideRegistry(BookmarkTree writer, long objectNumber)
        {
            // Skips writing when this save context has already written the object, so a stream
            // shared by several references is written once per save.
            if (this.InsertDeployment || !writer.EnableWindow)
            {
                if (writer.EnableEmulator != this.saveContextID)
                {
                    this.WriteNoCheck(writer, objectNumber);
                }
            }
        }

		/// <summary>
		/// Called when this cos object is about to write in writer.
		/// </summary>
		/// <param name="saveContextObj">The writer.</param>
		/// <param name="objectNumber">The object number.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			var writer = saveContextObj as BookmarkTree;
			// Recorded first so that HideRegistry recognizes this object as already written for
			// the same save context.
			this.saveContextID = writer.EnableEmulator;

			// object offset
			writer.DeployDirectory[this.DisableFile] = writer.CloseTextFile.Position;
			Disk.JoinIcon(writer.CloseTextFile, new long[] { this.DisableFile });

			// object line
			writer.CloseTextFile.Write(PdfCosObject.urlCache, 0, PdfCosObject.messageDisposed);
			this.SelectEditor(writer, this.DisableFile);

			// stream line
			writer.CloseTextFile.Write(PdfCosObject.containerHeader, 0, PdfCosObject.nextQuery);
			// Length counts only the bytes produced by the callback, between the stream and
			// endstream keywords.
			var streamDataStart = writer.CloseTextFile.Position;

			// Without a callback the stream is empty and Length ends up as zero.
			if (this.pathInitialized != null)
			{
				this.pathInitialized(this.currentQuery, writer, this.DisableFile);
			}

			var streamDataEnd = writer.CloseTextFile.Position;

			writer.CloseTextFile.Write(PdfCosObject.reason, 0, PdfCosObject.parentPath);
			writer.CloseTextFile.Write(PdfCosObject.cancelID, 0, PdfCosObject.queryHeader);

			// length line
			((PdfCosNumber)((OptionsDesigner)this[PdfNames.Length]).OpenBookmark).Value = streamDataEnd - streamDataStart;

			// Disposes only when ownership was passed in; a second call would use a disposed
			// stream.
			if (this.shouldDisposeStream)
			{
				this.currentQuery.Dispose();
			}
		}

		#endregion
	}
}
