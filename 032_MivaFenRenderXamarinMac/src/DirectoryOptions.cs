/*
 * Keeps per-font state for a font whose glyphs come from content streams: a font matrix, a font
 * box that starts as the unit square, and a map from character code to decoded glyph stream.
 * IncreaseToolbar fills that map from a char-procs dictionary, and QuoteStream reads it back.
 * ResolveClient yields no glyph definition and InsertProject yields -1 for any name.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DirectoryOptions : ControlConverter
	{
		private Dictionary<int, PdfStream> glyphStreams;

		private PdfMatrix fontMatrix;

		private double[] fontBox;

		private OtfEncodingRecordTable[] encodingTables;

		internal DirectoryOptions()
		{
			nextCaption = MethodCollection.childManager;
			fontMatrix = new PdfMatrix();
			// Default box spans 0 to 1 on both axes until ConnectContext assigns another array.
			fontBox = new double[4] { 0.0, 0.0, 1.0, 1.0 };
			glyphStreams = new Dictionary<int, PdfStream>();
			// One slot, left null here, returned as is by SortStore.
			encodingTables = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix SelectIcon
		{
			get
			{
				return fontMatrix;
			}
			set
			{
				fontMatrix = value;
			}
		}

		internal double[] ConnectContext
		{
			get
			{
				return fontBox;
			}
			set
			{
				fontBox = value;
			}
		}

		internal override OtfEncodingRecordTable[] SortStore
		{
			get
			{
				return encodingTables;
			}
		}

		internal PdfStream QuoteStream(int code)
		{
			PdfStream pdfStream = null;
			// Unknown codes give null instead of throwing.
			if (glyphStreams.ContainsKey(code))
			{
				pdfStream = glyphStreams[code];
			}
			return pdfStream;
		}

		internal override int DisableAssembly(int code)
		{
			// Only 61440 is remapped, to 0; every other code passes through unchanged.
			if (code == 61440)
			{
				code = 0;
			}
			return code;
		}

		protected override GlyphDefinition ResolveClient(int code, double fontSize, ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int InsertProject(string glyphName)
		{
			return -1;
		}

		internal void IncreaseToolbar(PdfCosDictionary charProcs)
		{
			// The array index is the character code; null names are skipped, and entries that are
			// not streams leave the map untouched for that code.
			for (int i = 0; i < lockCount.Length; i++)
			{
				if (lockCount[i] != null)
				{
					PdfCosStream pdfCosStream = charProcs[ComponentLoader.AttachToolbar(1) + lockCount[i]] as PdfCosStream;
					if (pdfCosStream != null)
					{
						glyphStreams[i] = pdfCosStream.DecodedStream;
					}
				}
			}
		}
	}
}
