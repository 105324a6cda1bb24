/*
 * Keeps decoded streams keyed by integer code. RebuildOutline looks up each non-null nextUrl entry
 * in a dictionary, under a key prefixed by FormInvoker.ViewDomain(1), and stores the decoded
 * stream under that entry's index. BatchBuildMenuItem later returns the stored stream, or null if
 * there is none. The constructor sets a unit-square bounds array and a one-slot encoding table
 * array whose slot starts null. RegisterIcon returns null and OpenDeployment returns -1.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo {
	internal class AssistantCollection : MethodService {

		private readonly Dictionary<int, PdfStream> glyphStreams;
		internal AssistantCollection() {
			optionsLength = BuilderLoader.firstId;
			matrix = new PdfMatrix();
			bounds = new[] { 0.0, 0.0, 1.0, 1.0 };
			glyphStreams = new Dictionary<int, PdfStream>();
			encodingTables = new OtfEncodingRecordTable[1];
		}
		private PdfMatrix matrix;
		internal PdfMatrix CheckDisk {
			get {
				return matrix;
			}
			set {
				matrix = value;
			}
		}
		private double[] bounds;
		internal double[] DeleteStore {
			get {
				return bounds;
			}
			set {
				bounds = value;
			}
		}
		private OtfEncodingRecordTable[] encodingTables;
		internal override OtfEncodingRecordTable[] QuoteSolution {
			get {
				return encodingTables;
			}
		}
		internal PdfStream BatchBuildMenuItem(int code) {
			PdfStream stream = null;
			if (glyphStreams.ContainsKey(code)) {
				stream = glyphStreams[code];
			}
			return stream;
		}
		/// <summary>
		/// Code 0xF000 is mapped to 0; any other code is returned as given.
		/// </summary>
		internal override int ProcessActivity(int code) {
			if (code == 0xF000) {
				code = 0;
			}
			return code;
		}
		protected override GlyphDefinition RegisterIcon(int code, double size, ExtensibleGraphicPath path) {
			return null;
		}
		internal override int OpenDeployment(string name) {
			return -1;
		}
		/// <summary>
		/// An index whose key is missing or not a PdfCosStream keeps any stream stored for it
		/// earlier.
		/// </summary>
		internal void RebuildOutline(PdfCosDictionary dictionary) {
			for (int index = 0; index < nextUrl.Length; index++) {
				if (nextUrl[index] != null) {
					PdfCosStream stream;
					if (((stream = dictionary[FormInvoker.ViewDomain(1) + nextUrl[index]] as PdfCosStream) != null)) {
						glyphStreams[index] = stream.DecodedStream;
					}
				}
			}
		}
	}
}
