/*
 * A FunctionSet whose glyphs are content streams from a PDF CharProcs dictionary rather than
 * outlines. ShowDockingPane fills a map from character code to decoded stream, and TestImage reads
 * it. It has no outline support: DetachConfig always returns null and ReplaceStore returns -1. The
 * matrix and bounds properties carry the glyph-space transform and box, with bounds starting as 0,
 * 0, 1, 1.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using PdfGraphicsPdfMatrix = MivaFen.Graphics.PdfMatrix;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class TreeNodeService : FunctionSet
    {
        private Dictionary<int, PdfStream> glyphStreams;
        internal TreeNodeService()
        {
            categoryEnabled = AddinProvider.colorEnabled;
            matrix = new PdfGraphicsPdfMatrix();
            bounds = new double[] { 0, 0, 1, 1 };
            glyphStreams = new Dictionary<int, PdfStream>();
            // RemoveAction returns this one-slot array, whose single entry is null.
            encodingRecords = new OtfEncodingRecordTable[1];
        }

        private PdfGraphicsPdfMatrix matrix;
        internal PdfGraphicsPdfMatrix DisconnectGroup
        {
            get => matrix;
            set => matrix = value;
        }

        private double[] bounds;
        internal double[] QuoteNetwork
        {
            get => bounds;
            set => bounds = value;
        }

        internal PdfStream TestImage(int code)
        {
            PdfStream stream = null;
            // Codes with no stored stream return null.
            if (glyphStreams.ContainsKey(code))
            {
                stream = glyphStreams[code];
            }
            return stream;
        }

        private OtfEncodingRecordTable[] encodingRecords;
        internal override OtfEncodingRecordTable[] RemoveAction => encodingRecords;

        internal override int ChangeDrive(int code)
        {
            // Code 61440 is mapped to 0; every other code passes through unchanged.
            if (code == 61440)
            {
                code = 0;
            }
            return code;
        }

        protected override GlyphDefinition DetachConfig(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int ReplaceStore(string glyphName)
        {
            return -1;
        }

        /// <summary>
        /// Must run before TestImage, because it fills glyphStreams. For each non-null name, the
        /// key is the name prefixed with TemplateLoader.FreePage(1), and the decoded stream is
        /// stored under index i. Missing or non-stream entries are skipped and leave no map entry.
        /// </summary>
        internal void ShowDockingPane(PdfCosDictionary charProcs)
        {
            for (int i = 0; i < messageEnabled.Length; i++)
            {
                if (messageEnabled[i] == null)
                {
                    continue;
                }
                PdfCosStream cosStream = charProcs[TemplateLoader.FreePage(1) + messageEnabled[i]] as PdfCosStream;
                if (cosStream != null)
                {
                    glyphStreams[i] = cosStream.DecodedStream;
                }
            }
        }
    }
}
