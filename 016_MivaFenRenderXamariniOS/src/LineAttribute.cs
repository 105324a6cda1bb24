/*
 * Maps integer codes to decoded PDF streams and answers the converter's lookups with fixed
 * results. ClearEditor fills the code-to-stream map from the inherited categorySet names, and
 * CloneImage reads entries back. The class also holds a matrix and a four-value array for callers.
 * It treats code 61440 as 0, and it answers glyph and name lookups with null and -1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Collections.Generic;

/* rendering abstraction for pdf library */

namespace MivaFen.Render.Xamarin.iOS
{
    internal class LineAttribute : PluginConverter
    {
        private Dictionary<int, PdfStream> previousVariable;

        private PdfMatrix parentPath;

        private double[] childNames;
        private OtfEncodingRecordTable[] nextVariable;

        internal LineAttribute()
        {
            lastPath = DriveDesigner.previousUri; parentPath = new PdfMatrix(); childNames = new double[] { 0, 0, 1, 1 }; previousVariable = new Dictionary<int, PdfStream>(); nextVariable = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix SortDialog { get { return parentPath; } set { parentPath = value; } }

        internal double[] AllocateResource { get { return childNames; } set { childNames = value; } }

        internal override OtfEncodingRecordTable[] UnregisterOutline { get { return nextVariable; } }

        /// <summary>
        /// Returns null for any code that ClearEditor did not store.
        /// </summary>
        internal PdfStream CloneImage(int categoryAvailable)
        {
            PdfStream text = null;
            if (previousVariable.ContainsKey(categoryAvailable))
            {
                text = previousVariable[categoryAvailable];
            }
            return text;
        }

        internal override int CheckStub(int categoryAvailable)
        {
            if (categoryAvailable == 61440)
            {
                categoryAvailable = 0;
            }

            return categoryAvailable;
        }

        protected override GlyphDefinition ExitProcess(int categoryAvailable, double nameSet, ExtensibleGraphicPath previousUri) { return null; }

        internal override int SearchClient(string reasonLength) { return -1; }

        /// <summary>
        /// Skips any index whose categorySet name is null, or whose prefixed key does not resolve
        /// to a PdfCosStream. A later call overwrites entries it finds again and keeps those it
        /// does not revisit.
        /// </summary>
        internal void ClearEditor(PdfCosDictionary categoryAvailable)
        {
            for (int lastUserData = 0; lastUserData < categorySet.Length; lastUserData++)
            {
                if (categorySet[lastUserData] != null)
                {
                    PdfCosStream childColor = (categoryAvailable[QueueResolver.AttachNetwork(1) + categorySet[lastUserData]] as PdfCosStream);
                    if (childColor != null)
                    {
                        previousVariable[lastUserData] = childColor.DecodedStream;
                    }
                }
            }
        }
    }
}
