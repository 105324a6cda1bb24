/*
 * Holds a PDF stream object: the dictionary entries come from the base container, and the encoded
 * bytes live in a PdfStream. DecodedStream decodes through a clone of that stream. By default it
 * starts at offset zero and leaves the stored stream alone. With KeepDecoded set, it resumes from
 * the stored position and afterwards moves that position to where decoding stopped.
 * SetStreamContent encodes caller data and sets the Filter entry to match. WriteNoCheck serializes
 * the object: it may encrypt the bytes, stores their length in the dictionary before writing it,
 * and records the object's starting offset in the output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Implements PDF stream object type.
	/// </summary>
	public class PdfCosStream : PdfCosDictionaryContainer
	{
		/// <summary>
		/// Decoded and Loaded are only stored here; nothing in this class reads them.
		/// </summary>
		private bool _decoded;
		private bool _loaded;
		/// <summary>
		/// When true, successive DecodedStream reads continue from the stored stream's position
		/// instead of restarting at zero.
		/// </summary>
		private bool _keepDecoded;
		private long _objectNumber;
		private PdfStream _stream;

		/// <summary>
		/// Initializes instance of stream object.
		/// </summary>
		public PdfCosStream()
		{
		}

		internal PdfCosStream(Dictionary<PdfCosName, PdfCosObject> dictionary)
			: base(dictionary)
		{
		}

		internal bool Decoded
		{
			get { return _decoded; }
			set { _decoded = value; }
		}

		internal bool Loaded
		{
			get { return _loaded; }
			set { _loaded = value; }
		}

		internal bool KeepDecoded
		{
			get { return _keepDecoded; }
			set { _keepDecoded = value; }
		}
		
		internal long ObjectNumber
		{
			get { return _objectNumber; }
			set { _objectNumber = value; }
		}

		/// <summary>
		/// Gets or sets underlying pdf stream.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream InternalStream
		{
			get { return _stream; }
			set { _stream = value; }
		}

		/// <summary>
		/// Gets decoded stream.
		/// </summary>
		public PdfStream DecodedStream
		{
			get
			{
				if (_stream == null)
				{
					return null;
				}

				// Decoding works on a clone, so the stored stream's bytes stay as they were.
				PdfStream clone = _stream.Clone();

				if (!_keepDecoded)
				{
					clone.Position = 0;
				}

				// Both arrays start empty and are filled by Filter.BatchBuildLine for this object,
				// then passed to Filter.NavigateProcess.
				PdfCosArray filters = new PdfCosArray();
				PdfCosArray lastNonImageFilterParams = new PdfCosArray();

				Filter.BatchBuildLine(this, filters, lastNonImageFilterParams);

				if (_keepDecoded)
				{
					clone.Position = _stream.Position;
				}

				PdfStream decodedStream = Filter.NavigateProcess(clone, filters, lastNonImageFilterParams, _keepDecoded);

				// Copies the clone's final position back so the next read continues where this one
				// ended.
				if (_keepDecoded)
				{
					_stream.Position = clone.Position;
				}

				return decodedStream;
			}
		}

		/// <summary>
		/// Gets encoded data of stream as a byte array.
		/// </summary>
		public byte[] Stream
		{
			get
			{
				if (_stream == null)
				{
					return null;
				}

				return (_stream as PdfBlockStream).ToArray();
			}
			set
			{
				// Assigning bytes replaces any previous stream with a new block stream holding a
				// copy of them; assigning null removes the stream body.
				if (value != null)
				{
					_stream = new PdfBlockStream();
					_stream.Write(value, 0, value.Length);
				}
				else
				{
					_stream = null;
				}
			}
		}

		/// <summary>
		/// Encodes data from stream using specified filter and assigns it to Stream property.
		/// </summary>
		public void SetStreamContent(Stream sourceStream, PdfFilterType pdfFilter)
		{
			if (sourceStream == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(622490));
			}

			// Filter types other than Flate and LZW fall through, leaving both the stream and the
			// Filter entry unchanged.
			switch (pdfFilter)
			{
				case PdfFilterType.FlateDecode:
					this[PdfNames.Filter] = PdfNames.FlateDecode;
					_stream = Filter.BatchBuildTreeNode(sourceStream);
                    break;
				case PdfFilterType.LZWDecode:
					this[PdfNames.Filter] = PdfNames.LZWDecode;
					// The LZW encoder gets an empty parameter dictionary, and its output is
					// collected in a fresh block stream.
					LzwFilter filter = new LzwFilter(new PdfCosDictionary());
					PdfBlockStream outputStream = new PdfBlockStream();
					filter.Encode(sourceStream, outputStream);
					_stream = outputStream;
					break;
			}
		}

		/// <summary>
		/// Returns string representation of stream object.
		/// </summary>
		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(621729), ObjectID, ObjectGeneration, base.ToString());
		}

		/// <summary>
		/// Returns without writing when the object is unmodified, the context's CloseMenuItem flag
		/// is set and JoinView equals ObjectID. Otherwise it writes only when Group differs from
		/// the context's ReplaceFile. WriteNoCheck sets Group to that value, so a repeat call with
		/// the same context writes nothing.
		/// </summary>
		internal override void ExtractDockingPane(NodeInvoker updateContextObj, long objectNumber)
		{
			if (!Modified && updateContextObj.CloseMenuItem && JoinView == ObjectID)
			{
				return;
			}

			if (updateContextObj.ReplaceFile != Group)
			{
				WriteNoCheck(updateContextObj, objectNumber);
			}
		}

		/// <summary>
		/// Used internally.
		/// Request for writing of object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			NodeInvoker updateContext = saveContextObj as NodeInvoker;
			Group = updateContext.ReplaceFile;

			PdfStream stream = _stream;

			if (stream != null)
			{
				// Unless the options are ClientOptions, the bytes are encrypted per object. Only
				// the encrypted result is written; the _stream field is not reassigned.
				if (!(updateContext.UpdateOptions is ClientOptions))
				{
					stream = stream.Encrypt(updateContext.UpdateOptions, (int)ObjectID, 0);
				}

				// The length entry must hold the byte count actually written and is set before
				// ReplaceStore serializes the dictionary.
				this[SelectionResolver.NavigateProcess(454410)] = new PdfCosNumber(stream.Length);
			}

			// Records where this object begins in the output, keyed by ObjectID, before any of its
			// bytes are written.
			updateContext.DisableDrive[ObjectID] = updateContext.BatchBuildTreeNode.Position;

			NodeEditor.ResolveServer(updateContext.BatchBuildTreeNode, ObjectID);
			updateContext.BatchBuildTreeNode.Write(LngBuf, 0, HeaderLength);
			ReplaceStore(updateContext, ObjectID);

			if (stream != null)
			{
				updateContext.BatchBuildTreeNode.Write(StreamKeyword, 0, StreamKeywordLength);

				if (stream.Length > 0)
				{
					stream.WriteTo(updateContext.BatchBuildTreeNode);
				}
				else
				{
					// For an empty body it steps back one byte, so the end keyword overwrites the
					// last byte just written.
					updateContext.BatchBuildTreeNode.Seek(-1, SeekOrigin.Current);
				}

				updateContext.BatchBuildTreeNode.Write(EndStreamKeyword, 0, EndStreamKeywordLength);
			}

			updateContext.BatchBuildTreeNode.Write(EndObjKeyword, 0, EndObjKeywordLength);
		}

		/// <summary>
		/// Two streams can match only if both have a stream body and the bodies have equal length;
		/// the bytes themselves are not compared here before deferring to the base dictionary
		/// comparison.
		/// </summary>
		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosStream secondObject = objectToMatch as PdfCosStream;

			if (secondObject == null)
			{
				return false;
			}
			
			if (secondObject.InternalStream != null && InternalStream != null)
			{
				if (secondObject.InternalStream.Length != InternalStream.Length)
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			return base.IsLogicalMatch(objectToMatch);
		}
	}
}
