using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// PDF stream object: its dictionary plus a data body written between stream and endstream.
	/// </summary>
	public class PdfCosStream : PdfCosDictionaryContainer
	{
		private bool firstLog;

		private bool childLog;

		private bool lastWrapper;

		private long nextSession;

		private PdfStream activeLog;

		internal bool OrderTeltanex
		{
			get
			{
				return firstLog;
			}
			set
			{
				firstLog = value;
			}
		}

		internal bool FindFunction
		{
			get
			{
				return childLog;
			}
			set
			{
				childLog = value;
			}
		}

		internal bool ShowTreeNode
		{
			get
			{
				return lastWrapper;
			}
			set
			{
				lastWrapper = value;
			}
		}

		internal long JoinVector
		{
			get
			{
				return nextSession;
			}
			set
			{
				nextSession = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream InternalStream
		{
			get
			{
				return activeLog;
			}
			set
			{
				activeLog = value;
			}
		}

		public PdfStream DecodedStream
		{
			get
			{
				// With no data the decoded stream is null rather than empty.
				if (activeLog == null)
				{
					return null;
				}
				PdfStream pdfStream = activeLog.Clone();
				// Unless the lastWrapper flag is set, decoding starts from the beginning of the
				// copy; when it is set, the copy resumes at the source's position and the source
				// is advanced afterwards.
				if (!lastWrapper)
				{
					pdfStream.Position = 0L;
				}
				PdfCosArray filters = new PdfCosArray();
				PdfCosArray parms = new PdfCosArray();
				StreamFilters.PrepareFilters(this, filters, parms);
				if (lastWrapper)
				{
					pdfStream.Position = activeLog.Position;
				}
				PdfStream result = StreamFilters.Decode(pdfStream, filters, parms, lastWrapper);
				if (lastWrapper)
				{
					activeLog.Position = pdfStream.Position;
				}
				return result;
			}
		}

		public byte[] Stream
		{
			get
			{
				if (activeLog == null)
				{
					return null;
				}
				// Assumes the body is a PdfBlockStream, which holds after the setter; a stream of
				// another type set through InternalStream makes the cast yield null.
				return (activeLog as PdfBlockStream).ToArray();
			}
			set
			{
				if (value != null)
				{
					activeLog = new PdfBlockStream();
					activeLog.Write(value, 0, value.Length);
				}
				else
				{
					activeLog = null;
				}
			}
		}

		public PdfCosStream()
		{
		}

		internal PdfCosStream(Dictionary<PdfCosName, PdfCosObject> syncObjectToken)
			: base(syncObjectToken)
		{
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} obj\r\n{2}\r\nstream\r\n...\r\nendstream\r\nendobj", ObjectNumber, GenerationNumber, base.ToString());
		}

		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			// Written at most once per save context; saveContextID marks the context that already
			// wrote it.
			if ((MayContainReferences || !saveContext.Incremental || CreatedFlag != ObjectNumber) && saveContext.Id != saveContextID)
			{
				WriteNoCheck(saveContext, objectNumber);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			SaveContext viewTree = saveContextObj as SaveContext;
			saveContextID = viewTree.Id;
			PdfStream pdfStream = activeLog;
			if (pdfStream != null)
			{
				pdfStream.Position = 0L;
				// The body is passed through the registry for this object number before writing,
				// and /Length is taken from that result, so it matches the bytes actually written.
				pdfStream = (viewTree.SecurityHandler.EncryptData(pdfStream, (int)ObjectNumber, 0) as PdfStream);
				this["/Length"] = new PdfCosNumber(pdfStream.Length);
			}
			// The offset is recorded before the object number is written, so the cross-reference
			// points at the object start.
			viewTree.Offsets[ObjectNumber] = viewTree.Stream.Position;
			ContentStreamWriter.WriteIntegers(viewTree.Stream, new long[1]
			{
				ObjectNumber
			});
			viewTree.Stream.Write(sessionAvailable, 0, userData);
			SaveInternal(viewTree, ObjectNumber);
			if (pdfStream != null)
			{
				viewTree.Stream.Write(previousUrl, 0, handlerPosition);
				pdfStream.WriteTo(viewTree.Stream);
				viewTree.Stream.Write(nodeSet, 0, valuesList);
			}
			viewTree.Stream.Write(wrapperCount, 0, lineMap);
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosStream other = objectToMatch as PdfCosStream;
			// Streams of different lengths never match; content bytes are not compared here,
			// only length before deferring to the dictionary check.
			if (other == null || other.InternalStream == null || InternalStream == null || other.InternalStream.Length != InternalStream.Length)
			{
				return false;
			}
			return base.IsLogicalMatch(objectToMatch);
		}
	}
}
