/*
 * Holds per-index decoded streams, a matrix and a four-number array for an AddinScope subclass.
 * DetachMenu fills _glyphMap from a dictionary using the inherited namesLength array, and
 * DisconnectAction reads from that map. Lookups only find entries after DetachMenu has run.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class DockingPaneDesigner : AddinScope
    {
        private Dictionary<int, PdfStream> _glyphMap;
        private PdfMatrix _postprocessMatrix;
        private double[] _jumpMap;
        private OtfEncodingRecordTable[] _testSet;

        internal DockingPaneDesigner()
        {
            messageEnabled = DriveEditor.lockMap;
            _postprocessMatrix = new PdfMatrix();
            // Starts as 0, 0, 1, 1 until AddMenuItem is set.
            _jumpMap = new double[] { 0, 0, 1, 1 };
            _glyphMap = new Dictionary<int, PdfStream>();
            _testSet = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix DisablePane
        {
            get { return _postprocessMatrix; }
            set { _postprocessMatrix = value; }
        }

        internal double[] AddMenuItem
        {
            get { return _jumpMap; }
            set { _jumpMap = value; }
        }

        internal override OtfEncodingRecordTable[] DetachReference { get { return _testSet; } }

        /// <summary>
        /// Gives null for any index that DetachMenu did not store.
        /// </summary>
        internal PdfStream DisconnectAction(int hintIndex)
        {
            PdfStream charString = null;

            if (_glyphMap.ContainsKey(hintIndex)) charString = _glyphMap[hintIndex];

            return charString;
        }

        internal override int JoinFunction(int cid)
        {
            // Only 0xF000 is remapped, to 0; any other value such as 65 comes back unchanged.
            if (cid == 0xF000) cid = 0;

            return cid;
        }

        protected override GlyphDefinition SaveTemplate(int c, double h, ExtensibleGraphicPath p)
        {
            return null;
        }

        internal override int CopyTextFile(string residueName)
        {
            return -1;
        }

        /// <summary>
        /// Each non-null name at position i is looked up under the key
        /// DomainResolver.SearchEditor(1) plus that name. Only values that are PdfCosStream are
        /// stored, under i, replacing any earlier entry for that index.
        /// </summary>
        internal void DetachMenu(PdfCosDictionary privateDictionary)
        {
            for (int i = 0; i < namesLength.Length; i++)
            {
                if (namesLength[i] != null)
                {
                    PdfCosStream charStringsIndex = privateDictionary[DomainResolver.SearchEditor(1) + namesLength[i]] as PdfCosStream;

                    if (charStringsIndex != null)
                    {
                        _glyphMap[i] = charStringsIndex.DecodedStream;
                    }
                }
            }
        }
    }
}
