/*
 * Keeps decoded glyph content streams by character code, plus a font matrix, bounding box and
 * encoding table array. CleanDevice must run before DisableStream can return anything: it walks
 * the inherited syncObjectHeader names, finds each under a prefixed key in the given glyph
 * procedure dictionary, and stores the decoded stream at that name's array index.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class RegistryTree : EmulatorEventArgs
    {
        private Dictionary<int, PdfStream> glyphStreams;
        private PdfMatrix fontMatrix;
        private double[] fontBoundingBox;
        private OtfEncodingRecordTable[] encodingTables;

        internal RegistryTree()
        {
            this.urlMap = TextFileTree.rootValues;
            this.fontMatrix = new PdfMatrix();
            // The box runs from 0,0 to 1,1 until OrderStub replaces it.
            this.fontBoundingBox = new double[] { 0, 0, 1, 1 };
            this.glyphStreams = new Dictionary<int, PdfStream>();
            // Holds one slot, which the constructor leaves null.
            this.encodingTables = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix OpenMenu
        {
            get
            {
                return this.fontMatrix;
            }
            set
            {
                this.fontMatrix = value;
            }
        }

        internal double[] OrderStub
        {
            get
            {
                return this.fontBoundingBox;
            }
            set
            {
                this.fontBoundingBox = value;
            }
        }

        internal override OtfEncodingRecordTable[] ExtractRegistry
        {
            get
            {
                return this.encodingTables;
            }
        }

        internal PdfStream DisableStream(int code)
        {
            // Codes that CleanDevice never stored give null rather than throwing.
            PdfStream stream = null;
            if (this.glyphStreams.ContainsKey(code))
            {
                stream = this.glyphStreams[code];
            }
            return stream;
        }

        internal override int SplitEmulator(int code)
        {
            // Code 61440 is folded to 0, and every other code comes back unchanged.
            if (code == 61440)
            {
                code = 0;
            }
            return code;
        }

        protected override GlyphDefinition FreeDomain(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
        {
            // No outline is built here, so callers always get null.
            return null;
        }

        internal override int AttachVector(string glyphName)
        {
            // Glyph names are not resolved here: every name gives -1.
            return -1;
        }

        internal void CleanDevice(PdfCosDictionary glyphProcedures)
        {
            for (int i = 0; i < this.syncObjectHeader.Length; i++)
            {
                // Null names are skipped, so that index keeps no stream.
                if (this.syncObjectHeader[i] != null)
                {
                    // The array index becomes the code, so a name at index 65 is stored under code
                    // 65. Missing entries and entries that are not streams become null through the
                    // as-cast and are skipped.
                    PdfCosStream glyphStream = glyphProcedures[ServerLayout.CleanContext(1) + this.syncObjectHeader[i]] as PdfCosStream;
                    if (glyphStream != null)
                    {
                        this.glyphStreams[i] = glyphStream.DecodedStream;
                    }
                }
            }
        }
    }
}
