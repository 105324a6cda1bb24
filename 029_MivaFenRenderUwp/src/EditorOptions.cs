/*
 * Holds per-font state: a matrix, a bounding box defaulting to 0,0,1,1, a one-slot encoding table
 * array and a map from code to decoded stream. UncheckBuilder is the only code that fills the map,
 * so it must run before CloneTreeNode can return anything but null. Lookups by name and glyph
 * definitions are not resolved here: ExitDevice always returns -1 and SelectPartition always
 * returns null.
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
	internal class EditorOptions : OptionsScope
	{

		private double[] boundingBox;

		private Dictionary<int, PdfStream> glyphStreams;

		private PdfMatrix fontMatrix;

		private OtfEncodingRecordTable[] encodingTables;

		internal EditorOptions()
		{
			namesAvailable = ServerOptions.parentColor;
			fontMatrix = new PdfMatrix();
			boundingBox = new double[]
			{
				0.0,
				0.0,
				1.0,
				1.0
			};
			glyphStreams = new Dictionary<int, PdfStream>();
			encodingTables = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix ExtractImage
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

		internal double[] ToggleConfig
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

		internal override OtfEncodingRecordTable[] SelectCondition
		{
			get
			{
				return encodingTables;
			}
		}

		internal PdfStream CloneTreeNode(int code)
		{
			PdfStream result = null;
			if (glyphStreams.ContainsKey(code))
			{
				result = glyphStreams[code];
			}
			return result;
		}

		/// <summary>
		/// Only code 61440 is changed, to 0; every other code is returned as it is.
		/// </summary>
		internal override int DisconnectSolution(int code)
		{
			if (code == 61440)
			{
				code = 0;
			}
			return code;
		}

		protected override GlyphDefinition SelectPartition(int code, double size, ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int ExitDevice(string name)
		{
			return -1;
		}

		/// <summary>
		/// Keys are positions in userDataCollection, not codes taken from the dictionary. A name at
		/// index 65 whose '/'-prefixed entry in procedures is a stream is stored under key 65. Null
		/// names, missing entries and non-stream values add nothing, so CloneTreeNode returns null
		/// for them.
		/// </summary>
		internal void UncheckBuilder(PdfCosDictionary procedures)
		{
			for (int i = 0; i < this.userDataCollection.Length; i++)
			{
				if (this.userDataCollection[i] != null)
				{
					PdfCosStream pdfCosStream = procedures["/" + userDataCollection[i]] as PdfCosStream;
					if (pdfCosStream != null)
					{
						glyphStreams[i] = pdfCosStream.DecodedStream;
					}
				}
			}
		}
	}
}
