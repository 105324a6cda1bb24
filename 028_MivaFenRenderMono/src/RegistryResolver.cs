/*
 * Holds per-font data for glyphs given as PdfStream objects: a font matrix, a bounding box that
 * starts as 0 0 1 1, and decoded glyph streams keyed by code. ListAction fills the stream map from
 * a glyph procedures dictionary, and PrintTextFile looks streams up.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	internal class RegistryResolver : MenuStack
	{
		private Dictionary<int, PdfStream> glyphStreams;
		private PdfMatrix fontMatrix;
		private double[] fontBoundingBox;
		private OtfEncodingRecordTable[] encodingTables;

		internal RegistryResolver()
		{
			this.urlInitialized = DockingPaneLayout.nextWrapper;
			this.fontMatrix = new PdfMatrix();
			this.fontBoundingBox = new double[]
			{
				0.0,
				0.0,
				1.0,
				1.0
			};
			this.glyphStreams = new Dictionary<int, PdfStream>();
			// One slot, left null.
			this.encodingTables = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix HidePlugin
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

		internal double[] ExtractConnection
		{
			get
			{
				return this.fontBoundingBox;
			}
			set
			{
				this.fontBoundingBox = value;
			}
		}

		internal override OtfEncodingRecordTable[] ConnectClient
		{
			get
			{
				return this.encodingTables;
			}
		}

		/// <summary>
		/// Returns null for any code that ListAction did not store.
		/// </summary>
		internal PdfStream PrintTextFile(int code)
		{
			PdfStream result = null;
			if (this.glyphStreams.ContainsKey(code))
			{
				result = this.glyphStreams[code];
			}
			return result;
		}

		/// <summary>
		/// Code 61440 maps to 0, and every other code passes through unchanged.
		/// </summary>
		internal override int LoadMemory(int code)
		{
			if (code == 61440)
			{
				code = 0;
			}
			return code;
		}

		/// <summary>
		/// Always returns null.
		/// </summary>
		protected override GlyphDefinition ShowBookmark(int code, double size, ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int ChangeNode(string glyphName)
		{
			return -1;
		}

		/// <summary>
		/// For each non-null name at index i of the inherited cancelHeader array, looks up the key
		/// made of a fixed prefix plus that name. When a stream is found, its DecodedStream is
		/// stored under i; entries that are not streams are skipped.
		/// </summary>
		internal void ListAction(PdfCosDictionary glyphProcedures)
		{
			for (int i = 0; i < this.cancelHeader.Length; i++)
			{
				if (this.cancelHeader[i] != null)
				{
					PdfCosStream pdfCosStream = ((PdfCosDictionary)glyphProcedures)[PartitionStream.FindBuilder(41059) + this.cancelHeader[i]] as PdfCosStream;
					if (pdfCosStream != null)
					{
						this.glyphStreams[i] = pdfCosStream.DecodedStream;
					}
				}
			}
		}
	}
}
