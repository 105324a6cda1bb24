/*
 * Acts as a DeviceResolver that keeps decoded PdfStream objects per code: CopyAction fills
 * glyphStreams from a PDF dictionary, and SplitPlugin returns them by code. It also holds a
 * settable font matrix and bounding box, and a one-slot encoding table. Its glyph-building and
 * name-lookup overrides return null and -1, and ListDeployment maps 0xF000 to 0.
 */
namespace MivaFen.Render.Win
{
    using System.Collections.Generic;

    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    using MivaFen.Core;
    using MivaFen.Core.Cos;

    internal class ToolboxScope : DeviceResolver
    {
        /// <summary>
        /// Decoded stream per code, keyed by index into reasonCount; only CopyAction fills it.
        /// </summary>
        private Dictionary<int, PdfStream> glyphStreams;

        private PdfMatrix fontMatrix;
        
        private double[] fontBoundingBox;

        private OtfEncodingRecordTable[] encodingTables;

        internal ToolboxScope()
        {
            this.activeVersion = TreeNodeSettings.valuesSet;

            this.fontMatrix          = new PdfMatrix();
            // The bounding box defaults to the unit box 0, 0, 1, 1 until ProcessAssistant is set.
            this.fontBoundingBox  = new double[] { 0, 0, 1, 1 };

            this.glyphStreams = new Dictionary<int, PdfStream>();

            // One slot, left null here.
            this.encodingTables = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix PublishView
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

        internal double[] ProcessAssistant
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

        internal override OtfEncodingRecordTable[] DeployAssembly
        {
            get 
            {
                return this.encodingTables;
            }
        }

        /// <summary>
        /// Returns null for any code CopyAction didn't store.
        /// </summary>
        internal PdfStream SplitPlugin(int code)
        {
            PdfStream svgStream = null;

            if (this.glyphStreams.ContainsKey(code))
            {
                svgStream = this.glyphStreams[code];
            }

            return svgStream;
        }

        internal override int ListDeployment(int code)
        {
            // 0xF000 becomes code 0; every other code passes through unchanged.
            if (code == 0xF000)
            {
                code = 0;
            }

            return code;
        }

        protected override GlyphDefinition RebuildConfig(int code, double glyphsByWidth, ExtensibleGraphicPath glyphPath)
        {
            return null;
        }

        internal override int GenerateDeployment(string glyphName)
        {
            return -1;
        }

        /// <summary>
        /// For each non-null entry of reasonCount, looks up the key made by appending that entry to
        /// ViewResolver.JoinLine(42022). Only values that are PdfCosStream are kept, stored decoded
        /// under the entry's index. A later call overwrites matching indexes and keeps the rest.
        /// </summary>
        internal void CopyAction(PdfCosDictionary charstringsDictionary)
        {
            for (int i = 0; i < this.reasonCount.Length; i++)
            {
                if (this.reasonCount[i] != null)
                {
                    PdfCosStream svgDocumentStream = charstringsDictionary[ViewResolver.JoinLine(42022) + this.reasonCount[i]] as PdfCosStream;
                    if (svgDocumentStream != null)
                    {
                        this.glyphStreams[i] = svgDocumentStream.DecodedStream;
                    }
                }
            }
        }
    }
}
