/*
 * A NodeList whose glyph building returns null and whose name lookup returns -1; instead it keeps
 * decoded PDF streams keyed by index. DisableConfig finds nothing until UpdateActivator has looked
 * up each inherited windowCollection name in a PDF dictionary under a prefixed key and stored each
 * stream it finds.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class TreeNodeInfo : NodeList
    {
        private Dictionary<int, PdfStream> rootAddress;
        private PdfMatrix generatorCache;
        private double[] sessionMap;
        private OtfEncodingRecordTable[] activeValues;
        internal PdfMatrix OpenMemory
        {
            get
            {
                return this.generatorCache;
            }
            set
            {
                this.generatorCache = value;
            }
        }
        internal double[] PublishBitmap
        {
            get
            {
                return this.sessionMap;
            }
            set
            {
                this.sessionMap = value;
            }
        }
        internal TreeNodeInfo()
        {
            this.pathMap = ProjectInfo.lastWrapper;
            this.generatorCache = new PdfMatrix();
            this.sessionMap = new double[]
            {
                0.0,
                0.0,
                1.0,
                1.0
            };
            this.rootAddress = new Dictionary<int, PdfStream>();
            // A single slot, left null, which SaveQueue reports.
            this.activeValues = new OtfEncodingRecordTable[1];
        }
        internal override OtfEncodingRecordTable[] SaveQueue
        {
            get
            {
                return this.activeValues;
            }
        }

        internal PdfStream DisableConfig(int uriCount)
        {
            PdfStream result = null;
            if (this.rootAddress.ContainsKey(uriCount))
            {
                result = this.rootAddress[uriCount];
            }
            return result;
        }
        internal override int TestXmlFile(int uriCount)
        {
            // Only 61440 is remapped, to 0; any other value, such as 65, is returned unchanged.
            if (uriCount == 61440)
            {
                uriCount = 0;
            }
            return uriCount;
        }
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition QuoteResource(int uriCount, double pathToken)
        {
            return null;
        }
        internal override int DeletePackage(string uriCount)
        {
            return -1;
        }
        internal void UpdateActivator(PdfCosDictionary uriCount)
        {
            for (int i = 0; i < this.windowCollection.Length; i++)
            {
                if (this.windowCollection[i] != null)
                {
                    // Every name gets the same prefix before lookup. An entry that is missing or
                    // is not a stream is skipped, so its index keeps any stream stored earlier.
                    string text = ContextInvoker.GeneratePackage(1) + this.windowCollection[i];
                    PdfCosStream pdfCosStream = uriCount[text] as PdfCosStream;
                    if (pdfCosStream != null)
                    {
                        // Index i becomes the key that DisableConfig later looks up.
                        this.rootAddress[i] = pdfCosStream.DecodedStream;
                    }
                }
            }
        }
    }

}
