using MivaFen.Core.Cos;
using MivaFen.NetCore;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.DigitalSignatures;
namespace MivaFen.NetCore
{
	/// <summary>
	/// Signature dictionary written with placeholder /Contents and /ByteRange values so the real
	/// signature bytes can later be patched in at the recorded file offsets.
	/// </summary>
	internal class VectorEventArgs : PdfCosDictionaryContainer
	{
		private PdfBaseDigitalSignature syncObjectCache;

		private long lastNode;

		private long outputMap;

		private long propStoreCount;

		internal long RebuildAddin
		{
			get
			{
				return lastNode;
			}
			set
			{
				lastNode = value;
			}
		}

		internal long BuildConfig
		{
			get
			{
				return outputMap;
			}
			set
			{
				outputMap = value;
			}
		}

		internal long CloneResource
		{
			get
			{
				return propStoreCount;
			}
			set
			{
				propStoreCount = value;
			}
		}

		internal VectorEventArgs(PdfBaseDigitalSignature syncObjectToken)
		{
			syncObjectCache = syncObjectToken;
		}

		internal VectorEventArgs(PdfCosDictionary syncObjectToken)
		{
			foreach (string key in syncObjectToken.Keys)
			{
				this[key] = syncObjectToken[key].DeepCopy();
			}
			if (syncObjectToken[PdfNames.Contents] is PdfCosString pdfCosString)
			{
				string value = PdfStreamLiteralValue.ToHexString(pdfCosString.BinaryValue);
				this[PdfNames.Contents] = new PdfCosRawString(value);
			}
		}

		internal override void Save(SaveContext saveContext, long objectNumber)
		{
			WriteNoCheck(saveContext, objectNumber);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			SaveContext viewTree = saveContextObj as SaveContext;
			// When a signature is attached, the /Contents placeholder is built from a zeroed buffer
			// of the size the signature reports, so the reserved hole has that exact length.
			if (syncObjectCache != null)
			{
				int storageSize = syncObjectCache.SelectStore();
				string value = PdfStreamLiteralValue.ToHexString(new byte[storageSize]);
				this[PdfNames.Contents] = new PdfCosRawString(value);
			}
			// Fixed-width run of spaces reserves room for the byte range array; whatever is
			// patched in later must fit inside these brackets.
			this[PdfNames.ByteRange] = new PdfCosRawString("[                                ]");
			// Records this object's start offset before anything is written, so the
			// cross-reference entry points at the object number.
			viewTree.Offsets[ObjectNumber] = viewTree.Stream.Position;
			ContentStreamWriter.WriteIntegers(viewTree.Stream, new long[1]
			{
				ObjectNumber
			});
			ContentStreamWriter.WriteText(viewTree.Stream, "0 obj\n");
			ContentStreamWriter.WriteText(viewTree.Stream, "<<\n");
			foreach (KeyValuePair<PdfCosName, PdfCosObject> item in Objects)
			{
				// Nested dictionary containers are written as indirect references ("N 0 R") rather
				// than inline.
				PdfCosDictionaryContainer pdfCosDictionaryContainer = item.Value as PdfCosDictionaryContainer;
				if (pdfCosDictionaryContainer != null)
				{
					ContentStreamWriter.WriteText(viewTree.Stream, item.Key.Value + " ");
					ContentStreamWriter.WriteIntegers(viewTree.Stream, new long[1]
					{
						pdfCosDictionaryContainer.ObjectNumber
					});
					ContentStreamWriter.WriteText(viewTree.Stream, "0 R\n");
					continue;
				}
				ContentStreamWriter.WriteText(viewTree.Stream, item.Key.Value + " ");
				if (item.Key.Equals(PdfNames.ByteRange))
				{
					// Offset just after the /ByteRange key and its space, where the placeholder
					// array starts.
					propStoreCount = viewTree.Stream.Position;
				}
				if (item.Key.Equals(PdfNames.Contents))
				{
					// Offsets before and after writing /Contents bound the reserved signature
					// hole; both must be taken around the same Save call.
					lastNode = viewTree.Stream.Position;
				}
				item.Value.Save(viewTree, objectNumber);
				if (item.Key.Equals(PdfNames.Contents))
				{
					outputMap = viewTree.Stream.Position;
				}
			}
			ContentStreamWriter.WriteText(viewTree.Stream, ">>");
			ContentStreamWriter.WriteText(viewTree.Stream, "\nendobj\r\n");
		}
	}
}
