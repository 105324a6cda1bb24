/*
 * Supplies glyph procedures as decoded content streams keyed by index, alongside a font matrix and
 * a font box that starts as 0, 0, 1, 1. ResolveTemplate fills the stream table, so ToggleDirectory
 * finds nothing before it runs. The glyph-definition and name-lookup overrides return null and −1.
 */
namespace MivaFen.Render.Mono {
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;

	internal class MenuService : CommandAttribute {
		
		private Dictionary<int, PdfStream> glyphProcedures;
		
		private PdfMatrix fontMatrix;
		private double[] fontBox;
		private OtfEncodingRecordTable[] encodingTables;
		internal MenuService() {
			this.parentWindow = ConnectionConverter.pathToken;
			this.fontMatrix = new PdfMatrix();
			this.fontBox = new double[] {
				0D,
				0D,
				1D,
				1D};
			this.glyphProcedures = new Dictionary<int, PdfStream>();
			this.encodingTables = new OtfEncodingRecordTable[1];
		}
		internal PdfMatrix BuildControl {
			get {
				return this.fontMatrix;
			}
			set {
				this.fontMatrix = value;
			}
		}
		internal double[] ExitTeltanex {
			get {
				return this.fontBox;
			}
			set {
				this.fontBox = value;
			}
		}
		internal override OtfEncodingRecordTable[] ToggleMethod {
			get {
				return this.encodingTables;
			}
		}
		/// <summary>
		/// Returns null for an index that has no procedure.
		/// </summary>
		internal PdfStream ToggleDirectory(int glyphIndex) {
			PdfStream procedure = null;
			if (this.glyphProcedures.ContainsKey(glyphIndex)) {
				procedure = this.glyphProcedures[glyphIndex];
			}
			return procedure;
		}
		internal override int JoinMenuItem(int code) {
			if (code == 61440) {
				code = 0;
			}
			return code;
		}
		protected override GlyphDefinition ConnectWindow(int glyphIndex, double size, ExtensibleGraphicPath path) {
			return null;
		}
		internal override int QuoteProcess(string glyphName) {
			return -1;
		}
		/// <summary>
		/// For each non-null entry of the inherited reason array, it looks up a key made of
		/// SolutionSettings.OrderToolbar(41059) followed by the entry and stores the decoded stream
		/// under the entry's index. Keys that are missing or aren't streams are skipped.
		/// </summary>
		internal void ResolveTemplate(PdfCosDictionary procedures) {
			for (Int32 i = 0; i < this.reason.Length; i++) {
				if (this.reason[i] != null) {
					PdfCosStream stream = procedures[SolutionSettings.OrderToolbar(41059) + this.reason[i]] as PdfCosStream;
					if (stream != null) {
						this.glyphProcedures[i] = stream.DecodedStream;
					}
				}
			}
		}
	}
}
