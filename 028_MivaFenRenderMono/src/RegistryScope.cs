/*
 * Keeps decoded streams keyed by position, along with a matrix and a four-number array, and
 * answers the base class's lookups. DisconnectDirectory fills the stream map that EnablePackage
 * reads. Until it runs, EnablePackage returns null for any key. RegisterAddin and ReplacePartition
 * return null and -1 whatever they are given.
 */
using BuildMapper = MivaFen.Rendering.Core.Fonts.GlyphDefinition;
using BootstrapperCore = MivaFen.Core.PdfStream;
using PathProcessing = MivaFen.Rendering.Core.ExtensibleGraphicPath;
using StreamAnalysis = MivaFen.Graphics.PdfMatrix;
using StoreFile = System.Collections.Generic.Dictionary<int,MivaFen.Core.PdfStream>;
using ToolbarList = MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable;
using ViewingList = System.Double;

namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Graphics.Fonts;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Rendering.Core.FormFields;

    class RegistryScope : FileSite
    {
        /// <summary>
        /// Keys are positions in parentUri, written only by DisconnectDirectory.
        /// </summary>
        private StoreFile namesAvailable;
        private StreamAnalysis filterHandle;
        private ViewingList[] childFont;
        private ToolbarList[] wrapperEnabled;

        internal RegistryScope()
        {
            categoryCount = PartitionTable.optionsAvailable;

            filterHandle = new StreamAnalysis();
            // Starts as 0, 0, 1, 1 until the PrintForm setter replaces it.
            childFont = new double[] { 0, 0, 1, 1 };
            namesAvailable = new StoreFile();
            // The constructor leaves this array's one slot null.
            wrapperEnabled = new ToolbarList[1];
        }

        internal StreamAnalysis SelectReference
        {
            get
            {
                return filterHandle;
            }
            set
            {
                filterHandle = value;
            }
        }

        internal ViewingList[] PrintForm
        {
            get
            {
                return childFont;
            }
            set
            {
                childFont = value;
            }
        }

        internal override ToolbarList[] TestAddin
        {
            get
            {
                return wrapperEnabled;
            }
        }

        internal BootstrapperCore EnablePackage(int fontMap)
        {
            BootstrapperCore result = null;

            // Checking first avoids the KeyNotFoundException that the Dictionary indexer throws
            // for a missing key, so an unknown position gives null.
            if (namesAvailable.ContainsKey(fontMap))
            {
                result = namesAvailable[fontMap];
            }

            return result;
        }

        internal override int RemoveServer(int fontMap)
        {
            // Only this exact value is remapped: 61440 returns 0, while any other value, such as
            // 65, comes back unchanged.
            if (fontMap == 61440)
            {
                fontMap = 0;
            }

            return fontMap;
        }

        protected override BuildMapper RegisterAddin(int fontMap, ViewingList logToken, PathProcessing sessionToken)
        {
            return null;
        }

        internal override int ReplacePartition(string fontMap)
        {
            return -1;
        }


        internal void DisconnectDirectory(PdfCosDictionary fontMap)
        {
            // The loop index doubles as the map key, so each stored stream lines up with its
            // parentUri slot. A later call overwrites matching keys but never removes existing
            // ones.
            for (int childIndex = 0; childIndex < parentUri.Length; childIndex++)
            {
                if (parentUri[childIndex] != null)
                {
                    // add decoded font stream
                    PdfCosStream fontStream = fontMap[TreeNodeList.DisposeToolbox(41059) + parentUri[childIndex]] as PdfCosStream;

                    if (fontStream != null)
                    {
                        namesAvailable[childIndex] = fontStream.DecodedStream;
                    }
                }
            }
        }


        }
}
