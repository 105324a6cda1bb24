/*
 * Describes a font whose glyphs are streams. It holds a font matrix, bounds that default to 0, 0,
 * 1, 1, and a map from code to decoded glyph stream. PublishServer fills that map from a
 * dictionary, and FormatNode reads it back, returning null for codes that were never loaded.
 */
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class FileToken : XmlFileType
	{
		private Dictionary<int, PdfStream> glyphStreams;

		private PdfMatrix fontMatrix;

		private double[] fontBounds;

		private OtfEncodingRecordTable[] encodingTables;

		internal PdfMatrix SaveStub
		{
			get
			{
				return this.fontMatrix;
			}
			set
			{
				this.fontMatrix = value;
			}
		}

		internal double[] ConnectContext
		{
			get
			{
				return this.fontBounds;
			}
			set
			{
				this.fontBounds = value;
			}
		}

		internal override OtfEncodingRecordTable[] TestFunction
		{
			get
			{
				return this.encodingTables;
			}
		}

		internal FileToken()
		{
			this.previousPath = IconFactory.rootCaption;
			this.fontMatrix = new PdfMatrix();
			this.fontBounds = new double[]
			{
				0.0,
				0.0,
				1.0,
				1.0
			};
			this.glyphStreams = new Dictionary<int, PdfStream>();
			this.encodingTables = new OtfEncodingRecordTable[1];
		}

		internal PdfStream FormatNode(int code)
		{
			PdfStream result = null;
			if (this.glyphStreams.ContainsKey(code))
			{
				result = this.glyphStreams[code];
			}
			return result;
		}

		internal override int PublishEmulator(int code)
		{
			// Code 61440 is mapped to 0; every other code passes through unchanged.
			if (code == 61440)
			{
				code = 0;
			}
			return code;
		}

		protected override GlyphDefinition AddLine(int code, double value)
		{
			return null;
		}

		internal override int DetachDisk(string name)
		{
			return -1;
		}

		internal void PublishServer(PdfCosDictionary dictionary)
		{
			for (int i = 0; i < this.lastId.Length; i++)
			{
				if (this.lastId[i] != null)
				{
					// The key is the string from DriveStack.CloseMemory(1) followed by the name at
					// index i. Entries that are not streams are skipped, and each stream found is
					// stored under i.
					PdfCosStream pdfCosStream = dictionary[DriveStack.CloseMemory(1) + this.lastId[i]] as PdfCosStream;
					if (null != pdfCosStream)
					{
						this.glyphStreams[i] = pdfCosStream.DecodedStream;
					}
				}
			}
		}
	}
}
