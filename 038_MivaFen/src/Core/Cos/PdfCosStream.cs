using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using MivaFen.Core.Filters;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents PDF stream object (Table 4.13 PDF Reference 1.4). Stream is a sequence of characters contained in
	/// file. PDF objects may be represented as streams.
	/// </summary>
	public class PdfCosStream : PdfCosDictionaryContainer
	{
		bool unregisterAssembly;
		bool joinBitmap;
		bool isLoading;
		long increaseContext;

		PdfStream internalStream;

		/// <summary>
		/// Initializes new instance of PdfCosStream class.
		/// </summary>
		public PdfCosStream() : base()
		{

		}

		/// <summary>
		/// Initializes new instance of PdfCosStream class.
		/// </summary>
		/// <param name="dictionary">The dictionary.</param>
		internal PdfCosStream(System.Collections.Generic.Dictionary<PdfCosName, PdfCosObject> dictionary) : base(dictionary)
		{

		}

		internal bool UnregisterAssembly
		{
			get
			{
				return this.unregisterAssembly;
			}
			set
			{
				this.unregisterAssembly = value;
			}
		}

		internal bool JoinBitmap
		{
			get
			{
				return this.joinBitmap;
			}
			set
			{
				this.joinBitmap = value;
			}
		}

		internal bool CleanServer
		{
			get
			{
				return this.isLoading;
			}
			set
			{
				this.isLoading = value;
			}
		}

		internal long IncreaseContext
		{
			get
			{
				return this.increaseContext;
			}
			set
			{
				this.increaseContext = value;
			}
		}

		/// <summary>
		/// Represents a stream content.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream InternalStream
		{
			get
			{
				return this.internalStream;
			}
			set
			{
				this.internalStream = value;
			}
		}

		/// <summary>
		/// Returns decoded stream content.
		/// </summary>
		public PdfStream DecodedStream
		{
			get
			{
				if (this.internalStream == null)
					return null;

				// Works on a clone so that decoding leaves the stored stream intact. Only while
				// loading is the position carried over and written back afterwards.
				PdfStream stream = internalStream.Clone();

				// reset pos if not loading
				if (!(this.isLoading))
				{
					stream.Position = 0;
				}

				PdfCosArray filters = new PdfCosArray();
				PdfCosArray decodeParams = new PdfCosArray();

				// get filters and params
				Filter.GeneratePlugin(this, filters, decodeParams);

				// save pos again if loading
				if (this.isLoading)
				{
					stream.Position = internalStream.Position;
				}

				// While loading, decoding starts at the current position of the stored stream.
				// Otherwise it always starts at zero.
				PdfStream result = Filter.DetachQueue(stream, filters, decodeParams, this.isLoading);

				// save pos again if loading
				if (this.isLoading)
				{
					// Moves the stored stream past the bytes just consumed, so the next read while
					// loading goes on from there.
					internalStream.Position = stream.Position;
				}

				return result;
			}
		}

		/// <summary>
		/// Returns underlying stream.
		/// </summary>
		public byte[] Stream
		{
			get
			{
				if (this.internalStream == null)
					return null;

				// Assumes the content is a PdfBlockStream, such as the one the setter creates. Any
				// other PdfStream type makes the cast yield null.
				return (internalStream as PdfBlockStream).ToArray();
			}
			set
			{
				if (value != null)
				{
					this.internalStream = new PdfBlockStream();
					this.internalStream.Write(value, 0, value.Length);
				}
				else
				{
					this.internalStream = null;
				}
			}
		}

		/// <summary>
		/// Sets the stream content.
		/// </summary>
		/// <param name="sourceStream">The source stream.</param>
		/// <param name="pdfFilter">The PDF filter.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public void SetStreamContent(Stream sourceStream, Filters.PdfFilterType pdfFilter)
		{
			if (sourceStream == null)
			{
				throw new ArgumentNullException("sourceStream");
			}

			// Only Flate and LZW are handled. Any other filter type leaves both the dictionary and
			// the content unchanged.
			switch (pdfFilter)
			{
				case PdfFilterType.FlateDecode:
					this[PdfNames.Filter] = PdfNames.FlateDecode;
					// The Filter entry is set before the content, so the dictionary names the
					// filter the bytes are encoded with.
					this.InternalStream = Filter.BuildActivity(sourceStream);
					break;
				case PdfFilterType.LZWDecode:
					this[PdfNames.Filter] = PdfNames.LZWDecode;
					var filter = new LzwFilter(new PdfCosDictionary());
					var targetStream = new PdfBlockStream();
					filter.Encode(sourceStream, targetStream);
					this.InternalStream = targetStream;
					break;
			}
		}

		/// <summary>
		/// Returns a System.String that represents the current cos stream.
		/// </summary>
		/// <returns>
		/// A System.String that represents the current cos stream.
		/// </returns>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} R ({2}) ", this.ResolveControl, this.SequenceNumber, base.ToString());
		}

		/// <summary>
		/// Saves object unconditionally.
		/// </summary>
		/// <param name="saveContextObj"></param>
		/// <param name="objectNumber"></param>
		internal override void UpdateDisk(MivaFen.Xamarin.Mac.QueueInvoker saveContextObj, long objectNumber)
		{
			// check whether we need to save the actual object or
			// only its indirect reference
			if (this.ShowAspect || !saveContextObj.PrintActivity || (AddProcess != ResolveControl))
			{
				// A stream already written under the current save context is skipped. This stops
				// the same object from being emitted twice in one save.
				if (saveContextObj.ProcessLine != saveContextID)
				{
					this.WriteNoCheck(saveContextObj, objectNumber);
				}
			}
		}

		/// <summary>
		/// Writes stream.
		/// </summary>
		/// <param name="saveContextObj"></param>
		/// <param name="objectNumber"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			MivaFen.Xamarin.Mac.QueueInvoker context = saveContextObj as MivaFen.Xamarin.Mac.QueueInvoker;
			// Records this save context first, so later UpdateDisk calls in the same save skip
			// this object.
			saveContextID = context.ProcessLine;
			PdfStream contents = this.internalStream;

			if (contents != null)
			{
				// encrypt contents
				if (!(context.DisconnectCommand is MivaFen.Xamarin.Mac.BuilderLayout))
				{
					// Encryption uses the object number and generation 0 as the per-object key
					// input. Length must be taken from the encrypted result, because that is what
					// gets written.
					contents = contents.Encrypt(context.DisconnectCommand, (int)ResolveControl, 0);
				}

				// update stream dictionary's length
				(this as PdfCosDictionary)[PdfNames.Length_PdfObject] = new PdfCosNumber(contents.Length);
			}

			// save contents
			context.DisconnectPlugin[this.ResolveControl] = context.BuildActivity.Position;
			// write object's indirect reference
			MivaFen.Xamarin.Mac.Resource.JoinPlugin(context.BuildActivity, this.ResolveControl);

			// write object
			context.BuildActivity.Write(PdfCosObject.childTimer, 0, PdfCosObject.nodeCache);

			// write dictionary
			this.FreeDialog(context, this.ResolveControl);

			if (contents != null)
			{
				context.BuildActivity.Write(PdfCosObject.lineSet, 0, PdfCosObject.logInitialized);
				// write contents
				if (contents.Length > 0)
					contents.WriteTo(context.BuildActivity);
				else
				{
					// With empty content, steps back one byte so the trailing bytes overwrite the
					// last byte already written.
					long pos = context.BuildActivity.Seek(-1, SeekOrigin.Current);
				}
				context.BuildActivity.Write(PdfCosObject.rootCategory, 0, PdfCosObject.nextLine);
			}

			context.BuildActivity.Write(PdfCosObject.versionDisposed, 0, PdfCosObject.rootFont);			
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosStream otherCosStream = objectToMatch as PdfCosStream;

			if (otherCosStream == null)
				return false;

			// compare streams
			if (otherCosStream.InternalStream != null && this.InternalStream != null)
			{
				// Only lengths are compared, so two streams of equal length with different bytes
				// still count as a match if their dictionaries match.
				if (otherCosStream.InternalStream.Length != this.InternalStream.Length)
					return false;
			}
			else
				return false;

			return base.IsLogicalMatch(objectToMatch);
		}
	}
}
