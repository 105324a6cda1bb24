/*
 * Holds a code-to-stream map of glyph procedures together with a font matrix and a bounding box,
 * for a Menu subclass whose own outline builder returns nothing. RebuildSymbol fills the map from
 * a COS dictionary and NavigateIcon reads it back, so RebuildSymbol must run first for any lookup
 * to succeed.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	internal class TreeNodeCollection : Menu
	{
		private Dictionary<int, PdfStream> glyphProcedures;
		private PdfMatrix fontMatrix;
		private double[] boundingBox;
		private OtfEncodingRecordTable[] encodingTables;

		internal TreeNodeCollection()
		{
			timerAvailable = DiskSet.colorSet;
			fontMatrix = new PdfMatrix();
			// Unit box from 0,0 to 1,1 until a caller assigns another through InsertNetwork.
			boundingBox = new double[] { 0, 0, 1, 1 };
			glyphProcedures = new Dictionary<int, PdfStream>();
			encodingTables = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix DeletePlugin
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

		internal double[] InsertNetwork
		{
			get
			{
				return boundingBox;
			}
			set
			{
				boundingBox = value;
			}
		}

		internal override OtfEncodingRecordTable[] SelectConfig => encodingTables;

		/// <summary>
		/// Returns null for any code that RebuildSymbol did not fill.
		/// </summary>
		internal PdfStream NavigateIcon(int code)
		{
			PdfStream procedure = null;

			if (glyphProcedures.ContainsKey(code))
			{
				procedure = glyphProcedures[code];
			}

			return procedure;
		}

		internal override int UnregisterView(int code)
		{
			// 0xF000 is folded to 0, and every other code passes through unchanged.
			if (code == 0xF000)
			{
				code = 0;
			}

			return code;
		}

		protected override GlyphDefinition UpdateBuilder(int code, double size, ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int CloseCondition(string name)
		{
			int result = -1;
			return result;
		}

		internal void RebuildSymbol(PdfCosDictionary procedures)
		{
			// For each non-null entry, the key is StoreLoader.SelectSymbol(1) followed by that
			// entry. Only PdfCosStream values are kept, stored at index i as their decoded stream,
			// so each call replaces earlier streams at the same indices.
			for (int i = 0; i < logLength.Length; ++i)
			{
				if (logLength[i] != null)
				{
					PdfCosStream stream = procedures[StoreLoader.SelectSymbol(1) + logLength[i]] as PdfCosStream;

					if (stream != null)
					{
						glyphProcedures[i] = stream.DecodedStream;
					}
				}
			}
		}
	}
}
