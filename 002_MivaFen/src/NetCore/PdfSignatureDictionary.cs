/*
 * Writes a signature dictionary with fixed-size placeholders and records where they land in the
 * output. WriteNoCheck fills /Contents with a hex string sized from the attached signature and
 * /ByteRange with a blank bracketed field. It then records the stream offsets where the /ByteRange
 * value starts and where the /Contents value starts and ends. The second constructor instead
 * copies an existing dictionary and rewrites its binary /Contents as hex text that is written
 * unchanged.
 */
using MivaFen.Core.Cos;
using MivaFen.NetCore;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.DigitalSignatures;
namespace MivaFen.NetCore
{
	internal class PdfSignatureDictionary : PdfCosDictionaryContainer
	{
		private PdfBaseDigitalSignature signature;

		/// <summary>
		/// Offsets into saveContext.Stream; contentsEnd minus contentsStart equals the length of
		/// the written /Contents value.
		/// </summary>
		private long contentsStart;

		private long contentsEnd;

		private long byteRangeStart;

		internal long ContentsStart
		{
			get
			{
				return contentsStart;
			}
			set
			{
				contentsStart = value;
			}
		}

		internal long ContentsEnd
		{
			get
			{
				return contentsEnd;
			}
			set
			{
				contentsEnd = value;
			}
		}

		internal long ByteRangeStart
		{
			get
			{
				return byteRangeStart;
			}
			set
			{
				byteRangeStart = value;
			}
		}

		internal PdfSignatureDictionary(PdfBaseDigitalSignature signature)
		{
			this.signature = signature;
		}

		internal PdfSignatureDictionary(PdfCosDictionary signatureDictionary)
		{
			foreach (string key in signatureDictionary.Keys)
			{
				// Each value is copied through DeepCopy, which for types without an override hands
				// back the same instance.
				this[key] = signatureDictionary[key].DeepCopy();
			}
			if (signatureDictionary[PdfNames.Contents] is PdfCosString pdfCosString)
			{
				string value = PdfStreamLiteralValue.ToHexString(pdfCosString.BinaryValue);
				this[PdfNames.Contents] = new PdfCosRawString(value);
			}
		}

		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			// Unlike PdfCosStream.Save there is no per-context check, so each call writes the
			// object again.
			WriteNoCheck(saveContext, objectNumber);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			SaveContext saveContext = saveContextObj as SaveContext;
			// When a signature is attached, the /Contents placeholder is built from a zeroed buffer
			// of the size the signature reports, so the reserved hole has that exact length.
			if (signature != null)
			{
				int storageSize = signature.GetSignatureContentsLength();
				string value = PdfStreamLiteralValue.ToHexString(new byte[storageSize]);
				this[PdfNames.Contents] = new PdfCosRawString(value);
			}
			// A fixed-width blank field, reset on every write, whose start is recorded while the
			// entries are written.
			this[PdfNames.ByteRange] = new PdfCosRawString("[                                ]");
			saveContext.Offsets[ObjectNumber] = saveContext.Stream.Position;
			ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[1]
			{
				ObjectNumber
			});
			ContentStreamWriter.WriteText(saveContext.Stream, "0 obj\n");
			ContentStreamWriter.WriteText(saveContext.Stream, "<<\n");
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in Objects)
			{
				// Container values are written as references with generation 0, such as "/V 15 0
				// R", rather than inline.
				PdfCosDictionaryContainer pdfCosDictionaryContainer = item.Value as PdfCosDictionaryContainer;
				if (pdfCosDictionaryContainer != null)
				{
					ContentStreamWriter.WriteText(saveContext.Stream, item.Key.Value + " ");
					ContentStreamWriter.WriteIntegers(saveContext.Stream, new long[1]
					{
						pdfCosDictionaryContainer.ObjectNumber
					});
					ContentStreamWriter.WriteText(saveContext.Stream, "0 R\n");
					continue;
				}
				ContentStreamWriter.WriteText(saveContext.Stream, item.Key.Value + " ");
				// The offset is taken after the key and its space, so it points at the value's
				// first character.
				if (item.Key.Equals(PdfNames.ByteRange))
				{
					byteRangeStart = saveContext.Stream.Position;
				}
				if (item.Key.Equals(PdfNames.Contents))
				{
					contentsStart = saveContext.Stream.Position;
				}
				item.Value.Save(saveContext, objectNumber);
				if (item.Key.Equals(PdfNames.Contents))
				{
					contentsEnd = saveContext.Stream.Position;
				}
			}
			ContentStreamWriter.WriteText(saveContext.Stream, ">>");
			ContentStreamWriter.WriteText(saveContext.Stream, "\nendobj\r\n");
		}
	}
}
