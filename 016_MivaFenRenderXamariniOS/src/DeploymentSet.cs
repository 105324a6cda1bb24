using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Class is used to set the renderer tag to font type1 cff
    /// </summary>
    internal class DeploymentSet : MenuScope
    {
        private Dictionary<int, PdfStream> embeddedFonts;

        private PdfMatrix fontMatrix;

        private double[] fontBBox;

        private OtfEncodingRecordTable[] cmdMap;

        /// <summary>
        /// Default Constructor
        /// </summary>
        internal DeploymentSet()
        {
            // The bounds default to the unit square and the mapping table holds one empty slot
            // until it is filled in.
            this.dataToken = BuilderProvider.addressMap;
            fontMatrix = new PdfMatrix();
            fontBBox = new double[] { 0.0f, 0.0f, 1.0f, 1.0f };
            embeddedFonts = new Dictionary<int, PdfStream>();
            cmdMap = new OtfEncodingRecordTable[1];
        }

        /// <summary>
        /// Font matrix applied to the descriptions inside the font
        /// </summary>
        internal PdfMatrix UnregisterToolbar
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

        internal double[] SaveDisk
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

        /// <summary>
        /// Objects containing the Mapping of the font
        /// </summary>
        internal override OtfEncodingRecordTable[] ExitControl
        {
            get
            {
                return this.cmdMap;
            }
        }

        /// <summary>
        /// Other fonts embedded in the type 1 font
        /// </summary>
        /// <param name="glyphId"></param>
        /// <returns></returns>
        internal PdfStream ExtractDialog(int glyphId)
        {
            PdfStream result = null;
            if (this.embeddedFonts.ContainsKey(glyphId))
                result = this.embeddedFonts[glyphId];
            return result;
        }

        internal override int CheckPane(int code)
        {
            // Code 0xF000 is folded onto 0; every other code passes through unchanged.
            if (code == 0xF000)
                code = 0;
            return code;
        }

        /// <summary>
        /// Always returns null, and glyph names always map to -1, so lookup by name is not
        /// supported in this set.
        /// </summary>
        protected override GlyphDefinition DisableSolution(int cid, double glyphId, ExtensibleGraphicPath matrix)
        {
            return null;
        }

        internal override int AllocateLine(string glypName)
        {
            return -1;
        }

        /// <summary>
        /// Maps the type1 embedded fonts to stream
        /// </summary>
        /// <param name="FontDescriptorCosDictionaryLua"></param>
        internal void DeployDialog(PdfCosDictionary FontDescriptorCosDictionaryLua)
        {
            // The index of each non-null name becomes the key in the map, so the map's keys follow
            // the name array positions and not the glyph ids.
            for (int i = 0; i < namePosition.Length; i++)
            {
                if (namePosition[i] != null)
                {


                    // The key is a fixed prefix followed by the name; entries that are missing or
                    // are not streams are skipped.
                    PdfCosStream temp = FontDescriptorCosDictionaryLua[PackageProvider.CheckConnection(1) + namePosition[i]] as PdfCosStream;
                    if (temp != null)
                    {
                        embeddedFonts[i] = temp.DecodedStream;
                    }


                }
            }
        }
    }
}
