/*
 * Builds a PDF media clip data dictionary with S = MCD and a P dictionary holding a TF string. Its
 * name, content type and data object are exposed as properties that write straight into the
 * dictionary. The data wrapper is kept in a field, and its dictionary is mirrored under D.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class XmlFileInvokerAddinService
    {
        private PdfCosDictionaryContainer uriHeader;
        private FormSerializerAddinService keywordsCollection;
        internal XmlFileInvokerAddinService()
        {
            this.uriHeader = new PdfCosDictionaryContainer();
            this.uriHeader[PdfNames.S] = PdfNames.MCD;
            PdfCosDictionary qs = new PdfCosDictionary();
            qs[PdfNames.TF] = new PdfCosString(VectorSiteAddinService.EditPlugin(265550));
            this.uriHeader[PdfNames.P] = qs;
        }
        internal PdfCosDictionaryContainer QuoteMenu
        {
            get
            {
                return this.uriHeader;
            }
            // Replacing the dictionary does not copy D or any other entry into it, and ConnectPane
            // still returns the earlier wrapper.
            set
            {
                this.uriHeader = value;
            }
        }
        internal string DisconnectForm
        {
            get
            {
                return this.uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(183), "");
            }
            set
            {
                this.uriHeader[PdfNames.N] = new PdfCosString(value);
            }
        }
        /// <summary>
        /// The setter writes CT, and the getter returns an empty string when its entry is missing.
        /// </summary>
        public string AddAddin
        {
            get
            {
                return this.uriHeader.OpenDrive(VectorSiteAddinService.EditPlugin(134418), "");
            }
            set
            {
                this.uriHeader[PdfNames.CT] = new PdfCosString(value);
            }
        }
        internal FormSerializerAddinService ConnectPane
        {
            get
            {
                return this.keywordsCollection;
            }
            // Setting null clears D. Otherwise D holds the wrapper's dictionary, so later edits to
            // that dictionary show up here.
            set
            {
                this.keywordsCollection = value;
                if(this.keywordsCollection != null)
                    this.uriHeader[PdfNames.D] = this.keywordsCollection.QuoteMenu;
                else
                    this.uriHeader[PdfNames.D] = null;
            }
        }
    }
}
