/*
 * Stores per-font drawing data for glyphs whose outlines come from PDF streams: a font matrix, a
 * bounding box and a map from character code to decoded stream. ExtractXmlFile fills that map, so
 * ResolveAction returns null for every code until ExtractXmlFile has run.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android {

	internal class CommandEditor : EmulatorSettings {

		Dictionary<int, PdfStream> glyphStreams;

		PdfMatrix fontMatrix;
		double[] fontBBox;
		OtfEncodingRecordTable[] encodingTables;

		internal CommandEditor() {

			windowCollection = TreeNodeConverter.variableCollection;
			fontMatrix = new PdfMatrix();
			// The box starts as the unit square 0..1 on both axes until a caller replaces it
			// through SplitDockingPane.
			fontBBox = new double[] { 0.0, 0.0, 1.0, 1.0 };
			glyphStreams = new Dictionary<int, PdfStream>();
			encodingTables = new OtfEncodingRecordTable[1];
		}

		internal PdfMatrix ReplaceToolbox {

			get { return fontMatrix; }
			set { fontMatrix = value; }
		}

		internal double[] SplitDockingPane {

			get { return fontBBox; }
			set { fontBBox = value; }
		}

		internal override OtfEncodingRecordTable[] ReplaceLine {

			get { return encodingTables; }
		}

		internal PdfStream ResolveAction(int code) {
			PdfStream stream = null;
			if (glyphStreams.ContainsKey(code)) {
				stream = glyphStreams[code];
			}
			return stream;
		}

		internal override int JoinControl(int code) {

			// Code 0xF000 is folded to 0, and every other code passes through unchanged.
			if (code == 0xF000) {
				code = 0;
			}
			return code;
		}

		protected override GlyphDefinition DisableMemory(int code,
			double size, ExtensibleGraphicPath path) {

			return null;
		}

		internal override int DisconnectNetwork(string name) {
			int index = -1;
			return index;
		}

		internal void ExtractXmlFile(PdfCosDictionary charProcs) {

			// Position i in generatorPosition becomes the map key. A code gets an entry only if
			// its name is non-null and the dictionary value found for it is a stream.
			for (int i = 0; i < generatorPosition.Length; i ++) {
				
				if (generatorPosition[i] != null) {
					PdfCosStream sstream = charProcs[AspectCollection.DetachAction(1) + generatorPosition[i]] as PdfCosStream;
					
					if (sstream != null) {
						glyphStreams[i] = sstream.DecodedStream;
					}
				}
			}
		}
	}
}
