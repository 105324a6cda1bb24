/*
 * Keeps the per-font data for an EditorSet subclass: a font matrix, a bounding box, a one-entry
 * encoding table array and decoded font-file streams keyed by slot index. NavigateMethod fills the
 * stream map from a font descriptor, and PublishTextFile reads it back, so it must run first. Code
 * 0xF000 maps to 0, while the glyph and name lookups always return null or -1.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ActionStream : EditorSet
    {
        /// <summary>
        /// Slot index to decoded stream; a slot is filled only when the descriptor held a stream
        /// for it.
        /// </summary>
        private Dictionary<int, PdfStream> fontStreams;
        private PdfMatrix fontMatrix;
        private double[] fontBoundingBox;
        private OtfEncodingRecordTable[] encodingTables;

        internal ActionStream()
        {
            variableSet = DirectorySet.captionList;
            fontMatrix = new PdfMatrix();
            // Starts as the box from (0,0) to (1,1) until a caller sets another.
            fontBoundingBox = new double[] { 0, 0, 1, 1 };

            fontStreams = new Dictionary<int, PdfStream>();
            // One slot, left null.
            encodingTables = new OtfEncodingRecordTable[1] { null };
        }

        internal PdfMatrix ProcessDomain
        {
            get { return fontMatrix; }
            set { fontMatrix = value; }
        }

        internal double[] UncheckDirectory
        {
            get { return fontBoundingBox; }
            set { fontBoundingBox = value; }
        }

        internal override OtfEncodingRecordTable[] FreeDockingPane
        {
            get { return encodingTables; }
        }

        /// <summary>
        /// Returns null for an index NavigateMethod never filled, so callers must check the result.
        /// </summary>
        internal PdfStream PublishTextFile(int index)
        {
            PdfStream stream = null;

            if (fontStreams.ContainsKey(index))
            {
                stream = fontStreams[index];
            }

            return stream;
        }

        /// <summary>
        /// Only 0xF000 is remapped, to 0; every other code passes through, e.g. 0x41 stays 0x41.
        /// </summary>
        internal override int LoadTextFile(int code)
        {
            if (code == 0xF000)
            {
                code = 0;
            }
            return code;
        }

        protected override GlyphDefinition DeployProcess(
            int code, double size, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int ShowClient(string glyphName)
        {
            return -1;
        }

        /// <summary>
        /// For each non-null parentContainer entry at position i, looks up the key
        /// ServerFactory.InsertToolbox(1) plus that entry; if the value is a PdfCosStream, its
        /// decoded stream is stored under i. Other values leave the slot as it was.
        /// </summary>
        internal void NavigateMethod(PdfCosDictionary fontDescriptor)
        {
            for (int i = 0; i < parentContainer.Length; i++)
            {
                if (parentContainer[i] != null)
                {
                    PdfCosStream fontFile = fontDescriptor[ServerFactory.InsertToolbox(1) + parentContainer[i]] as PdfCosStream;
                    if (fontFile != null)
                    {
                        fontStreams[i] = fontFile.DecodedStream;
                    }
                }
            }
        }
    }
}
