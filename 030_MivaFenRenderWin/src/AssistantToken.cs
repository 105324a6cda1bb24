/*
 * Maps character codes to decoded PDF streams taken from a procedures dictionary, and carries a
 * font matrix and a bounding box. ToggleToolbox fills the code-to-stream map from the nextQuery
 * names. ReducePlugin reads that map back and returns null for codes that have no stream.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	internal class AssistantToken : ImageType
	{
		private Dictionary<int, PdfStream> glyphStreams;

		private PdfMatrix fontMatrix;

		private double[] boundingBox;

		private OtfEncodingRecordTable[] encodingTables;

		internal PdfMatrix ConnectMenu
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

		internal double[] DisposeToolbar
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

		internal override OtfEncodingRecordTable[] UpdateConnection
		{
			get
			{
				return encodingTables;
			}
		}

		internal AssistantToken()
		{
			currentHandler = GroupStack.outputID;
			fontMatrix = new PdfMatrix();
			// Defaults to the unit square until DisposeToolbar is set.
			boundingBox = new double[4]
			{
				0.0,
				0.0,
				1.0,
				1.0
			};
			glyphStreams = new Dictionary<int, PdfStream>();
			encodingTables = new OtfEncodingRecordTable[1];
		}

		internal PdfStream ReducePlugin(int code)
		{
			PdfStream result = null;
			if (glyphStreams.ContainsKey(code))
			{
				result = glyphStreams[code];
			}
			return result;
		}

		/// <summary>
		/// Code 61440 becomes 0, and every other code passes through unchanged.
		/// </summary>
		internal override int SearchAssistant(int code)
		{
			if (code == 61440)
			{
				code = 0;
			}
			return code;
		}

		protected override GlyphDefinition GenerateTextFile(int code, double size, ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int ChangeEmulator(string name)
		{
			return -1;
		}

		/// <summary>
		/// Slot i stays empty when nextQuery[i] is null or when the dictionary value for it is not
		/// a stream. A later call overwrites entries that have the same index.
		/// </summary>
		internal void ToggleToolbox(PdfCosDictionary procedures)
		{
			for (int i = 0; i < nextQuery.Length; i++)
			{
				if (nextQuery[i] != null)
				{
					PdfCosStream pdfCosStream = (procedures[AssemblyResolver.DeleteControl(42022) + nextQuery[i]] as PdfCosStream);
					if (pdfCosStream != null)
					{
						glyphStreams[i] = pdfCosStream.DecodedStream;
					}
				}
			}
		}
	}
}
