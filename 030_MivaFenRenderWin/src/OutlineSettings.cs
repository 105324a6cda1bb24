/*
 * Holds per-font settings: a font matrix, a bounding box, a one-entry cmap array and a map from
 * character code to decoded glyph stream. It also overrides DomainResolver members with fixed
 * results. CleanSymbol fills the map from a charProcs dictionary, and until then CopyActivity
 * returns null for every code.
 */
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal class OutlineSettings : DomainResolver
	{
		private static class OpenTypeTableConstants
		{
			internal const int MAC_ROMAN_SYMBOL_ENCODING_CODE = 61440;
			internal const int WINANSI_SYMBOL_CODE = 0;
		}

		private Dictionary<int, PdfStream> _symbolSetMap;

		private PdfMatrix _fontMatrix;
		private double[]  _bbox;
		private OtfEncodingRecordTable[] _cmapTable;

		internal OutlineSettings()
		{
			handlerCache = DockingPaneStream.lastCaption;
			_fontMatrix = new PdfMatrix();
			// Defaults to the unit box {0,0,1,1} until DetachVector is set.
			_bbox = new double[]{0,0,1,1};
			_symbolSetMap = new Dictionary<int, PdfStream>();
			// One entry, initially null; CheckClient returns this same array.
			_cmapTable = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix AllocateProcess
		{
			get
			{
				return _fontMatrix;
			}
			set
			{
				_fontMatrix = value;
			}
		}

		internal double[] DetachVector
		{
			get
			{
				return _bbox;
			}
			set
			{
				_bbox = value;
			}
		}

		internal override OtfEncodingRecordTable[] CheckClient
		{
			get
			{
				return _cmapTable;
			}
		}

		internal PdfStream CopyActivity(int code)
		{
			PdfStream res = null;

			if (_symbolSetMap.ContainsKey(code))
				res = _symbolSetMap[code];

			return res;
		}
		
		/// <summary>
		/// Only code 61440 is remapped, to 0; every other code passes through unchanged.
		/// </summary>
		internal override int JoinLine(int code)
		{
			if (code == OpenTypeTableConstants.MAC_ROMAN_SYMBOL_ENCODING_CODE)
				code = OpenTypeTableConstants.WINANSI_SYMBOL_CODE;

			return code;
		}

		protected override GlyphDefinition SelectToolbar(int code, double width, ExtensibleGraphicPath path)
		{
			return  null;
		}

		internal override int OpenBookmark(string c)
		{
			return -1;
		}

		internal void CleanSymbol(PdfCosDictionary charProcs)
		{
			// The index of each non-null syncObjectSet entry is the map key. Entries whose
			// charProcs value isn't a stream stay unmapped, and a repeated call overwrites earlier
			// streams for the same key.
			for (int key = 0; key < syncObjectSet.Length; key ++)
			{
				if (syncObjectSet[key] != null)
				{
					var stream = charProcs[ContextList.RebuildFunction(42022) + syncObjectSet[key]] as PdfCosStream;
					if (stream != null)
					{
						_symbolSetMap[key] = stream.DecodedStream;
					}
				}
			}
		}			
	}	
}
