/*
 * Keeps per-font state for a DeviceProvider: a matrix, a four-number array that starts as 0, 0, 1,
 * 1, a one-slot encoding table array, and a map from integer indexes to decoded PdfStream objects.
 * Detach fills the map from a COS dictionary using the inherited nodeCount names, and ProcessGroup
 * reads it back. Building a glyph by code answers null, and lookup by name answers -1.
 */
using MivaFen.Core;
using MivaFen.Core.Security.Cryptography;
using MivaFen.Graphics;
using MivaFen.Graphics.ColorSpace;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Graphics.Shading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Decoding;



namespace MivaFen.Render.Uwp
{
    internal class BuilderContext : DeviceProvider
    {
        /// <summary>
        /// Keys are the nodeCount indexes whose names matched a stream during Detach.
        /// </summary>
        private Dictionary<int, PdfStream> nextAddress;

        private PdfMatrix filterCollection;
        private double[] cancelCollection;
        private OtfEncodingRecordTable[] namesCollection;

        internal BuilderContext()
        {
            outputEnabled = ActivatorProvider.handlerList;
            filterCollection = new PdfMatrix();
            // The getter returns this same array, so element changes made through ConnectWindow
            // are seen here.
            cancelCollection = new double[] { 0, 0, 1, 1 };
            nextAddress = new Dictionary<int, PdfStream>();
            namesCollection = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix AddOptions
        {
            get { return filterCollection; }
            set { filterCollection = value; }
        }

        internal double[] ConnectWindow
        {
            get { return cancelCollection; }
            set { cancelCollection = value; }
        }

        internal override OtfEncodingRecordTable[] GenerateMenuItem
        {
            get { return namesCollection; }
        }

        /// <summary>
        /// Null for any index that Detach never matched.
        /// </summary>
        internal PdfStream ProcessGroup(int nameMap)
        {
            PdfStream fontStream = null;
            if (nextAddress.ContainsKey(nameMap))
                fontStream = nextAddress[nameMap];
            return fontStream;
        }

        /// <summary>
        /// Only 0xF000 itself is changed to 0; a code such as 0xF041 comes back unchanged.
        /// </summary>
        internal override int CheckQueue(int nameMap)
        {
            // encoding 3.0 contains 0xF000 unicode offset to prevent conflict with already existing Unicode values
            // that would be interpreted as symbol glyphs
            // full unicode range is still mapped correctly
            if (nameMap == 0xF000)
                nameMap = 0;
            return nameMap;
        }

        protected override GlyphDefinition NavigateDeployment(int nameMap, double currentHandler, ExtensibleGraphicPath containerInstance)
        {
            return null;
        }

        internal override int AttachClient(string nameMap)
        {
            return -1;
        }

        internal void Detach(PdfCosDictionary nameMap)
        {
            // Each set name is looked up as a key with a leading slash. Missing keys and values
            // that are not streams leave any earlier entry for that index unchanged.
            for (int i = 0; i < nodeCount.Length; i++)
            {
                if (nodeCount[i] != null)
                {
                    PdfCosStream fontStream = nameMap["/" + nodeCount[i]] as PdfCosStream;
                    if (fontStream != null)
                        nextAddress[i] = fontStream.DecodedStream;
                }
            }
        }
    }
}
