/*
 * Keeps font-level data: a font matrix, a bounding box, one encoding-table slot and decoded
 * subroutine streams keyed by table index. ReplaceView fills the streams from a COS dictionary,
 * and UpdateClient reads them back. Lookups by glyph id or name give nothing: TestDeployment
 * returns null and HideNode returns -1.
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
	internal class EmulatorDesigner  : ToolbarProvider
	{
		private Dictionary<int, PdfStream> _CharStringsLocalSubrs;
		
		private PdfMatrix _FontMatrix;
		
		private double[] _FontBBox;
		
		private OtfEncodingRecordTable[] _defaultEncodingsTable;

		
		internal EmulatorDesigner()
		{
			lineCache = ServerSet.activeKeywords;
			_FontMatrix = new PdfMatrix();
			// The box is {0, 0, 1, 1} until SortActivity is set.
			_FontBBox = new double[4] {0, 0, 1, 1};
			
			_CharStringsLocalSubrs = new Dictionary<int, PdfStream>();
			_defaultEncodingsTable = new OtfEncodingRecordTable[1];
		}
		
		internal PdfMatrix CloseMethod
		{
			get
			{
				return _FontMatrix;
			}
			set
			{
				_FontMatrix = value;
			}
		}
		
		
		internal double[] SortActivity
		{
			get
			{
				return _FontBBox;
			}
			set
			{
				_FontBBox = value;
			}
		}
		

		internal override OtfEncodingRecordTable[] ResolveVector
		{
			get
			{
				return _defaultEncodingsTable;
			}
		}
		
		
		/// <summary>
		/// Returns null for an index with no stored stream.
		/// </summary>
		internal PdfStream UpdateClient(int tableIndex)
		{
			PdfStream localSubr = null;
			if (_CharStringsLocalSubrs.ContainsKey(tableIndex))
			{
				localSubr = _CharStringsLocalSubrs[tableIndex];
			}

			return localSubr;
		}

		/// <summary>
		/// Maps code 0xF000 to 0; any other code comes back unchanged.
		/// </summary>
		internal override int ShowForm(int code)
		{
			if (code == 0xF000)
			{
				code = 0;
			}
			
			return code;
		}
		
		
		#region Get from font

		protected override GlyphDefinition TestDeployment(int glyphId, double fontSize, ExtensibleGraphicPath newGraphicsPath)
		{
			GlyphDefinition glyphDefinition = null;
			
			return glyphDefinition;
		}

		#endregion
		
		
		internal override int HideNode(string glyphName)
		{
			return -1;
		}

		
		#region Font loading

		/// <summary>
		/// For each non-null captionSet entry, the key is the ShowConfig(41059) string followed by
		/// that entry. Only PdfCosStream values are kept; each one's decoded stream is stored at
		/// the same index, replacing any earlier stream.
		/// </summary>
		internal void ReplaceView(PdfCosDictionary cosDictionary)
		{
			for (int i = 0; i < captionSet.Length; i++)
			{
                if (captionSet[i] != null)
                {
                    PdfCosStream cosStream = cosDictionary[ServerEventArgs.ShowConfig(41059) + captionSet[i]] as PdfCosStream;

                    if (cosStream != null)
                    {
                        _CharStringsLocalSubrs[i] = cosStream.DecodedStream;
                    }
                }
			}
		}
		#endregion
	}
}
