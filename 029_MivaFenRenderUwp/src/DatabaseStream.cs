/*
 * Supplies a SymbolFactory whose own glyph and name lookups return nothing (null or -1) and which
 * instead keeps a table of decoded streams keyed by index. ListCondition fills that table from a
 * PDF dictionary using the inherited activeData names, and UpdateClient reads entries back. A
 * matrix and a four-value array are held for callers through LoadNode and FindToolbar.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	internal class DatabaseStream : SymbolFactory
	{
		private Dictionary<int, PdfStream> firstFont;

		private PdfMatrix uriInitialized;

		private double[] previousTimer;

		private OtfEncodingRecordTable[] generatorToken;

		internal PdfMatrix LoadNode
		{
			get
			{
				return uriInitialized;
			}
			set
			{
				uriInitialized = value;
			}
		}

		internal double[] FindToolbar
		{
			get
			{
				return previousTimer;
			}
			set
			{
				previousTimer = value;
			}
		}

		internal override OtfEncodingRecordTable[] UpdateEditor => generatorToken;

		internal DatabaseStream()
		{
			syncObjectDisposed = OutlineSerializer.nextName;
			uriInitialized = new PdfMatrix();
			// Holds 0, 0, 1, 1 until a caller replaces it through FindToolbar.
			previousTimer = new double[4] { 0.0, 0.0, 1.0, 1.0 };
			firstFont = new Dictionary<int, PdfStream>();
			generatorToken = new OtfEncodingRecordTable[1];
		}

		/// <summary>
		/// Returns null for any index that ListCondition did not fill.
		/// </summary>
		internal PdfStream UpdateClient(int parentLine)
		{
			PdfStream result = null;
			if (firstFont.ContainsKey(parentLine))
			{
				result = firstFont[parentLine];
			}
			return result;
		}

		internal override int DeleteDrive(int parentLine)
		{
			// Maps 61440 to 0 and returns any other code unchanged.
			if (parentLine == 61440)
			{
				parentLine = 0;
			}
			return parentLine;
		}

		protected override GlyphDefinition InsertConnection(int parentLine, double childLock, ExtensibleGraphicPath currentUrl)
		{
			return null;
		}

		internal override int ReplaceEmulator(string parentLine)
		{
			return -1;
		}

		internal void ListCondition(PdfCosDictionary parentLine)
		{
			for (int i = 0; i < activeData.Length; i++)
			{
				// Keys are the name with a leading slash; null names and values that are not
				// streams are skipped, and a repeated call overwrites entries already filled.
				if (activeData[i] != null && parentLine["/" + activeData[i]] is PdfCosStream pdfCosStream)
				{
					firstFont[i] = pdfCosStream.DecodedStream;
				}
			}
		}
	}
}
