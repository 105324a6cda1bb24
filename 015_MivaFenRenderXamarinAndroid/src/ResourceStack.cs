/*
 * Holds glyph data for a font resource: ToggleDisk fills a map from glyph index to decoded
 * charstring stream out of a PDF dictionary, and ConnectView reads it back. A matrix and a
 * four-value array are exposed through properties that hide the base members. Code 0xF000 maps to
 * 0, while the glyph and name lookups return null and -1.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    class ResourceStack : PathSite
    {
        /// <summary>
        /// Filled only by ToggleDisk; ConnectView returns null for any index not present.
        /// </summary>
        private Dictionary<int, Core.PdfStream> containerCollection;
        private Graphics.PdfMatrix syncObjectMap;
        private double[] urlToken;
        private Graphics.Fonts.Otf.OtfEncodingRecordTable[] valuesHeader;

        internal ResourceStack()
        {
            this.optionsDisposed = ProjectEventArgs.sessionSet;
            this.syncObjectMap = new Graphics.PdfMatrix();
            // Holds 0, 0, 1, 1 until ExtractDatabase is assigned.
            this.urlToken = new double[] { 0, 0, 1, 1 };
            this.containerCollection = new Dictionary<int, Core.PdfStream>();
            // One-slot array returned by DisconnectClient; nothing is stored in it here, so its
            // single element starts null.
            this.valuesHeader = new Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
        }

        internal new Graphics.PdfMatrix CloseLine
        {
            get
            {
                return syncObjectMap;
            }
            set
            {
                syncObjectMap = value;
            }
        }

        internal new double[] ExtractDatabase
        {
            get
            {
                return urlToken;
            }
            set
            {
                urlToken = value;
            }
        }

        internal override Graphics.Fonts.Otf.OtfEncodingRecordTable[] DisconnectClient
        {
            get { return this.valuesHeader; }
        }

        internal Core.PdfStream ConnectView(int versionCache)
        {
            Core.PdfStream instance = null;
            if (this.containerCollection.ContainsKey(versionCache))
            {
                instance = this.containerCollection[versionCache];
            }
            return instance;
        }

        internal override int PrintPage(int versionCache)
        {
            // 0xF000 - .notdef character
            if (versionCache == 0xF000)
            {
                versionCache = 0;
            }

            return versionCache;
        }

        protected override Rendering.Core.Fonts.GlyphDefinition UpdateMethod(int versionCache, double currentHandler, Rendering.Core.ExtensibleGraphicPath activeTimer)
        {
            Rendering.Core.Fonts.GlyphDefinition glyph = null;

            return glyph;
        }

        internal override int CleanDisk(string versionCache)
        {
            int index = -1;

            return index;
        }

        internal void ToggleDisk(Core.Cos.PdfCosDictionary versionCache)
        {
            // Walks captionSet and skips null names; each name is prefixed with
            // MenuItemOptions.ShowDomain(1) to form the dictionary key.
            for (int index = 0; index < this.captionSet.Length; index++)
            {
                if (this.captionSet[index] != null)
                {
                    var charstringsDataValue = versionCache[MenuItemOptions.ShowDomain(1) + this.captionSet[index]] as Core.Cos.PdfCosStream;

                    // Missing entries and entries that are not streams leave that index absent; a
                    // repeated call overwrites indices already present.
                    if (charstringsDataValue != null)
                    {
                        this.containerCollection[index] = charstringsDataValue.DecodedStream;
                    }
                }
            }
        }
    }
}
