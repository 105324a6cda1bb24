/*
 * Holds the settings of a font whose glyphs come from streams: a font matrix and a font box
 * exposed as settable properties, and a map from glyph code to decoded stream. FreePartition fills
 * the map from a dictionary of procedures, after which Reduce looks codes up and returns null for
 * any code it did not fill. DisconnectComponent returns null and GenerateSelection returns -1 for
 * any name.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DeviceSet : OptionsLoader
    {
        private PdfMatrix fontMatrix;

        private double[] fontBox;

        private System.Collections.Generic.Dictionary<int, PdfStream> glyphProcedures;

        private OtfEncodingRecordTable[] encodingTables;

        internal DeviceSet()
        {
            keywordsID = MemoryOptions.valuesLength;
            fontMatrix = new PdfMatrix();
            // Starts as the unit box from (0, 0) to (1, 1) until replaced through ViewBuilder.
            fontBox = new double[4]
            {
                0.0,
                0.0,
                1.0,
                1.0
            };
            glyphProcedures = new System.Collections.Generic.Dictionary<int, PdfStream>();
            encodingTables = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix SplitTreeNode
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

        internal double[] ViewBuilder
        {
            get
            {
                return fontBox;
            }
            set
            {
                fontBox = value;
            }
        }

        internal override OtfEncodingRecordTable[] RemoveDevice
        {
            get
            {
                return encodingTables;
            }
        }

        /// <summary>
        /// Returns null for any code that FreePartition did not store.
        /// </summary>
        internal PdfStream Reduce(int glyphCode)
        {
            PdfStream result = null;
            if (glyphProcedures.ContainsKey(glyphCode))
            {
                result = glyphProcedures[glyphCode];
            }

            return result;
        }

        /// <summary>
        /// Code 61440 becomes 0; every other code passes through unchanged.
        /// </summary>
        internal override int RebuildControl(int code)
        {
            if (code == 61440)
            {
                code = 0;
            }
            return code;
        }

        protected override GlyphDefinition DisconnectComponent(int glyphCode, double size, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override int GenerateSelection(string glyphName)
        {
            return -1;
        }

        /// <summary>
        /// For each non-null name at index i in reasonHeader, looks up the key formed by
        /// ActivitySettings.TestLine(1) followed by that name and stores the decoded stream under i
        /// when the entry is a PdfCosStream. Missing or non-stream entries add nothing, and a
        /// second call overwrites existing entries.
        /// </summary>
        internal void FreePartition(PdfCosDictionary procedures)
        {
            for (int i = 0; i < reasonHeader.Length; i++)
            {
                if (reasonHeader[i] != null)
                {
                    PdfCosStream pdfCosStream = procedures[ActivitySettings.TestLine(1) + reasonHeader[i]] as PdfCosStream;
                    if (pdfCosStream != null)
                    {
                        glyphProcedures[i] = pdfCosStream.DecodedStream;
                    }
                }
            }
        }
    }
}
