/*
 * Wraps a DSS dictionary holding certificate, OCSP and CRL collections, each backed by a
 * PdfCosArray. Loading picks up whichever of those arrays are present. Each setter writes the
 * collection's own array into the dictionary, so items added to the collection later also appear
 * in the dictionary.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represends <see cref="PdfDocumentSecurityStore"/>.
    /// </summary>
    public class PdfDocumentSecurityStore
    {
        #region Instance variables
        /// <summary>
        /// The dictionary that every setter writes into; the library reaches it through
        /// CosDocumentSecurityStore.
        /// </summary>
        PdfCosDictionary _cosDocumentSecurityStore;
        PdfDocumentSecurityStoreItemCollection _certificates;
        PdfDocumentSecurityStoreItemCollection _ocsps;
        PdfDocumentSecurityStoreItemCollection _certificateRevocationLists;
        #endregion

        #region Constructor and destructor
        /// <summary>
        /// Initialize a new instance of  <see cref="PdfDocumentSecurityStore"/>.
        /// </summary>
        public PdfDocumentSecurityStore()
        {
            // A new store starts with only its Type entry; all three collections stay null until
            // they are assigned.
            _cosDocumentSecurityStore = new PdfCosDictionaryContainer();
            _cosDocumentSecurityStore[PdfNames.Type] = PdfNames.DSS;
        }

        /// <summary>
        /// A missing key, or one that is not an array, leaves the matching collection null.
        /// Existing arrays are wrapped by reference, so edits made through the collections change
        /// this dictionary.
        /// </summary>
        public PdfDocumentSecurityStore(PdfCosDictionary cosDocumentSecurityStore)
        {
            _cosDocumentSecurityStore = cosDocumentSecurityStore;

            PdfCosArray cosCertificates = cosDocumentSecurityStore[PdfNames.Certs] as PdfCosArray;
            if (cosCertificates != null)
            {
                _certificates = new PdfDocumentSecurityStoreItemCollection(cosCertificates);
            }

            PdfCosArray cosOcsps = cosDocumentSecurityStore[PdfNames.OCSPs] as PdfCosArray;
            if (cosOcsps != null)
            {
                _ocsps = new PdfDocumentSecurityStoreItemCollection(cosOcsps);
            }

            PdfCosArray cosCrls = cosDocumentSecurityStore[PdfNames.CRLs] as PdfCosArray;
            if (cosCrls != null)
            {
                _certificateRevocationLists = new PdfDocumentSecurityStoreItemCollection(cosCrls);
            }
        }
        #endregion

        #region Properties
        internal PdfCosDictionary CosDocumentSecurityStore
        {
            get { return _cosDocumentSecurityStore; }
        }

        /// <summary>
        /// Gets or sets collection of certificates that are used in certification path.
        /// </summary>
        public PdfDocumentSecurityStoreItemCollection Certificates
        {
            get { return _certificates; }
            set
            {
                // Assigning null sets the Certs entry to null. Otherwise the entry becomes the
                // collection's own array, so later Add or Remove calls on the collection stay in
                // step with the dictionary.
                _certificates = value;
                if (_certificates == null)
                {
                    _cosDocumentSecurityStore[PdfNames.Certs] = null;
                }
                else
                {
                    _cosDocumentSecurityStore[PdfNames.Certs] = _certificates.CosArray;
                }
            }
        }

        /// <summary>
        /// Gets or sets collecion of OCSPs used for validation.
        /// </summary>
        public PdfDocumentSecurityStoreItemCollection OCSPs
        {
            get { return _ocsps; }
            set
            {
                // Same pattern as Certificates, applied to the OCSPs entry.
                _ocsps = value;
                if (_ocsps == null)
                {
                    _cosDocumentSecurityStore[PdfNames.OCSPs] = null;
                }
                else
                {
                    _cosDocumentSecurityStore[PdfNames.OCSPs] = _ocsps.CosArray;
                }
            }
        }

        /// <summary>
        /// Gets or sets collecion of CRLs used for validation.
        /// </summary>
        public PdfDocumentSecurityStoreItemCollection CertificateRevocationLists
        {
            get { return _certificateRevocationLists; }
            set
            {
                // Same pattern as Certificates, applied to the CRLs entry.
                _certificateRevocationLists = value;
                if (_certificateRevocationLists == null)
                {
                    _cosDocumentSecurityStore[PdfNames.CRLs] = null;
                }
                else
                {
                    _cosDocumentSecurityStore[PdfNames.CRLs] = _certificateRevocationLists.CosArray;
                }
            }
        }
        #endregion
    }
}
