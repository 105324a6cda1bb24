/*
 * Stores per-code glyph content streams read from a PDF Cos dictionary, next to a font matrix and
 * bounding box that callers may replace. The glyph map starts empty, so CheckSelection finds
 * nothing until ProcessToolbox has run. ToggleNetwork answers null and EnableBuilder -1 for every
 * input.
 */
using System;
using System.Collections.Generic;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MemoryEditor : EmulatorDictionary
    {
        /// <summary>
        /// Keyed by the position i in uriHeader whose named entry was found as a stream; only
        /// ProcessToolbox fills it.
        /// </summary>
        Dictionary<int, PdfStream> glyphStreams;
        PdfMatrix fontMatrix;
        double[] fontBBox;
        OtfEncodingRecordTable[] encodingTables;

        internal MemoryEditor()
        {
            parentWindow = AspectEventArgs.nextCategory;
            fontMatrix = new PdfMatrix();
            // Defaults to the unit box 0,0 to 1,1 until PublishConnection is set.
            fontBBox = new double[] { 0, 0, 1, 1 };
            glyphStreams = new Dictionary<int, PdfStream>();
            // A single-element array that LoadBuilder hands out as it is.
            encodingTables = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix UncheckBitmap
        {
            get { return fontMatrix; }
            set { fontMatrix = value; }
        }

        internal double[] PublishConnection
        {
            get { return fontBBox; }
            set { fontBBox = value; }
        }

        internal override OtfEncodingRecordTable[] LoadBuilder
        {
            get { return encodingTables; }
        }

        /// <summary>
        /// Returns null when ProcessToolbox stored no stream at this index.
        /// </summary>
        internal PdfStream CheckSelection(int glyphIndex)
        {
            PdfStream ms = null;
            if (glyphStreams.ContainsKey(glyphIndex))
            {
                ms = glyphStreams[glyphIndex];
            }

            return ms;
        }

        /// <summary>
        /// Code 0xF000 is folded to 0; every other code passes through unchanged, e.g. 0xF041 stays
        /// 0xF041.
        /// </summary>
        internal override int AddDialog(int code)
        {
            if (code == 0xF000)
            {
                code = 0;
            }

            return code;
        }

        protected override GlyphDefinition ToggleNetwork(int code, double size, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int EnableBuilder(String glyphName)
        {
            return -1;
        }

        internal void ProcessToolbox(PdfCosDictionary dictionary)
        {
            // Null names are skipped. The lookup key is the name with the
            // CommandResolver.ShowVector(1) prefix, and an entry that is missing or is not a
            // stream leaves that index unset.
            for (int i = 0; i < uriHeader.Length; i++)
            {
                if (uriHeader[i] != null)
                {
                    PdfCosStream stream = dictionary[CommandResolver.ShowVector(1) + uriHeader[i]] as PdfCosStream;
                    if (stream != null)
                    {
                        glyphStreams[i] = stream.DecodedStream;
                    }
                }
            }
        }
    }
}
