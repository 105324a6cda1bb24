/*
 * Stores per-font state for a font whose glyphs come as streams: a matrix, a bounding box, a
 * one-slot encoding-table array, and a map from code to decoded stream. CheckServer fills that map
 * from the inherited namesLength array and a dictionary, and GenerateResource later reads it back.
 * The remaining overrides return fixed results: DeleteEmulator returns null, TestAssembly returns
 * -1, and DisableVector turns 0xF000 into 0 and returns any other value unchanged.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class EditorInvoker : WindowCollection
    {
        private Dictionary<int, MivaFen.Core.PdfStream> charProcs;
        private PdfMatrix fontMatrix;
        private double[] fontBBox;

        private OtfEncodingRecordTable[] encodingTables;

        internal EditorInvoker()
        {

            childCategory = VectorTable.childOptions;
            fontMatrix = new PdfMatrix();
            // The default box spans 0 to 1 on both axes until LoadPackage is assigned.
            fontBBox = new double[] { 0.0, 0.0, 1.0, 1.0 };
            charProcs = new Dictionary<int, MivaFen.Core.PdfStream>();
            // The array has one slot and nothing here fills it, so SelectPath returns an array
            // holding one null entry.
            encodingTables = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix ListCondition
        {
            get
            {
                return fontMatrix;
            }

            set
            {
                fontMatrix = value;
            }
        }

        internal double[] LoadPackage
        {
            get
            {
                return fontBBox;
            }

            set
            {
                fontBBox = value;
            }
        }

        internal override OtfEncodingRecordTable[] SelectPath
        {
            get
            {
                return encodingTables;
            }
        }

        /// <summary>
        /// Returns null for any code that CheckServer never stored.
        /// </summary>
        internal MivaFen.Core.PdfStream GenerateResource(int code)
        {
            MivaFen.Core.PdfStream stream = null;
            if (charProcs.ContainsKey(code))
            {
                stream = charProcs[code];
            }

            return stream;
        }

        internal override int DisableVector(int flex)
        {
            if (flex == 0xF000)
            {
                flex = 0;
            }

            return flex;
        }

        protected override GlyphDefinition DeleteEmulator(int code, double size, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int TestAssembly(string name)
        {
            int result = -1;
            return result;
        }

        /// <summary>
        /// Call this after namesLength is filled: entry i's stream is stored under code i. Null
        /// names are skipped, as are dictionary values that are not PdfCosStream. A later call
        /// overwrites codes already present.
        /// </summary>
        internal void CheckServer(PdfCosDictionary dictionary)
        {
            for (int i = 0; i < namesLength.Length; i++)
            {
                if (namesLength[i] != null)
                {
                    var stream = dictionary[PageTable.ListMemory(1) + namesLength[i]] as PdfCosStream;
                    if (stream != null)
                    {
                        charProcs[i] = stream.DecodedStream;
                    }
                }
            }
        }
    }
}
