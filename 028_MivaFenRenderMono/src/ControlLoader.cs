/*
 * Holds per-font state for a font whose glyphs are PDF content streams: a matrix, a bounding box,
 * a one-slot encoding table array and a map from character code to decoded stream.
 * NavigateTeltanex fills that map from a charProcs dictionary using the names in keywordsHandle,
 * and InsertDevice reads from it later.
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
	internal class ControlLoader : SymbolStream
	{
		private Dictionary<int, PdfStream> glyphStreams;
		private PdfMatrix fontMatrix;
		private double[] fontBox;
		private OtfEncodingRecordTable[] encodingTables;
		internal ControlLoader()
		{
			sessionToken = ConditionService.activeVersion;
			fontMatrix = new PdfMatrix();
			fontBox = new double[]
			{
				0.0,
				0.0,
				1.0,
				1.0
			};
			glyphStreams = new Dictionary<int, PdfStream>();
			encodingTables = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix NavigateCommand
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

		internal double[] UnregisterMenuItem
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

		internal override OtfEncodingRecordTable[] EditSymbol
		{
			get
			{
				return encodingTables;
			}
		}

		/// <summary>
		/// Returns null for any code that was never loaded.
		/// </summary>
		internal PdfStream InsertDevice(int code)
		{
			PdfStream result = null;
			if (glyphStreams.ContainsKey(code))
			{
				result = glyphStreams[code];
			}
			return result;
		}

		/// <summary>
		/// Maps 61440 to 0 and returns every other code unchanged.
		/// </summary>
		internal override int RegisterActivator(int code)
		{
			if (code == 61440)
			{
				code = 0;
			}
			int item = code;
			return item;
		}
		protected override GlyphDefinition ClearCondition(int code, double size)
		{
			return null;
		}

		internal override int InsertStore(string glyphName)
		{
			return -1;
		}
		/// <summary>
		/// For each non-null name, the lookup key is the string from
		/// TreeNodeInfo.FindDirectory(41000) followed by the name. Entries that are missing or are
		/// not streams are skipped, and the map is keyed by array index.
		/// </summary>
		internal void NavigateTeltanex(PdfCosDictionary charProcs)
		{
			for (int i = 0; i < keywordsHandle.Length; i++)
			{
				if (keywordsHandle[i] != null)
				{
					PdfCosStream pdfCosStream = charProcs[TreeNodeInfo.FindDirectory(41000) + keywordsHandle[i]] as PdfCosStream;
					if (pdfCosStream != null)
					{
						glyphStreams[i] = pdfCosStream.DecodedStream;
					}
				}
			}
		}
	}
}
