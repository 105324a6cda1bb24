/*
 * Holds glyph drawing procedures as decoded PDF streams keyed by character code, along with a font
 * matrix (a new PdfMatrix) and a bounding box that starts as 0,0,1,1. GenerateCondition fills the
 * stream map from the inherited colorDisposed names, and ConnectPage reads it back. ConnectPage
 * returns null for any code never filled.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal class CommandDictionary : BitmapInfo
	{
		private PdfMatrix fontMatrix;

		private double[] fontBoundingBox;

		private Dictionary<int, PdfStream> glyphStreams;

		private OtfEncodingRecordTable[] encodingTables;

		internal CommandDictionary()
		{
			managerToken = DockingPaneType.address;
			fontMatrix = new PdfMatrix();
			fontBoundingBox = new double[4]
			{
				0.0,
				0.0,
				1.0,
				1.0
			};
			glyphStreams = new Dictionary<int, PdfStream>();
			// One-slot array whose single entry is left null here.
			encodingTables = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix ExtractMenu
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

		internal double[] ToggleDisk
		{
			get
			{
				return fontBoundingBox;
			}
			set
			{
				fontBoundingBox = value;
			}
		}

		internal override OtfEncodingRecordTable[] CloseNode
		{
			get
			{
				return encodingTables;
			}
		}

		internal PdfStream ConnectPage(int charCode)
		{
			PdfStream stream = null;
			if (glyphStreams.ContainsKey(charCode))
			{
				stream = glyphStreams[charCode];
			}
			return stream;
		}

		internal override int QuoteReference(int charCode)
		{
			// Code 61440 is folded onto 0 so both reach the same entry; every other code passes
			// through unchanged.
			if (charCode == 61440)
			{
				charCode = 0;
			}
			return charCode;
		}

		protected override GlyphDefinition RebuildWindow(int charCode, double size, ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int CloseDeployment(string glyphName)
		{
			return -1;
		}

		internal void GenerateCondition(PdfCosDictionary glyphProcedures)
		{
			// The array index becomes the character code, so a name at index 65 fills code 65.
			// Null names are skipped, and so are entries that are not streams.
			for (int i = 0; i < colorDisposed.Length; i++)
			{
				if (colorDisposed[i] != null)
				{
					// The lookup key is a registry prefix joined to the glyph name.
					PdfCosStream pdfCosStream = glyphProcedures[VectorProvider.FreeRegistry(41059) + colorDisposed[i]] as PdfCosStream;
					if (pdfCosStream != null)
					{
						glyphStreams[i] = pdfCosStream.DecodedStream;
					}
				}
			}
		}
	}
}
