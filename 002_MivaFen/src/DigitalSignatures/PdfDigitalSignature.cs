/*
 * Builds a detached-signature dictionary with default settings and collects the OCSP and CRL data
 * that is embedded with the signature. The parameterless constructor fills in Type, Filter,
 * SubFilter, the signing time and fixed placeholders for ByteRange and Contents. It picks SHA-256
 * for signing and time stamps, and SHA-1 for OCSP. GenerateOcspInformation and
 * GenerateCrlInformation walk the chain from GetCertificateChain, read URLs from certificate
 * extensions, raise the caller's events and append any returned bytes to ocspInformation and
 * crlInformation. GetSignatureContentsLength adds those byte counts to the reserved size, so it
 * covers only data collected before it runs.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.NetCore;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// PDF digital signature dictionary.
    /// </summary>
    public class PdfDigitalSignature : PdfBaseDigitalSignature
    {
        /// <summary>
        /// Digest passed to time stamping. It defaults to SHA-256, and its setter refuses Unknown.
        /// </summary>
        protected PdfDigitalSignatureDigestAlgorithm timeStampDigestAlgorithm;
        /// <summary>
        /// Digest used in GetOcspRequest both for the CertID algorithm identifier and for hashing
        /// the issuer name and key. It defaults to SHA-1.
        /// </summary>
        protected PdfDigitalSignatureDigestAlgorithm ocspDigestAlgorithm;
        protected PdfX509CertificateIncludeOption certificateIncludeOption;
        protected byte[] signaturePolicyIdentifier;
        /// <summary>
        /// Raw OCSP responses and CRLs, gathered by the Generate methods or added by callers
        /// through the read-only list properties. Each entry adds its length plus 16 to the
        /// reserved contents size.
        /// </summary>
        protected List<byte[]> ocspInformation;
        protected List<byte[]> crlInformation;

        public SignatureTimestampNeeded OnSignatureTimestampNeeded;
        public OcspInformationNeeded OnOcspInformationNeeded;
        public CrlInformationNeeded OnCrlInformationNeeded;

        /// <summary>
        /// Wraps an existing signature dictionary read from a document; MayContainReferences is cleared so it
        /// is not set up as a new signature.
        /// </summary>
        internal PdfDigitalSignature(PdfCosDictionary signatureDictionary)
        {
            InternalSignatureDictionary = new PdfSignatureDictionary(signatureDictionary);
            InternalSignatureDictionary.MayContainReferences = false;
        }

        internal PdfDigitalSignature()
        {
            InternalSignatureDictionary = new PdfSignatureDictionary(this);
            // ByteRange starts as a raw, fixed-width bracketed run of spaces rather than numbers.
            InternalSignatureDictionary[PdfNames.ByteRange] = new PdfCosRawString("[                                ]");
            InternalSignatureDictionary[PdfNames.Type] = PdfNames.Sig;
            InternalSignatureDictionary[PdfNames.Filter] = new PdfCosName("/Adobe.PPKLite");
            InternalSignatureDictionary[PdfNames.SubFilter] = new PdfCosName("/adbe.pkcs7.detached");
            // M records the local time when the object is constructed, not when it is signed.
            InternalSignatureDictionary[PdfNames.M] = new PdfCosString(PdfStreamLiteralValue.ToPdfDateString(DateTime.Now));
            // Contents starts as the ToHexString text of contentsLength zero bytes. Its width
            // follows whatever contentsLength holds at construction.
            string contents = PdfStreamLiteralValue.ToHexString(new byte[contentsLength]);
            InternalSignatureDictionary[PdfNames.Contents] = new PdfCosRawString(contents);
            digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
            timeStampDigestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
            ocspDigestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha1;
            // With EndCertOnly, GetCertificateChain returns only the signing certificate. In that
            // case GenerateOcspInformation finds no certificate pairs and raises no events, unless
            // the option is changed or a subclass supplies a chain.
            certificateIncludeOption = PdfX509CertificateIncludeOption.EndCertOnly;
            ocspInformation = new List<byte[]>();
            crlInformation = new List<byte[]>();
        }

        /// <summary>
        /// For RFC 3126 and RFC 3161 only.
        /// </summary>
        public PdfDigitalSignatureDigestAlgorithm TimestampDigestAlgorithm
        {
            get
            {
                return timeStampDigestAlgorithm;
            }
            set
            {
                // Unknown is the only rejected value; any other member is stored without checks.
                if (value == PdfDigitalSignatureDigestAlgorithm.Unknown)
                {
                    throw new ArgumentOutOfRangeException("TimestampDigestAlgorithm cannot be Unknown.");
                }

                timeStampDigestAlgorithm = value;
            }
        }

        /// <summary>
        /// For ETSI TS 102 778 and RFC 5280 only.
        /// </summary>
        public PdfDigitalSignatureDigestAlgorithm OcspDigestAlgorithm
        {
            get
            {
                return ocspDigestAlgorithm;
            }
            set
            {
                // Same rule as TimestampDigestAlgorithm: only Unknown is refused.
                if (value == PdfDigitalSignatureDigestAlgorithm.Unknown)
                {
                    throw new ArgumentOutOfRangeException("OcspDigestAlgorithm cannot be Unknown.");
                }

                ocspDigestAlgorithm = value;
            }
        }

        /// <summary>
        /// Specifies which certificates to include in CMS/CAdES signature.
        /// </summary>
        public PdfX509CertificateIncludeOption CertificateIncludeOption
        {
            get
            {
                return certificateIncludeOption;
            }
            set
            {
                certificateIncludeOption = value;
            }
        }

        /// <summary>
        /// Signature policy identifier.
        /// </summary>
        public byte[] SignaturePolicyIdentifier
        {
            get
            {
                return signaturePolicyIdentifier;
            }
            set
            {
                // The value is stored as given, including null, and the array is not copied.
                signaturePolicyIdentifier = value;
            }
        }

        /// <summary>
        /// OCSP data to include in the signature.
        /// </summary>
        public List<byte[]> OcspInformation
        {
            get
            {
                return ocspInformation;
            }
        }

        /// <summary>
        /// CRL data to include in the signature.
        /// </summary>
        public List<byte[]> CrlInformation
        {
            get
            {
                return crlInformation;
            }
        }

        /// <summary>
        /// The base version returns an empty list, and overriding classes can supply revocation
        /// entries.
        /// </summary>
        internal virtual List<AsnEncodedData> GetCertificateRevocationData()
        {
            return new List<AsnEncodedData>();
        }

        internal override int GetSignatureContentsLength()
        {
            // The size is reset on every call rather than added to. It is 8192 bytes, plus 4096
            // when a timestamp handler is attached, plus each OCSP or CRL entry's length and 16.
            // Example: a handler and one 1500-byte OCSP response give 8192 + 4096 + 1516 = 13804.
            contentsLength = 8192;
            if (OnSignatureTimestampNeeded != null)
            {
                contentsLength += 4096;
            }

            for (int i = 0; i < ocspInformation.Count; ++i)
            {
                contentsLength += ocspInformation[i].Length + 16;
            }

            for (int i = 0; i < crlInformation.Count; ++i)
            {
                contentsLength += crlInformation[i].Length + 16;
            }

            return contentsLength;
        }

        /// <summary>
        /// Returns the signer first, then issuers up to the root as built by X509Chain. With EndCertOnly
        /// only the signing certificate is returned.
        /// </summary>
        internal virtual List<X509Certificate2> GetCertificateChain(bool keepRoot)
        {
            List<X509Certificate2> certificates = new List<X509Certificate2>();

            // Only the three listed options fill the list; any other value returns it empty.
            switch (certificateIncludeOption)
            {
                case PdfX509CertificateIncludeOption.EndCertOnly:
                    {
                        certificates.Add(certificate);
                        break;
                    }
                case PdfX509CertificateIncludeOption.ExcludeRoot:
                case PdfX509CertificateIncludeOption.WholeChain:
                    {
                        X509Chain c = new X509Chain();
                        // Revocation is not checked while building, so this step only orders the
                        // certificates. Build's return value is not used, so whatever elements it
                        // produced are taken, leaf first as X509Chain lists them.
                        c.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                        c.Build(certificate);
                        for (int i = 0; i < c.ChainElements.Count; ++i)
                        {
                            certificates.Add(c.ChainElements[i].Certificate);
                        }

                        // ExcludeRoot drops the last element when keepRoot is false and more than
                        // one certificate is present; WholeChain keeps the whole built chain.
                        if (keepRoot == false)
                        {
                            if (certificateIncludeOption == PdfX509CertificateIncludeOption.ExcludeRoot)
                            {
                                if (certificates.Count > 1)
                                {
                                    certificates.RemoveAt(certificates.Count - 1);
                                }
                            }
                        }

                        break;
                    }
            }

            return certificates;
        }

        internal void PrepareDocMdpDictionary(PdfDigitalSignatureAllowedChanges permissions)
        {
            PdfCosDictionary transformParams = new PdfCosDictionary();
            transformParams[PdfNames.Type] = PdfNames.TransformParams;
            // P holds the numeric value of permissions, cast to int and then to double for
            // PdfCosNumber.
            transformParams[PdfNames.P] = new PdfCosNumber((double)(int)permissions);
            transformParams[PdfNames.V] = new PdfCosName("/1.2");

            PdfCosDictionaryContainer reference = new PdfCosDictionaryContainer();
            reference[PdfNames.Type] = PdfNames.SigRef;
            reference[PdfNames.TransformMethod] = PdfNames.DocMDP;
            reference[PdfNames.TransformParams] = transformParams;
            // DigestMethod is the enum name upper-cased with a leading slash; for example, Sha256
            // becomes /SHA256.
            reference[PdfNames.DigestMethod] = new PdfCosName("/" + digestAlgorithm.ToString().ToUpper());

            PdfCosArray references = new PdfCosArray();
            references.Add(reference);

            // Reference receives a one-element array, replacing any earlier Reference entry.
            InternalSignatureDictionary[PdfNames.Reference] = references;
        }

        internal void GenerateOcspInformation()
        {
            // Without a handler or a signing certificate, nothing is requested and ocspInformation
            // is left unchanged.
            if (OnOcspInformationNeeded == null || certificate == null)
            {
                return;
            }

            // keepRoot is true so that the last issuer is present to pair with. Consecutive
            // certificates become (subject, issuer) pairs stored flat. For [leaf, intermediate,
            // root] the list is leaf, intermediate, intermediate, root, and two requests follow; a
            // one-certificate chain yields none.
            List<X509Certificate2> certificates = GetCertificateChain(true);
            List<X509Certificate2> certificatePairs = new List<X509Certificate2>();
            for (int i = 0; i < certificates.Count - 1; ++i)
            {
                certificatePairs.Add(certificates[i]);
                certificatePairs.Add(certificates[i + 1]);
            }

            byte[] aia = null;
            // Only the signing certificate's extensions are searched, and the first one whose OID
            // string matches is used. The URL found there serves every pair below.
            for (int i = 0; i < certificate.Extensions.Count; ++i)
            {
                X509Extension extension = certificate.Extensions[i];
                if (extension.Oid.Value == "1.3.6.1.5.5.7.1.1")
                {
                    aia = extension.RawData;
                    break;
                }
            }

            // ocspUrl stays empty when no URL is found, and the requests are still raised with
            // that empty URL.
            string ocspUrl = "";
            if (aia != null)
            {
                List<Asn1Object> objects = Asn1TreeParser.ParseObjects(aia);
                if (objects.Count > 0)
                {
                    Asn1Sequence sequence1 = objects[0] as Asn1Sequence;
                    if (sequence1 != null)
                    {
                        // Each item of the outer sequence is one access description. An
                        // object-identifier item whose eight content bytes match the fixed pattern
                        // sets isOcsp. A later item in the same description whose first byte is
                        // 0x86 then has its content decoded as UTF-8 and taken as the URL.
                        for (int i = 0; i < sequence1.Items.Count; ++i)
                        {
                            bool isOcsp = false;

                            Asn1Sequence sequence2 = sequence1.Items[i] as Asn1Sequence;
                            for (int j = 0; j < sequence2.Items.Count; ++j)
                            {
                                Asn1EncodedData data = sequence2.Items[j] as Asn1EncodedData;
                                if (data != null)
                                {
                                    if (data.Tag == Asn1Tag.ObjectIdentifier)
                                    {
                                        byte[] v = data.GetContent();
                                        if (v.Length == 8 && v[0] == 43 && v[1] == 6 && v[2] == 1 && v[3] == 5 && v[4] == 5 && v[5] == 7 && v[6] == 48 && v[7] == 1)
                                        {
                                            isOcsp = true;
                                        }
                                    }
                                }

                                if ((data.Value[0] == 0x86) && isOcsp)
                                {
                                    byte[] v = data.GetContent();
                                    ocspUrl = System.Text.Encoding.UTF8.GetString(v);
                                    break;
                                }
                            }

                            // The first URL found ends the search across all descriptions.
                            if (ocspUrl != "")
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // The loop steps by two over the flat pair list. When the handler leaves OcspResponse
            // null, that pair adds nothing.
            for (int i = 0; i < certificatePairs.Count; i += 2)
            {
                Asn1Sequence requestSequence = GetOcspRequest(certificatePairs[i], certificatePairs[i + 1]);
                PdfOcspEventData eventData = new PdfOcspEventData(ocspUrl, requestSequence.GetDerEncoded());
                OnOcspInformationNeeded(eventData);
                if (eventData.OcspResponse != null)
                {
                    ocspInformation.Add(eventData.OcspResponse);
                }
            }
        }

        /// <summary>
        /// Assembles the DER tree of an OCSP request holding one single request, whose CertID is
        /// filled from the issuer and the checked certificate.
        /// </summary>
        private Asn1Sequence GetOcspRequest(X509Certificate2 certificate, X509Certificate2 issuerCertificate)
        {
            Asn1Sequence ocspRequestSequence = new Asn1Sequence();

            Asn1Sequence tbsRequestSequence = new Asn1Sequence(); // version tag omitted - default version value is applied
            ocspRequestSequence.Items.Add(tbsRequestSequence);

            Asn1Sequence requestListSequence = new Asn1Sequence();
            tbsRequestSequence.Items.Add(requestListSequence);

            Asn1Sequence requestSequence = new Asn1Sequence();
            requestListSequence.Items.Add(requestSequence);

            Asn1Sequence cidSequence = new Asn1Sequence();
            requestSequence.Items.Add(cidSequence);

            Asn1Sequence idSequence = new Asn1Sequence();
            // hashAlgorithm is the OID of ocspDigestAlgorithm followed by a NULL parameter.
            idSequence.Items.Add(new Asn1ObjectIdentifier(CmsSignatureBuilder.GetDigestAlgorithmOid(ocspDigestAlgorithm)));
            idSequence.Items.Add(new Asn1Null());
            cidSequence.Items.Add(idSequence);

            // One hash object computes both values in CertID order: first the issuer's DER subject
            // name, then its public key bytes from GetPublicKey. ComputeHash starts fresh on each
            // call.
            using (HashAlgorithm algorithm = CmsSignatureBuilder.CreateHashAlgorithm(ocspDigestAlgorithm))
            {
                byte[] hash = algorithm.ComputeHash(issuerCertificate.SubjectName.RawData);
                cidSequence.Items.Add(new Asn1OctetString(hash));
                hash = algorithm.ComputeHash(issuerCertificate.GetPublicKey());
                cidSequence.Items.Add(new Asn1OctetString(hash));
            }

            // certificate here is the parameter, which hides the field of the same name, so the
            // serial is that of the certificate being checked.
            cidSequence.Items.Add(new Asn1Integer(certificate.SerialNumber));

            return ocspRequestSequence;
        }

        internal void GenerateCrlInformation()
        {
            // Without a handler or a signing certificate, nothing is requested and crlInformation
            // is left unchanged.
            if (OnCrlInformationNeeded == null || certificate == null)
            {
                return;
            }

            // keepRoot is false, so with ExcludeRoot the root is dropped and gets no CRL request;
            // WholeChain still includes it.
            List<X509Certificate2> certificates = GetCertificateChain(false);
            for (int j = 0; j < certificates.Count; ++j)
            {
                byte[] cdp = null;
                // Each certificate is searched for its own extension with the matching OID string.
                // A certificate without one adds no links.
                for (int i = 0; i < certificates[j].Extensions.Count; ++i)
                {
                    X509Extension extension = certificates[j].Extensions[i];
                    if (extension.Oid.Value == "2.5.29.31")
                    {
                        cdp = extension.RawData;
                        break;
                    }
                }

                List<string> crlDownloadLinks = new List<string>();
                if (cdp != null)
                {
                    List<Asn1Object> objects = Asn1TreeParser.ParseObjects(cdp);
                    if (objects.Count > 0)
                    {
                        Asn1Sequence sequence1 = objects[0] as Asn1Sequence;
                        if (sequence1 != null)
                        {
                            // Walks each distribution point. Its first item, if context-specific,
                            // holds further context-specific groups, and every item inside those
                            // whose first byte is 0x86 is decoded as UTF-8 and kept as a link.
                            // Items of other shapes are skipped.
                            for (int i = 0; i < sequence1.Items.Count; ++i)
                            {
                                Asn1Sequence sequence2 = sequence1.Items[i] as Asn1Sequence;
                                if (sequence2 != null && sequence2.Items.Count > 0)
                                {
                                    Asn1ContextSpecificSequence sequence3 = sequence2.Items[0] as Asn1ContextSpecificSequence;
                                    for (int d = 0; sequence3 != null && d < sequence3.Items.Count; ++d)
                                    {
                                        Asn1ContextSpecificSequence sequence4 = sequence3.Items[d] as Asn1ContextSpecificSequence;
                                        if (sequence4 != null)
                                        {
                                            for (int k = 0; k < sequence4.Items.Count; ++k)
                                            {
                                                Asn1EncodedData data = sequence4.Items[k] as Asn1EncodedData;
                                                if (data != null)
                                                {
                                                    if (data.Value.Length > 0)
                                                    {
                                                        if (data.Value[0] == 0x86)
                                                        {
                                                            byte[] v = data.GetContent();
                                                            crlDownloadLinks.Add(System.Text.Encoding.UTF8.GetString(v));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Every collected link raises its own event, so two links on one certificate give
                // two calls. Responses are appended without removing duplicates.
                for (int i = 0; i < crlDownloadLinks.Count; ++i)
                {
                    PdfCrlEventData eventData = new PdfCrlEventData(crlDownloadLinks[i]);
                    OnCrlInformationNeeded(eventData);
                    if (eventData.CrlResponse != null)
                    {
                        crlInformation.Add(eventData.CrlResponse);
                    }
                }
            }
        }
    }
}
