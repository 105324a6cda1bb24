/*
 * Holds the data for a font whose glyphs come from separate content streams per code: a font
 * matrix, a bounding box, one encoding table slot and a map from character code to decoded stream.
 * DetachPlugin fills that map by looking up each name of the inherited containerLength array in a
 * dictionary, and FindPartition reads it back. The class builds no outlines and offers no
 * glyph-name lookup.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Interop;
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
    internal class PartitionContext : ComponentEditor
    {
        private double[] fontBBox;
        private OtfEncodingRecordTable[] encodingTables;
        private Dictionary<int, PdfStream> charProcs;
        private PdfMatrix fontMatrix;

        internal PartitionContext()
        {
            // Set from StubService.containerID, where BuilderHelper uses
            // StubService.nextContainer.
            lockCache = StubService.containerID;

            this.fontMatrix = new PdfMatrix();
            // Default box from 0,0 to 1,1, kept until a caller sets DeployStore.
            this.fontBBox = new double[] { 0, 0, 1, 1 };

            this.charProcs = new Dictionary<int, PdfStream>();
            // One slot, left null here; GenerateDomain returns this same array.
            this.encodingTables = new OtfEncodingRecordTable[1];
        }
        internal PdfMatrix ListMenuItem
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

        internal double[] DeployStore
        {
            get
            {
                return this.fontBBox;
            }
            set
            {
                this.fontBBox = value;
            }
        }

        internal override OtfEncodingRecordTable[] GenerateDomain
        {
            get
            {
                return this.encodingTables;
            }
        }

        internal PdfStream FindPartition(int code)
        {
            PdfStream charProc = null;
            // Codes that have no stream give null.
            if (charProcs.ContainsKey(code))
            {
                charProc = charProcs[code];
            }

            return charProc;
        }
        internal override int AllocateTemplate(int code)
        {
            // Code 0xF000 is folded to 0, and every other code passes through unchanged.
            if (code == 0xF000)
            {
                code = 0;
            }
            return code;
        }

        protected override GlyphDefinition ChangePartition(int glyphCode, double size, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int ToggleServer(string glyphName)
        {
            return -1;
        }

        /// <summary>
        /// For each name at index i that is not null, looks up "/" plus the name and stores that
        /// entry's decoded stream under code i. Names with no entry, or whose entry is not a
        /// stream, are skipped, and a later call overwrites earlier streams for the same code.
        /// </summary>
        internal void DetachPlugin(PdfCosDictionary charProcsDictionary)
        {
            for (int i = 0; i < containerLength.Length; i++)
            {
                if (containerLength[i] != null)
                {
                    PdfCosStream charProc = charProcsDictionary["/" + containerLength[i]] as PdfCosStream;

                    if (charProc != null)
                    {
                        charProcs[i] = charProc.DecodedStream;
                    }
                }
            }
        }
    }
}
