/*
 * Holds font-level data for one font resource: a font matrix, a bounding box, a single-entry glyph
 * table and subroutine streams keyed by slot index. IncreaseTemplate fills the subroutine map from
 * a private dictionary, and EditBuilder looks entries up. The glyph lookup methods overridden here
 * return no glyph.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal class StoreSite : TreeNodeInvoker
    {
        private Dictionary<Int32, PdfStream> _subrs;
        private PdfMatrix _fontMatrix;
        private Double[] _fontBBox;
        private OtfEncodingRecordTable[] _glyphTable;

        internal StoreSite()
        {
            lineInitialized = PartitionType.reasonCache;
            _fontMatrix = new PdfMatrix();
            // The bounding box defaults to 0, 0, 1, 1 until ReplaceNetwork sets another.
            _fontBBox = new Double[] { 0, 0, 1, 1 };
            _subrs = new Dictionary<Int32, PdfStream>();
            _glyphTable = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix OrderClient
        {
            get { return _fontMatrix; }
            set { _fontMatrix = value; }
        }

        internal Double[] ReplaceNetwork
        {
            get { return _fontBBox; }
            set { _fontBBox = value; }
        }

        internal override OtfEncodingRecordTable[] UncheckTreeNode
        {
            get { return _glyphTable; }
        }

        /// <summary>
        /// Returns null for any index that IncreaseTemplate did not fill.
        /// </summary>
        internal PdfStream EditBuilder(Int32 index)
        {
            PdfStream data = null;
            if (_subrs.ContainsKey(index))
            {
                data = _subrs[index];
            }

            return data;
        }

        internal override Int32 BatchBuildDirectory(Int32 charCode)
        {
            // Code 0xF000 maps to 0; every other code passes through unchanged.
            if (charCode == 0xF000)
            {
                charCode = 0;
            }

            return charCode;
        }

        protected override GlyphDefinition CheckDirectory(Int32 charCode, Double advance, ExtensibleGraphicPath path)
        {
            return null;
        }

        internal override Int32 UnregisterIcon(String text)
        {
            return -1;
        }

        internal void IncreaseTemplate(PdfCosDictionary privateDict)
        {
            Int32 i;
            // Each non-null userDataInstance entry is appended to the StubType.CleanVector(41059)
            // prefix to form a key. Only values that are a PdfCosStream are stored, under the
            // entry's slot index, replacing any earlier value at that index.
            for (i = 0; i < userDataInstance.Length; ++i)
            {
                if (userDataInstance[i] != null)
                {
                    PdfCosStream data = privateDict[StubType.CleanVector(41059) + userDataInstance[i]] as PdfCosStream;
                    if (data != null)
                    {
                        _subrs[i] = data.DecodedStream;
                    }
                }
            }
        }
    }
}
