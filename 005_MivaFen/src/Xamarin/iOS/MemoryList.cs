/*
 * Writes a signature dictionary while recording where its Contents and ByteRange values land in
 * the output. WriteNoCheck reserves Contents as a zero-filled hex string sized by the signature
 * and puts a fixed ByteRange placeholder, then writes each entry, nested containers by reference
 * and all others inline. The three position properties hold the recorded offsets, which are only
 * set once WriteNoCheck has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
	internal class MemoryList : PdfCosDictionaryContainer
	{
		private PdfBaseDigitalSignature _signature;
		private long _contentsStart;
		private long _contentsEnd;
		private long _byteRangePosition;
		/// <summary>
		/// Only this constructor sets _signature, which WriteNoCheck calls to size the Contents
		/// placeholder.
		/// </summary>
		internal MemoryList(PdfBaseDigitalSignature signature)
		{
			_signature = signature;
		}
		internal MemoryList(PdfCosDictionary dictionary)
		{
			foreach (string key in dictionary.Keys)
			{
				this[key] = dictionary[key].RebuildContext();
			}
			PdfCosString binValue = dictionary[PdfNames.Contents] as PdfCosString;
			// A Contents string is rewritten from its binary value into hex form; anything else
			// under Contents keeps its rebuilt copy.
			if (binValue != null)
			{
				string hex = ServerDesigner.QuoteTextFile(binValue.BinaryValue);
				this[PdfNames.Contents] = new ActivatorOptions(hex);
			}
		}
		internal long OpenCommand
		{
			get
			{
				return _contentsStart;
			}
			set
			{
				_contentsStart = value;
			}
		}
		internal long QuoteEmulator
		{
			get
			{
				return _contentsEnd;
			}
			set
			{
				_contentsEnd = value;
			}
		}
		internal long DisableSelection
		{
			get
			{
				return _byteRangePosition;
			}
			set
			{
				_byteRangePosition = value;
			}
		}
		internal override void OrderBitmap(ConfigStream saveContext, long objectNumber)
		{
			WriteNoCheck(saveContext, objectNumber);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			int contentsLength = _signature.PrintServer();
			ConfigStream ctx = saveContextObj as ConfigStream;
			string hex = ServerDesigner.QuoteTextFile(new byte[contentsLength]);
			this[PdfNames.Contents] = new ActivatorOptions(hex);
			this[PdfNames.ByteRange] = new ActivatorOptions(GroupType.DisableDevice(140058));
			// The object's start offset is stored in the context's GeneratePage table under
			// GenerateToolbar before any of it is written.
			ctx.GeneratePage[GenerateToolbar] = ctx.SplitComponent.Position;
			AssistantResolver.PrintServer(ctx.SplitComponent, GenerateToolbar);
			AssistantResolver.DisableDevice(ctx.SplitComponent, GroupType.DisableDevice(621288));
			AssistantResolver.DisableDevice(ctx.SplitComponent, GroupType.DisableDevice(80532));
			foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in GeneratePlugin)
			{
				// Nested dictionary containers are written by their GenerateToolbar value instead
				// of inline.
				PdfCosDictionaryContainer pdfCosDictionaryContainer = pair.Value as PdfCosDictionaryContainer;
				if (pdfCosDictionaryContainer != null)
				{
					AssistantResolver.DisableDevice(ctx.SplitComponent, pair.Key.Value + GroupType.DisableDevice(18537));
					AssistantResolver.PrintServer(ctx.SplitComponent, pdfCosDictionaryContainer.GenerateToolbar);
					AssistantResolver.DisableDevice(ctx.SplitComponent, GroupType.DisableDevice(621301));
				}
				else
				{
					AssistantResolver.DisableDevice(ctx.SplitComponent, pair.Key.Value + GroupType.DisableDevice(18537));
					if (pair.Key.Equals(PdfNames.ByteRange))
					{
						// Offsets are taken from the output stream just before the value is
						// written, so they point at its first byte.
						_byteRangePosition = ctx.SplitComponent.Position;
					}
					if (pair.Key.Equals(PdfNames.Contents))
					{
						_contentsStart = ctx.SplitComponent.Position;
					}
					pair.Value.OrderBitmap(ctx, objectNumber);
					if (pair.Key.Equals(PdfNames.Contents))
					{
						// Together with _contentsStart this brackets exactly the bytes OrderBitmap
						// wrote for Contents.
						_contentsEnd = ctx.SplitComponent.Position;
					}
				}
			}
			AssistantResolver.DisableDevice(ctx.SplitComponent, GroupType.DisableDevice(621095));
			AssistantResolver.DisableDevice(ctx.SplitComponent, GroupType.DisableDevice(621310));
		}
	}
}
