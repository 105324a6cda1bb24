/*
 * Holds font-level data for a font whose glyph outlines are kept as decoded streams, with a
 * default-constructed font matrix and a bounding box of 0,0,1,1 to start with. AddStore fills the
 * stream map from a dictionary of char-string streams, and CheckMethod reads entries back by
 * index. The AddinCollection overrides return fixed values for name lookup and glyph building.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ToolboxContext : AddinCollection
	{
		private Dictionary<int, MivaFen.Core.PdfStream> _glyphStreams;
		private MivaFen.Graphics.PdfMatrix _fontMatrix;
		private double[] _fontBoundingBox;
		private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] _encodingTables;

		internal ToolboxContext()
			: base()
		{
			handlerPosition = ResourceType.versionPosition;

			_fontMatrix = new MivaFen.Graphics.PdfMatrix();
			_fontBoundingBox = new double[] { 0, 0, 1, 1 };

			_glyphStreams = new Dictionary<int, MivaFen.Core.PdfStream>();

			// One slot, left null.
			_encodingTables = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
		}

		internal MivaFen.Graphics.PdfMatrix TestNetwork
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

		internal double[] BuildServer
		{
			get
			{
				return _fontBoundingBox;
			}
			set
			{
				_fontBoundingBox = value;
			}
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] NavigateDevice
		{
			get
			{
				return _encodingTables;
			}
		}

		/// <summary>
		/// Returns null for any index that AddStore never filled.
		/// </summary>
		internal MivaFen.Core.PdfStream CheckMethod(int key)
		{
			MivaFen.Core.PdfStream result = null;

			if (_glyphStreams.ContainsKey(key))
			{
				result = _glyphStreams[key];
			}

			return result;
		}

		/// <summary>
		/// Code 0xF000 maps to 0; every other value is returned unchanged.
		/// </summary>
		internal override int ReduceMenu(int unicode)
		{
			if (unicode == 0xF000)
			{
				unicode = 0;
			}

			return unicode;
		}

		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition InsertSymbol(int glyphId, double advanceWidth, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int ToggleStub(string glyphName)
		{
			return -1;
		}

		/// <summary>
		/// For each non-null name in idDisposed, looks up the key made from PathSite.ClearVector(1)
		/// plus the name, and stores that stream's decoded data under the name's position. If the
		/// entry is missing or is not a stream, the map is left unchanged for that position.
		/// </summary>
		internal void AddStore(MivaFen.Core.Cos.PdfCosDictionary charStrings)
		{
			for (int index = 0; index < idDisposed.Length; index++)
			{
				if (idDisposed[index] != null)
				{
					MivaFen.Core.Cos.PdfCosStream stream = charStrings[PathSite.ClearVector(1) + idDisposed[index]] as MivaFen.Core.Cos.PdfCosStream;

					if (stream != null)
					{
						_glyphStreams[index] = stream.DecodedStream;
					}
				}
			}
		}
	}
}
