/*
 * Keeps font-level data for glyphs that come from stream objects rather than outlines: a matrix, a
 * four-value bounds array and a map from character code to decoded stream. IncreaseSelection finds
 * only what AllocateNode has stored, since AllocateNode is the only code that fills that map. It
 * fills it from the charProcs dictionary, using the names held in windowCache as keys. The
 * glyph-outline and name lookups return fixed empty results, null and -1.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Colorspaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core.Imaging;
using MivaFen.Rendering.Core.Shadings.Functions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Errors;
using MivaFen.Core.Filters;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Parsers;
using MivaFen.Graphics.Fonts.Standard;
using MivaFen.Graphics.Graphics2D;
using MivaFen.Graphics.Shadings.Functions;
using MivaFen.Graphics.Text;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DialogEventArgs : NodeFactory
    {
        private Dictionary<int, PdfStream> charProcStreams;
        private PdfMatrix fontMatrix;
        private double[] bounds;
        private OtfEncodingRecordTable[] encodingTables;
        /// <summary>
        /// Starts with a default PdfMatrix, bounds 0,0,1,1, an empty stream map and a one-slot
        /// encoding table array whose slot stays null.
        /// </summary>
        internal DialogEventArgs() {
            this.pathDisposed = LineStack.querySet;
            this.fontMatrix = new PdfMatrix();
            this.bounds = new double[] {
                    0,
                    0,
                    1,
                    1};
            this.charProcStreams = new Dictionary<int, PdfStream>();
            this.encodingTables = new OtfEncodingRecordTable[1];
        }
        internal PdfMatrix ExtractQueue {
            get {
                return this.fontMatrix;
            }
            set {
                this.fontMatrix = value;
            }
        }
        internal double[] ListMethod {
            get {
                return this.bounds;
            }
            set {
                this.bounds = value;
            }
        }
        internal override OtfEncodingRecordTable[] SelectForm {
            get {
                return this.encodingTables;
            }
        }
        /// <summary>
        /// Returns null for any code AllocateNode did not store, so callers must check before
        /// reading.
        /// </summary>
        internal PdfStream IncreaseSelection(int charCode) {
            PdfStream stream;
            stream = null;
            if (this.charProcStreams.ContainsKey(charCode)) {
                stream = this.charProcStreams[charCode];
            }
            return stream;
        }
        /// <summary>
        /// Only the code 61440 is changed, to 0; every other code, negatives included, is returned
        /// as given.
        /// </summary>
        internal override int AttachMenu(int charCode) {
            if ((charCode == 61440)) {
                charCode = 0;
            }
            return charCode;
        }
        protected override GlyphDefinition LoadTreeNode(int glyphIndex, double fontSize, ExtensibleGraphicPath path) {
            return null;
        }
        internal override int GenerateVector(string glyphName) {
            return -1;
        }
        /// <summary>
        /// Walks windowCache by index. For each non-null entry it builds the key as
        /// SelectionService.CloneDialog(1) followed by the entry, and stores the DecodedStream of
        /// that charProcs value under the same index. Values that are not a PdfCosStream are
        /// skipped. Calling again overwrites earlier streams stored for the same index.
        /// </summary>
        internal void AllocateNode(PdfCosDictionary charProcs) {
            for (var i = 0; i < this.windowCache.Length; i++) {
                if ((this.windowCache[i] != null)) {
                    PdfCosStream charProc;
                    charProc = (charProcs[(SelectionService.CloneDialog(1) + this.windowCache[i])] as PdfCosStream);
                    if ((charProc != null)) {
                        this.charProcStreams[i] = charProc.DecodedStream;
                    }
                }
            }
        }
    }
}
