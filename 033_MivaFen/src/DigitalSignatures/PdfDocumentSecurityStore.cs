/*
 * Wraps a PDF document security store dictionary and exposes its Certs, OCSPs and CRLs arrays as
 * item collections. A new store gets a fresh dictionary with only its Type set and no collections.
 * A store read from an existing dictionary wraps each of the three arrays that is present and
 * leaves the others null. Each setter keeps its field and its dictionary entry in step by storing
 * the collection's own backing array, so later changes made through the collection show up in the
 * dictionary as well.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.DigitalSignatures
{
    public class PdfDocumentSecurityStore
    {
        /// <summary>
        /// This is the dictionary returned by HideRegistry, and every setter writes straight into
        /// it.
        /// </summary>
        private PdfCosDictionary cosDocumentSecurityStore;

        private PdfDocumentSecurityStoreItemCollection certificates;
        private PdfDocumentSecurityStoreItemCollection ocsPs;
        private PdfDocumentSecurityStoreItemCollection certificateRevocationLists;

        public PdfDocumentSecurityStore()
        {
            cosDocumentSecurityStore = new PdfCosDictionaryContainer();
            cosDocumentSecurityStore[PdfNames.Type] = PdfNames.DSS;
        }

        public PdfDocumentSecurityStore(PdfCosDictionary cosDocumentSecurityStore)
        {
            this.cosDocumentSecurityStore = cosDocumentSecurityStore;

            // An entry that is missing, or that is not an array, leaves the matching property null
            // rather than an empty collection.
            PdfCosArray certs = cosDocumentSecurityStore[PdfNames.Certs] as PdfCosArray;

            if (certs != null)
            {
                this.certificates = new PdfDocumentSecurityStoreItemCollection(certs);
            }

            PdfCosArray ocsps = cosDocumentSecurityStore[PdfNames.OCSPs] as PdfCosArray;

            if (ocsps != null)
            {
                this.ocsPs = new PdfDocumentSecurityStoreItemCollection(ocsps);
            }

            PdfCosArray crlps = cosDocumentSecurityStore[PdfNames.CRLs] as PdfCosArray;

            if (crlps != null)
            {
                this.certificateRevocationLists = new PdfDocumentSecurityStoreItemCollection(crlps);
            }
        }

        internal PdfCosDictionary HideRegistry
        {
            get
            {
                return cosDocumentSecurityStore;
            }
        }

        public PdfDocumentSecurityStoreItemCollection Certificates
        {
            get
            {
                return certificates;
            }
            set
            {
                certificates = value;

                // Assigning null writes null into the Certs entry instead of an empty array; OCSPs
                // and CRLs behave the same way.
                if (certificates == null)
                {
                    cosDocumentSecurityStore[PdfNames.Certs] = null;
                    return;
                }

                cosDocumentSecurityStore[PdfNames.Certs] = certificates.UnregisterClient;
            }
        }

        public PdfDocumentSecurityStoreItemCollection OCSPs
        {
            get
            {
                return ocsPs;
            }
            set
            {
                ocsPs = value;

                if (ocsPs == null)
                {
                    cosDocumentSecurityStore[PdfNames.OCSPs] = null;
                    return;
                }

                cosDocumentSecurityStore[PdfNames.OCSPs] = ocsPs.UnregisterClient;
            }
        }

        public PdfDocumentSecurityStoreItemCollection CertificateRevocationLists
        {
            get
            {
                return certificateRevocationLists;
            }
            set
            {
                certificateRevocationLists = value;

                if (certificateRevocationLists == null)
                {
                    cosDocumentSecurityStore[PdfNames.CRLs] = null;
                    return;
                }

                cosDocumentSecurityStore[PdfNames.CRLs] = certificateRevocationLists.UnregisterClient;
            }
        }        
    }
}
