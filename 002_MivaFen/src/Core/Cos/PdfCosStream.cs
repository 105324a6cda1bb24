/*
 * Pairs a PDF dictionary with raw stream bytes, read as stored through Stream or decoded through
 * DecodedStream using the filters StreamFilters.PrepareFilters gathers from this object. Saving
 * writes the object header, the dictionary, the possibly encrypted data between stream and
 * endstream markers, and endobj, recording the start offset in saveContext.Offsets. saveContextID
 * is set when writing starts, so Save does not write the object twice in one save.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Core.Cos
{
	public class PdfCosStream : PdfCosDictionaryContainer
	{
		private bool isContentPending;

		private bool isGeneratedContent;

		private bool isInlineImage;

		private long dataOffset;

		private PdfStream internalStream;

		internal bool IsContentPending
		{
			get
			{
				return isContentPending;
			}
			set
			{
				isContentPending = value;
			}
		}

		internal bool IsGeneratedContent
		{
			get
			{
				return isGeneratedContent;
			}
			set
			{
				isGeneratedContent = value;
			}
		}

		internal bool IsInlineImage
		{
			get
			{
				return isInlineImage;
			}
			set
			{
				isInlineImage = value;
			}
		}

		internal long DataOffset
		{
			get
			{
				return dataOffset;
			}
			set
			{
				dataOffset = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfStream InternalStream
		{
			get
			{
				return internalStream;
			}
			set
			{
				internalStream = value;
			}
		}

		public PdfStream DecodedStream
		{
			get
			{
				if (internalStream == null)
				{
					return null;
				}
				// Decoding works on a clone so reading does not move the stored stream, except for
				// the inline-image handoff below.
				PdfStream pdfStream = internalStream.Clone();
				// Unless the isInlineImage flag is set, decoding starts from the beginning of the
				// copy; when it is set, the copy resumes at the source's position and the source
				// is advanced afterwards.
				if (!isInlineImage)
				{
					pdfStream.Position = 0L;
				}
				PdfCosArray filters = new PdfCosArray();
				PdfCosArray parms = new PdfCosArray();
				StreamFilters.PrepareFilters(this, filters, parms);
				if (isInlineImage)
				{
					pdfStream.Position = internalStream.Position;
				}
				PdfStream result = StreamFilters.Decode(pdfStream, filters, parms, isInlineImage);
				if (isInlineImage)
				{
					internalStream.Position = pdfStream.Position;
				}
				return result;
			}
		}

		public byte[] Stream
		{
			get
			{
				if (internalStream == null)
				{
					return null;
				}
				// Requires the stored stream to be a PdfBlockStream; any other PdfStream type
				// makes the cast yield null and ToArray throw.
				return (internalStream as PdfBlockStream).ToArray();
			}
			set
			{
				// Setting copies the bytes into a fresh block stream; null removes the data, after
				// which Save writes the dictionary with no stream section.
				if (value != null)
				{
					internalStream = new PdfBlockStream();
					internalStream.Write(value, 0, value.Length);
				}
				else
				{
					internalStream = null;
				}
			}
		}

		public PdfCosStream()
		{
		}

		internal PdfCosStream(Dictionary<PdfCosName, PdfCosObject> objects)
			: base(objects)
		{
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} obj\r\n{2}\r\nstream\r\n...\r\nendstream\r\nendobj", ObjectNumber, GenerationNumber, base.ToString());
		}

		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			// Skips objects already written under this context's Id; otherwise an incremental save
			// still skips one whose MayContainReferences is false and whose CreatedFlag equals its
			// ObjectNumber, while a full save writes it.
			if ((MayContainReferences || !saveContext.Incremental || CreatedFlag != ObjectNumber) && saveContext.Id != saveContextID)
			{
				WriteNoCheck(saveContext, objectNumber);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			SaveContext saveContext = saveContextObj as SaveContext;
			// Recorded before writing so a later Save with the same context returns at once.
			saveContextID = saveContext.Id;
			PdfStream pdfStream = internalStream;
			if (pdfStream != null)
			{
				pdfStream.Position = 0L;
				// The encrypted copy, keyed by object number and generation 0, sets /Length before
				// SaveInternal writes the dictionary, so the length matches the bytes that follow.
				pdfStream = (saveContext.SecurityHandler.EncryptData(pdfStream, (int)ObjectNumber, 0) as PdfStream);
				this["/Length"] = new PdfCosNumber(pdfStream.Length);
			}
			saveContext.Offsets[ObjectNumber] = saveContext.Stream.Position;
			ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[1]
			{
				ObjectNumber
			});
			saveContext.Stream.Write(objBytes, 0, objBytesLength);
			SaveInternal(saveContext, ObjectNumber);
			if (pdfStream != null)
			{
				saveContext.Stream.Write(streamBytes, 0, streamBytesLength);
				pdfStream.WriteTo(saveContext.Stream);
				saveContext.Stream.Write(endStreamBytes, 0, endStreamBytesLength);
			}
			saveContext.Stream.Write(endObjBytes, 0, endObjBytesLength);
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosStream other = objectToMatch as PdfCosStream;
			if (other == null || other.InternalStream == null || InternalStream == null || other.InternalStream.Length != InternalStream.Length)
			{
				return false;
			}
			// Only data lengths are compared here; the bytes themselves are not, and the rest is
			// left to the dictionary comparison.
			return base.IsLogicalMatch(objectToMatch);
		}
	}
}
