/*
 * Holds per-font data for a font whose glyphs are kept as decoded PDF streams keyed by code: a
 * font matrix, a font box defaulting to 0 0 1 1, and a one-slot encoding table array. CopyDialog
 * fills the streams from a PDF dictionary, and HideDirectory looks them up later.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Mono
{
	internal class CommandCollection : MethodLoader
	{
		/// <summary>
		/// Decoded streams keyed by the position of their name in nextFilter.
		/// </summary>
		private Dictionary<int, MivaFen.Core.PdfStream> glyphStreams;
		private MivaFen.Graphics.PdfMatrix fontMatrix;
		private double[] fontBox;
		private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] encodingTables;
		internal CommandCollection()
		{
			versionInstance = ToolbarResolver.uriMap;
			fontMatrix = new MivaFen.Graphics.PdfMatrix();
			fontBox = new double[4]{ 0 , 0 , 1 , 1 };
			glyphStreams = new Dictionary<int, MivaFen.Core.PdfStream>();
			encodingTables = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
		}

		internal MivaFen.Graphics.PdfMatrix CopyMemory {
			get {
				return fontMatrix;
			}
			set {
				fontMatrix = value;
			}
		}

		internal double[] SearchNetwork {
			get {
				return fontBox;
			}
			set {
				fontBox = value;
			}
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] RemoveStub {
			get {
				return encodingTables;
			}
		}

		/// <summary>
		/// Returns null for codes that CopyDialog did not store.
		/// </summary>
		internal MivaFen.Core.PdfStream HideDirectory(int code)
		{
			MivaFen.Core.PdfStream stream = null;
			if (glyphStreams.ContainsKey(code)) {
				stream = glyphStreams[code];
			}
			return stream;
		}

		/// <summary>
		/// Only 61440 is remapped, to 0; any other code, such as 65, comes back unchanged.
		/// </summary>
		internal override int RebuildActivator(int code)
		{
			if (code == 61440) {
				code = 0;
			}
			return code;
		}

		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition SplitStub(int code, double width, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
		{
			return null;
		}

		/// <summary>
		/// Every name gives -1.
		/// </summary>
		internal override int ListActivator(string name)
		{
			return -1;
		}

		internal void CopyDialog(MivaFen.Core.Cos.PdfCosDictionary dictionary)
		{
			// Each non-null entry of nextFilter is looked up under a key made of
			// AssistantSet.EditComponent(41059) followed by the entry. Only stream values are
			// kept, stored under the entry's index i.
			for (int i = 0; i < nextFilter.Length; i++) {
				if (nextFilter[i] != null) {
					MivaFen.Core.Cos.PdfCosStream csDecFile = dictionary[AssistantSet.EditComponent(41059) + nextFilter[i]] as MivaFen.Core.Cos.PdfCosStream;
					if (csDecFile != null) {
						glyphStreams[i] = csDecFile.DecodedStream;
					}
				}
			}
		}
	}
}
