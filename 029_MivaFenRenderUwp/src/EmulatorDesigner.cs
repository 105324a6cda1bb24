/*
 * Serves glyph data for a font whose glyphs are streams in a PDF dictionary, not a parsed font
 * program. RebuildPath maps each name in the inherited pathInstance table to its decoded stream,
 * and ReplaceSolution reads that map back by index. The matrix and bounding box start as defaults,
 * and the caller can replace them through the two properties.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    internal class EmulatorDesigner : EmulatorManager
    {
        /// <summary>
        /// Maps a pathInstance index to the decoded stream found for that name; only RebuildPath
        /// fills it.
        /// </summary>
        private Dictionary<int, PdfStream> idMap;
        private PdfMatrix matrix;
        private double[] bBox;
        private OtfEncodingRecordTable[] recordsTable;

        internal EmulatorDesigner()
        {
            this.userDataCache = TeltanexToken.nodeMap;
            this.matrix = new PdfMatrix();
            this.bBox = new double[] { 0, 0, 1, 1 };
            this.idMap = new Dictionary<int, PdfStream>();
            this.recordsTable = new OtfEncodingRecordTable[1];
        }
        internal PdfMatrix SaveProject
        {
            get { return this.matrix; }
            set { this.matrix = value; }
        }
        internal double[] CheckDatabase
        {
            get { return this.bBox; }
            set { this.bBox = value; }
        }
        internal override OtfEncodingRecordTable[] HideTreeNode
        {
            get { return this.recordsTable; }
        }
        /// <summary>
        /// Gives null when no stream was stored for the index, including before RebuildPath has
        /// run.
        /// </summary>
        internal PdfStream ReplaceSolution(int id)
        {
            PdfStream flate = null;
            if (this.idMap.ContainsKey(id))
            {
                flate = this.idMap[id];
            }
            return flate;
        }
        internal override int ViewConfig(int id)
        {
            if (id == 0xF000)
            {
                id = 0;
            }
            return id;
        }
        /// <summary>
        /// Outlines are never built here, so callers always get null.
        /// </summary>
        protected override GlyphDefinition EditDrive(int id, double size, ExtensibleGraphicPath path)
        {
            return null;
        }
        internal override int JoinReference(string name)
        {
            return -1;
        }
        /// <summary>
        /// Skips null names and names whose "/"-prefixed key does not hold a PdfCosStream, leaving
        /// earlier entries for those indices in place. For example, pathInstance[65] = "A" reads
        /// dictionary["/A"] and stores its DecodedStream under 65.
        /// </summary>
        internal void RebuildPath(PdfCosDictionary dictionary)
        {
            for (var i = 0; i < this.pathInstance.Length; i++)
            {
                if (this.pathInstance[i] == null)
                {
                    continue;
                }
                if (!(dictionary["/" + this.pathInstance[i]] is PdfCosStream stream))
                {
                    continue;
                }
                this.idMap[i] = stream.DecodedStream;
            }
        }
    }
}
