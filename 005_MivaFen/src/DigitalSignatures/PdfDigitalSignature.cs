/*
 * Base for signatures that write a PDF signature dictionary and gather revocation data before
 * signing. The parameterless constructor fills the dictionary with a byte range, a placeholder
 * Contents string, the detached PKCS#7 sub-filter and a signing time, and it sets digest defaults.
 * RequestOcspInformation and RequestCrlInformation raise caller-supplied callbacks and append any
 * returned responses to OcspInformation and CrlInformation. GetContentsLength sizes the Contents
 * reservation from those lists, so the requests must run before it. GetCertificateChain, driven by
 * CertificateIncludeOption, decides which certificates those requests see.
 */
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures.Asn1;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System;
using System.Collections.Generic;
using MivaFen.Core;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represends base <see cref="PdfDigitalSignature"/> class.
    /// </summary>
    public class PdfDigitalSignature : PdfBaseDigitalSignature
    {
        #region Instance variables
        /// <summary>
        /// Gets or sets digest algorithm that is used to generate time stamp.
        /// </summary>
        protected PdfDigitalSignatureDigestAlgorithm timeStampDigestAlgorithm;

        /// <summary>
        /// Gets or sets digest algorithm that is used to generate OCSP request.
        /// </summary>
        protected PdfDigitalSignatureDigestAlgorithm ocspDigestAlgorithm;

        /// <summary>
        /// Gets or sets X509 certificate include option.
        /// </summary>
        protected PdfX509CertificateIncludeOption certificateIncludeOption;

        /// <summary>
        /// Raw bytes that this class only stores and exposes through SignaturePolicyIdentifier.
        /// </summary>
        protected byte[] signaturePolicyIdentifier;

        /// <summary>
        /// DER responses returned by OnOcspInformationNeeded handlers, one per answered
        /// certificate/issuer pair; only the parameterless constructor creates this list.
        /// </summary>
        protected List<byte[]> ocspInformation;

        /// <summary>
        /// CRL bytes returned by OnCrlInformationNeeded handlers, one per answered distribution
        /// URL; GetContentsLength also counts these when sizing the reservation.
        /// </summary>
        protected List<byte[]> crlInformation;
        #endregion

        #region Delegates
        /// <summary>
        /// Occurs when document signed and need time stamp token.
        /// </summary>
        public SignatureTimestampNeeded OnSignatureTimestampNeeded;

        /// <summary>
        /// Occurs when digital signature needs OCSP information.
        /// </summary>
        public OcspInformationNeeded OnOcspInformationNeeded;

        /// <summary>
        /// Raised once for each CRL URL found in each chain certificate; the handler fills
        /// CrlResponse, or leaves it null to skip that URL.
        /// </summary>
        public CrlInformationNeeded OnCrlInformationNeeded;
        #endregion

        #region Constructor and destructor
        /// <summary>
        /// Initialize a new instance of <see cref="PdfDigitalSignature"/>.
        /// </summary>
        internal PdfDigitalSignature(PdfCosDictionary cosSignatureDictionary)
        {
            // Wraps a dictionary that already exists, then resets IsModified so that wrapping it
            // does not count as an edit.
            _cosSignatureDictionary = new PdfCosSignatureDictionary(cosSignatureDictionary);
            _cosSignatureDictionary.IsModified = false;
        }

        /// <summary>
        /// Builds a fresh signature dictionary for signing; derived constructors run after this one
        /// and overwrite entries such as Type and SubFilter.
        /// </summary>
        internal PdfDigitalSignature()
        {
            _cosSignatureDictionary = new PdfCosSignatureDictionary(this);
            _cosSignatureDictionary[PdfNames.ByteRange] = new PdfCosByteRange(PdfNames.cosObjectPosition);
            _cosSignatureDictionary[PdfNames.Type] = PdfNames.Sig;
            _cosSignatureDictionary[PdfNames.Filter] = new PdfCosName(PdfNames.filterAdobePpkLite);
            _cosSignatureDictionary[PdfNames.SubFilter] = new PdfCosName(PdfNames.subFilterAdbePkcs7Detached);
            _cosSignatureDictionary[PdfNames.M] = new PdfCosString(PdfStringSerializer.ConvertFrom(DateTime.Now));
            // Contents starts as the hex form of a zero-filled array of contentsLength bytes,
            // which reserves its space in the dictionary.
            string rawDataHex = PdfStringSerializer.ConvertFrom(new byte[contentsLength]);
            _cosSignatureDictionary[PdfNames.Contents] = new PdfCosByteRange(rawDataHex);

            // Defaults: SHA-256 for the signature and the time stamp, SHA-1 for OCSP request
            // hashes, and only the end certificate in the chain.
            digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
            timeStampDigestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
            ocspDigestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha1;
            certificateIncludeOption = PdfX509CertificateIncludeOption.EndCertOnly;
            ocspInformation = new List<byte[]>();
            crlInformation = new List<byte[]>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets digest algorithm that is used to generate time stamp. Default value is <see cref="PdfDigitalSignatureDigestAlgorithm.Sha256"/>.
        /// </summary>
        public PdfDigitalSignatureDigestAlgorithm TimestampDigestAlgorithm
        {
            get { return timeStampDigestAlgorithm; }
            set
            {
                // None is rejected with ArgumentOutOfRangeException, and the stored value stays
                // unchanged.
                if (value == PdfDigitalSignatureDigestAlgorithm.None)
                {
                    throw new ArgumentOutOfRangeException(Strings.TimestampDigestAlgorithmCannotBeCpecified);
                }

                timeStampDigestAlgorithm = value;
            }
        }

        /// <summary>
        /// Gets or sets digest algorithm that is used to generate OCSP request. Default value is <see cref="PdfDigitalSignatureDigestAlgorithm.Sha1"/>.
        /// </summary>
        public PdfDigitalSignatureDigestAlgorithm OcspDigestAlgorithm
        {
            get { return ocspDigestAlgorithm; }
            set
            {
                // None throws as well, because CreateOcspRequest needs an algorithm OID and a hash
                // object for this setting.
                if (value == PdfDigitalSignatureDigestAlgorithm.None)
                {
                    throw new ArgumentOutOfRangeException(Strings.OcspDigestAlgorithmCannotBeCpecified);
                }

                ocspDigestAlgorithm = value;
            }
        }

        /// <summary>
        /// Gets or sets X509 certificate include option. Default value is <see cref="PdfX509CertificateIncludeOption.EndCertOnly"/>.
        /// </summary>
        public PdfX509CertificateIncludeOption CertificateIncludeOption
        {
            get { return certificateIncludeOption; }
            set { certificateIncludeOption = value; }
        }

        /// <summary>
        /// Stored as given, null included; the bytes are not checked here.
        /// </summary>
        public byte[] SignaturePolicyIdentifier
        {
            get { return signaturePolicyIdentifier; }
            set { signaturePolicyIdentifier = value; }
        }

        /// <summary>
        /// Gets a list byte arrays that represend OCSP request result.
        /// </summary>
        public List<byte[]> OcspInformation
        {
            get { return ocspInformation; }
        }

        /// <summary>
        /// Returns the live list, so callers may add or remove entries directly; GetContentsLength
        /// counts whatever is present when it runs.
        /// </summary>
        public List<byte[]> CrlInformation
        {
            get { return crlInformation; }
        }
        #endregion

        #region Instance methods
        /// <summary>
        /// When implemented in derived class, returns collection of signed attributes.
        /// </summary>
        internal virtual List<AsnEncodedData> GetSignedAttributes()
        {
            // Base signatures add no signed attributes; each call returns a new empty list.
            return new List<AsnEncodedData>();
        }

        /// <summary>
        /// Recomputes contentsLength from scratch on every call and stores it. Example: with a
        /// timestamp callback set, one 1500-byte OCSP response and one 800-byte CRL, the result is
        /// 10240 + 4096 + 1516 + 816 = 16668.
        /// </summary>
        internal override int GetContentsLength()
        {
            contentsLength = 10240;

            if (OnSignatureTimestampNeeded != null)
            {
                contentsLength += 4096;
            }

            for (int i = 0; i < ocspInformation.Count; i++)
            {
                contentsLength += ocspInformation[i].Length + 16;
            }

            for (int i = 0; i < crlInformation.Count; i++)
            {
                contentsLength += crlInformation[i].Length + 16;
            }

            return contentsLength;
        }

        /// <summary>
        /// This is the chain used for OCSP pairs and CRL lookups. EndCertOnly yields only the
        /// signing certificate; ExcludeRoot and WholeChain build an X509Chain from the store; any
        /// other option value returns an empty list.
        /// </summary>
        internal virtual List<X509Certificate2> GetCertificateChain(bool includeRoot)
        {
            List<X509Certificate2> certChain = new List<X509Certificate2>();

            switch (certificateIncludeOption)
            {
                case PdfX509CertificateIncludeOption.EndCertOnly:
                    certChain.Add(certificate);
                    break;
                case PdfX509CertificateIncludeOption.ExcludeRoot:
                case PdfX509CertificateIncludeOption.WholeChain:
                    X509Chain chain = new X509Chain();
                    // Revocation checking is off while the chain is built; the elements found are
                    // copied in X509Chain order, end certificate first.
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    bool valid = chain.Build(certificate);
                    for (int i = 0; i < chain.ChainElements.Count; i++)
                    {
                        certChain.Add(chain.ChainElements[i].Certificate);
                    }
                    // The root is dropped only for ExcludeRoot with includeRoot false, and only
                    // when more than one certificate is present, so a lone certificate stays.
                    // Example: [leaf, CA, root] becomes [leaf, CA], while WholeChain keeps all
                    // three.
                    if (!includeRoot && certificateIncludeOption == PdfX509CertificateIncludeOption.ExcludeRoot)
                    {
                        if (certChain.Count > 1)
                        {
                            certChain.RemoveAt(certChain.Count - 1);
                        }
                    }
                    break;
            }

            return certChain;
        }

        /// <summary>
        /// Adds a DocMDP signature reference. Its transform parameters carry the allowed-changes
        /// value as P and the version name as V, and the reference also records the digest method.
        /// The new array replaces any existing Reference entry.
        /// </summary>
        internal void AddDocMdpReference(PdfDigitalSignatureAllowedChanges allowedChanges)
        {
            PdfCosDictionary transformParameters = new PdfCosDictionary();
            transformParameters[PdfNames.Type] = PdfNames.TransformParams;
            transformParameters[PdfNames.P] = new PdfCosNumber((double)allowedChanges);
            transformParameters[PdfNames.V] = new PdfCosName(PdfNames.transformParameters1_2_V);

            PdfCosDictionaryContainer signatureReference = new PdfCosDictionaryContainer();
            signatureReference[PdfNames.Type] = PdfNames.SigRef;
            signatureReference[PdfNames.TransformMethod] = PdfNames.DocMDP;
            signatureReference[PdfNames.TransformParams] = transformParameters;
            // The digest method name is PdfNames.digestMethod followed by the upper-cased enum
            // name; for example, Sha256 appends "SHA256".
            signatureReference[PdfNames.DigestMethod] = new PdfCosName(PdfNames.digestMethod + digestAlgorithm.ToString().ToUpper());

            PdfCosArray signatureReferences = new PdfCosArray();
            signatureReferences.Add(signatureReference);

            _cosSignatureDictionary[PdfNames.Reference] = signatureReferences;
        }

        /// <summary>
        /// Does nothing unless both the callback and the certificate are set. The full chain, root
        /// included, is split into consecutive certificate/issuer pairs, with one OCSP request per
        /// pair, and every request carries the URL found in the signing certificate.
        /// </summary>
        internal void RequestOcspInformation()
        {
            if (OnOcspInformationNeeded != null && certificate != null)
            {
                List<X509Certificate2> certificateChain = GetCertificateChain(true);
                List<X509Certificate2> acdPair = new List<X509Certificate2>();

                // Pairs each certificate with the next one as its issuer. Example: [leaf, CA,
                // root] gives (leaf, CA) and (CA, root), so two requests; a chain of one
                // certificate gives none.
                for (int i = 0; i < certificateChain.Count - 1; i++)
                {
                    acdPair.Add(certificateChain[i]);
                    acdPair.Add(certificateChain[i + 1]);
                }

                byte[] ocspExtensionData = null;

                // Only the signing certificate's extensions are searched; the first one with this
                // OID is parsed below as an authority information access sequence.
                for (int i = 0; i < certificate.Extensions.Count; i++)
                {
                    X509Extension extension = certificate.Extensions[i];

                    if (extension.Oid.Value == "1.3.6.1.5.5.7.1.1")
                    {
                        ocspExtensionData = extension.RawData;
                        break;
                    }
                }

                // Stays empty when no matching entry is found; the requests are still raised, with
                // an empty OcspUrl.
                string ocspUrl = "";

                if (ocspExtensionData != null)
                {
                    List<Asn1Object> objects = Asn1Parser.Parse(ocspExtensionData);

                    if (objects.Count > 0)
                    {
                        Asn1Sequence authorityInfoAccessSeq = objects[0] as Asn1Sequence;

                        if (authorityInfoAccessSeq != null)
                        {
                            for (int i = 0; i < authorityInfoAccessSeq.Sequences.Count; i++)
                            {
                                bool ocspIdentified = false;

                                // Each access entry is scanned first for an identifier that marks
                                // it as OCSP, then for a context-specific 6 value that holds the
                                // URL.
                                Asn1Sequence partialAuthorityInfoSeq = authorityInfoAccessSeq.Sequences[i] as Asn1Sequence;

                                for (int j = 0; j < partialAuthorityInfoSeq.Sequences.Count; j++)
                                {
                                    Asn1EncodedData asn1 = partialAuthorityInfoSeq.Sequences[j] as Asn1EncodedData;

                                    if (asn1 != null)
                                    {
                                        if (asn1.Tag == Asn1Tag.ObjectIdentifier)
                                        {
                                            byte[] dataBytes = asn1.GetValueAsBytes();
                                            if (dataBytes.Length == 8 &&
                                                dataBytes[0] == 0x2b && dataBytes[1] == 0x06 && dataBytes[2] == 0x01 && dataBytes[3] == 0x05 &&
                                                dataBytes[4] == 0x05 && dataBytes[5] == 0x07 && dataBytes[6] == 0x30 && dataBytes[7] == 0x01)
                                            {
                                                ocspIdentified = true;
                                            }
                                        }
                                    }

                                    // The URL is taken only after the identifier has been seen
                                    // earlier in the same entry, since ocspIdentified resets for
                                    // every entry.
                                    if (asn1 != null && asn1.Tag == (Asn1Tag)BerTag.ContextSpecific6 && ocspIdentified)
                                    {
                                        byte[] data = asn1.GetValueAsBytes();
                                        ocspUrl = Encoding.UTF8.GetString(data);

                                        break;
                                    }
                                }

                                // Stops at the first entry that yields a URL.
                                if (ocspUrl != "")
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                for (int i = 0; i < acdPair.Count; i += 2)
                {
                    Asn1Sequence request = CreateOcspRequest(acdPair[i], acdPair[i + 1]);
                    PdfOcspEventData eventData = new PdfOcspEventData(ocspUrl, request.GetDataAsBytes());
                    OnOcspInformationNeeded(eventData);

                    // A handler may leave OcspResponse null; that pair then adds nothing to
                    // ocspInformation.
                    if (eventData.OcspResponse != null)
                    {
                        ocspInformation.Add(eventData.OcspResponse);
                    }
                }
            }
        }

        /// <summary>
        /// Builds nested sequences down to a certificate identifier. The identifier holds the OCSP
        /// digest algorithm OID with a NULL parameter, hashes of the issuer's subject name and of
        /// its public key, and the checked certificate's serial number. Both hashes come from one
        /// algorithm instance.
        /// </summary>
        private Asn1Sequence CreateOcspRequest(X509Certificate2 checkedCert, X509Certificate2 issuerCert)
        {
            Asn1Sequence seq1 = new Asn1Sequence();

            Asn1Sequence seq2 = new Asn1Sequence();
            seq1.Sequences.Add(seq2);

            Asn1Sequence seq3 = new Asn1Sequence();
            seq2.Sequences.Add(seq3);

            Asn1Sequence requestSeq = new Asn1Sequence();
            seq3.Sequences.Add(requestSeq);

            Asn1Sequence seq4 = new Asn1Sequence();
            requestSeq.Sequences.Add(seq4);

            Asn1Sequence seq5 = new Asn1Sequence();
            seq5.Sequences.Add(new Asn1ObjectIdentifier(PdfSignatureContentBuilder.GetDigestAlgorithmOid(ocspDigestAlgorithm)));
            seq5.Sequences.Add(new Asn1Null());
            seq4.Sequences.Add(seq5);
            HashAlgorithm hashAlgorithm = PdfSignatureContentBuilder.CreateHashAlgorithm(ocspDigestAlgorithm);

            try
            {
                byte[] result = hashAlgorithm.ComputeHash(issuerCert.SubjectName.RawData);

                seq4.Sequences.Add(new Asn1OctetString(result));

                result = hashAlgorithm.ComputeHash(issuerCert.GetPublicKey());
                seq4.Sequences.Add(new Asn1OctetString(result));
            }
            finally
            {
                // The hash object is disposed even when a ComputeHash call throws.
                if (hashAlgorithm != null)
                    hashAlgorithm.Dispose();
            }
            seq4.Sequences.Add(new Asn1Integer(checkedCert.SerialNumber));
            return seq1;
        }

        /// <summary>
        /// Does nothing unless the callback and the certificate are set. The chain is requested
        /// with includeRoot false, so ExcludeRoot drops the root. For each certificate, the URLs in
        /// its CRL distribution extension are collected, and each URL is passed to the handler.
        /// </summary>
        internal void RequestCrlInformation()
        {
            if (OnCrlInformationNeeded != null && certificate != null)
            {
                List<X509Certificate2> certificateChain = GetCertificateChain(false);

                for (int i = 0; i < certificateChain.Count; i++)
                {
                    byte[] crlExtension = null;
                    for (int j = 0; j < certificateChain[i].Extensions.Count; j++)
                    {
                        X509Extension extension = certificateChain[i].Extensions[j];
                        // Only the first extension with the CRL OID is used for each certificate.
                        if (extension.Oid.Value == MivaFen.DigitalSignatures.PdfDigitalSignatureOids.CrlUrl)
                        {
                            crlExtension = extension.RawData;
                            break;
                        }
                    }

                    List<string> crlUrls = new List<string>();

                    if (crlExtension != null)
                    {
                        List<Asn1Object> objects = Asn1Parser.Parse(crlExtension);

                        if (objects.Count > 0)
                        {
                            Asn1Sequence crlDistPoints = objects[0] as Asn1Sequence;
                            if (crlDistPoints != null)
                            {
                                for (int j = 0; j < crlDistPoints.Sequences.Count; j++)
                                {
                                    Asn1Sequence partialCrlDistPoint = crlDistPoints.Sequences[j] as Asn1Sequence;
                                    if (partialCrlDistPoint != null)
                                    {
                                        // Only the first element of each distribution point is
                                        // read, followed by its nested context-specific sequences.
                                        Asn1ContextSpecificSequence context = partialCrlDistPoint.Sequences[0] as Asn1ContextSpecificSequence;

                                        for (int k = 0; k < context.Sequences.Count; k++)
                                        {
                                            Asn1ContextSpecificSequence context1 = context.Sequences[k] as Asn1ContextSpecificSequence;

                                            if (context1 != null)
                                            {
                                                for (int l = 0; l < context1.Sequences.Count; l++)
                                                {
                                                    Asn1EncodedData asn1Prim = context1.Sequences[l] as Asn1EncodedData;

                                                    if (asn1Prim != null)
                                                    {
                                                        if (asn1Prim.Value.Length > 0)
                                                        {
                                                            // Entries whose raw encoding starts with byte 0x86
                                                            // are read as UTF-8 URLs; all other entries are
                                                            // ignored.
                                                            if (asn1Prim.Value[0] == 0x86)
                                                            {
                                                                byte[] crlUrlBytes = asn1Prim.GetValueAsBytes();
                                                                crlUrls.Add(Encoding.UTF8.GetString(crlUrlBytes));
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

                    // Every URL raises its own event, so a certificate that lists two URLs can add
                    // two CRLs.
                    for (int j = 0; j < crlUrls.Count; j++)
                    {
                        PdfCrlEventData eventData = new PdfCrlEventData(crlUrls[j]);
                        OnCrlInformationNeeded(eventData);

                        if (eventData.CrlResponse != null)
                        {
                            crlInformation.Add(eventData.CrlResponse);
                        }

                    }
                }

            }
        }
        #endregion
    }
}
