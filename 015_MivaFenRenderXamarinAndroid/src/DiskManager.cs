/*
 * Keeps decoded streams per code together with a transformation matrix and a bounding box, and
 * answers the inherited glyph queries with fixed results. ToggleContext fills the code-to-stream
 * map from a dictionary, keyed by each non-null name's position in the inherited cancelLength
 * array. EnablePlugin reads that map, so ToggleContext has to run first or every lookup returns
 * null.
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
    internal class DiskManager : ToolbarSettings
    {
        #region ----------Fields----------

        /// <summary>
        /// Key is the index of a name in cancelLength and value is the decoded stream found for it;
        /// only ToggleContext writes here.
        /// </summary>
        private Dictionary<int, PdfStream> currentName;
        private PdfMatrix firstCancel;
        /// <summary>
        /// Starts as 0, 0, 1, 1 until a caller replaces it through ClosePackage.
        /// </summary>
        private double[] lastWindow;
        private OtfEncodingRecordTable[] nodeID;

        #endregion

        #region ----------Constructores----------

        internal DiskManager()
        {
            generatorEnabled = DriveHelper.outputList;

            firstCancel = new PdfMatrix();
            lastWindow = new double[]
            {
                0D, 0D, 1D, 1D
            };
            currentName = new Dictionary<int, PdfStream>();
            nodeID = new OtfEncodingRecordTable[1];
        }
        #endregion

        #region ----------Properties----------

        //transformation matrix
        internal PdfMatrix JoinServer
        {
            get
            {
                return firstCancel;
            }
            set { firstCancel = value; }
        }

        //FontBBox
        internal double[] ClosePackage
        {
            get
            {
                return lastWindow;
            }
            set { lastWindow = value; }
        }

        internal override OtfEncodingRecordTable[] DisableStream
        {
            get { return nodeID; }
        }
        #endregion

        #region ----------Methods----------

        /// <summary>
        /// Returns null for a code with no stored stream, for example when its name was null or its
        /// dictionary entry was not a PdfCosStream.
        /// </summary>
        internal PdfStream EnablePlugin(int versionCache)
        {
            PdfStream pdfStream = null;

            if (currentName.ContainsKey(versionCache)) pdfStream = currentName[versionCache];

            return pdfStream;
        }

        /// <summary>
        /// Only 0xF000 is folded to 0; any other code, such as 0xF041, comes back unchanged.
        /// </summary>
        internal override int InsertOutline(int versionCache)
        {
            if (versionCache == 0xF000) versionCache = 0;

            return versionCache;
        }

        protected override GlyphDefinition PrintDevice(int versionCache, double rootContainer, ExtensibleGraphicPath containerCache)
        {
            return null;
        }


        internal override int EnableFile(string versionCache)
        {
            var i = -1;

            return i;
        }

        /// <summary>
        /// Each name gets the TemplateDesigner.OpenNode(1) prefix before lookup. Missing or
        /// non-stream entries leave that index's slot as it was, and a second call overwrites any
        /// slots it finds again.
        /// </summary>
        internal void ToggleContext(PdfCosDictionary versionCache)
        {
            for (int i = 0; i < cancelLength.Length; ++i)
            {
                if (cancelLength[i] != null)
                {
                    var pdfCosStream = versionCache[TemplateDesigner.OpenNode(1) + cancelLength[i]] as PdfCosStream;

                    if (!ReferenceEquals(pdfCosStream, null)) currentName[i] = pdfCosStream.DecodedStream;
                }
            }
        }
        #endregion
    }
}
