/*
 * Holds per-font state for a font whose glyphs are content streams: a font matrix, a bounding box,
 * one encoding-table slot and a map from character code to decoded glyph stream. RebuildTextFile
 * fills that map from a procedures dictionary, using the names in the inherited currentUri array,
 * and RegisterDockingPane reads it back. Outline building and name lookup return empty results
 * here.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActivatorContext : RegistryHelper
	{
		System.Collections.Generic.Dictionary<int, MivaFen.Core.PdfStream> glyphStreams;

		MivaFen.Graphics.PdfMatrix fontMatrix;

		double[] fontBBox;

		OtfEncodingRecordTable[] encodingTables;

		internal ActivatorContext() : base()
		{
			userDataID = RegistryInfo.captionInstance;
			fontMatrix = new MivaFen.Graphics.PdfMatrix();
			// The bounding box is the unit square until CloseEditor is set.
			fontBBox = new double[] {0, 0, 1, 1};
			glyphStreams = new System.Collections.Generic.Dictionary<int, MivaFen.Core.PdfStream>();
			encodingTables = new OtfEncodingRecordTable[1];
		}

		internal MivaFen.Graphics.PdfMatrix CloneProject
		{
			get { return fontMatrix; }
			set { fontMatrix = value; }
		}

		internal double[] CloseEditor
		{
			get
			{
				return fontBBox;
			}
			set
			{
				fontBBox = value;
			}
		}

		internal override OtfEncodingRecordTable[] DetachProject
		{
			get { return encodingTables; }
		}

		internal MivaFen.Core.PdfStream RegisterDockingPane(int code)
		{
			MivaFen.Core.PdfStream ts = null;
			// A code with no stored stream yields null rather than throwing.
			if (glyphStreams.ContainsKey(code))
			{
				ts = glyphStreams[code];
			}

			return ts;
		}

		internal override int DisableProcess(int code)
		{
			// Code 61440 is mapped to 0; every other code passes through unchanged.
			if (code == 61440)
			{
				code = 0;
			}

			return code;
		}

		protected override GlyphDefinition ConnectNode(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			return null;
		}

		internal override int SplitToolbox(string name)
		{
			return -1;
		}

		internal void RebuildTextFile(MivaFen.Core.Cos.PdfCosDictionary procedures)
		{
			for (int i = 0; i < currentUri.Length; i++)
			{
				if (currentUri[i] != null)
				{
					MivaFen.Core.Cos.PdfCosStream v = procedures[DatabaseSet.AttachAction(1) + currentUri[i]] as MivaFen.Core.Cos.PdfCosStream;
					// Values that are not streams are skipped, so code i keeps any stream it
					// already had.
					if (v != null)
					{
						glyphStreams[i] = v.DecodedStream;
					}
				}
			}
		}
	}
}
