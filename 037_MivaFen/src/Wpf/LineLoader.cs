/*
 * Builds a detached CMS-style SignedData structure for a PDF signature, using a document stream
 * and the settings of a PdfCmsDigitalSignature. ReplaceFile must run first. It copies the
 * certificate, chain, digest algorithm, policy and revocation data into fields and hashes the
 * stream. It then encodes the signed attributes and signs them with the certificate's private key
 * or through the OnComputeSignature callback, and can also fetch a signature timestamp.
 * GenerateMenuItem later reads those same fields to assemble and encode the full structure,
 * rebuilding the signed attributes from them. ShowDockingPane separately hashes the stream and
 * obtains a document timestamp through a callback, with ChangeEditor building requests and
 * ToggleSelection unpacking responses.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
namespace MivaFen.Wpf
{
    /// <summary>
    /// Holds the state for one signature over one document stream. ShowDockingPane overwrites
    /// documentDigest and timeStampToken, which ReplaceFile also sets.
    /// </summary>
    internal class LineLoader
    {
        private MenuEditor documentStream;
        private X509Certificate2 signingCertificate;
        private List<X509Certificate2> certificateChain;
        private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
        /// <summary>
        /// Hash of the whole document stream. It becomes the message digest attribute, so it must
        /// stay as ReplaceFile left it until GenerateMenuItem has run.
        /// </summary>
        private byte[] documentDigest;
        /// <summary>
        /// Raw signature over the encoded signed-attribute set. It stays null when a callback
        /// supplies none, and GenerateMenuItem then returns null.
        /// </summary>
        private byte[] signatureValue;
        private byte[] signaturePolicyIdentifier;
        private List<byte[]> ocspResponses;
        private List<byte[]> crls;
        /// <summary>
        /// Holds the token from whichever of ReplaceFile or ShowDockingPane set it last. When it is
        /// non-null, CreateSignerInfo appends it as an unsigned attribute.
        /// </summary>
        private byte[] timeStampToken;

        internal LineLoader(MenuEditor handlerHeader)
        {
            this.documentStream = handlerHeader;
        }

        internal void ReplaceFile(PdfCmsDigitalSignature handlerHeader)
        {
            // GenerateMenuItem reads these fields again. They must not change between signing and
            // encoding, or the rebuilt signed attributes would differ from the bytes that were
            // signed.
            signingCertificate = handlerHeader.Certificate;
            certificateChain = handlerHeader.ConnectPath(false);
            digestAlgorithm = handlerHeader.SignatureDigestAlgorithm;
            signaturePolicyIdentifier = handlerHeader.SignaturePolicyIdentifier;
            ocspResponses = handlerHeader.OcspInformation;
            crls = handlerHeader.CrlInformation;

            documentDigest = ComputeDocumentDigest(stream: this.documentStream, algorithm: digestAlgorithm);
            Asn1ContextSpecificSequence signedAttributes = CreateSignedAttributes(digest: documentDigest, crlList: crls, ocspList: ocspResponses, policyIdentifier: signaturePolicyIdentifier);
            // The attributes are copied out of the context-tagged container into a plain set
            // before encoding. The signature covers this set encoding, while CreateSignerInfo
            // embeds the context-tagged form.
            var signedAttributesSet = new Asn1Set();
            for (int i = 0; i < signedAttributes.ShowDockingPane.Count; i++)
            {
                signedAttributesSet.ShowDockingPane.Add(signedAttributes.ShowDockingPane[i]);
            }

            byte[] signedAttributesData = signedAttributesSet.SelectAssistant();
            // With no callback, the private key attached to signingCertificate signs locally. With
            // a callback, the callback does all the signing.
            if (handlerHeader.OnComputeSignature == null)
            {
                using (HashAlgorithm hashAlgorithm = BatchBuildXmlFile(digestAlgorithm: digestAlgorithm))
                {
                    // Only the encoded signed attributes are hashed here. The document enters the
                    // signature indirectly, through the message digest attribute inside them.
                    byte[] hash = hashAlgorithm.ComputeHash(signedAttributesData);
                    string text = DeletePath(digestAlgorithm: digestAlgorithm);
                    AsymmetricAlgorithm asymmetricAlgorithm = signingCertificate.PrivateKey;
                    bool signatureCreated = false;
                    RSACryptoServiceProvider rSACryptoServiceProvider = asymmetricAlgorithm as RSACryptoServiceProvider;
                    if (rSACryptoServiceProvider != null)
                    {
                        // An exportable RSA key is copied, private parameters included, into a new
                        // provider with PersistKeyInCsp false. That in-memory copy signs the hash
                        // using the identifier from DeletePath as the hash name.
                        if (rSACryptoServiceProvider.CspKeyContainerInfo.Exportable)
                        {
                            using (var rSACryptoServiceProvider2 = new RSACryptoServiceProvider())
                            {
                                rSACryptoServiceProvider2.PersistKeyInCsp = false;
                                rSACryptoServiceProvider2.ImportParameters(rSACryptoServiceProvider.ExportParameters(true));
                                signatureValue = rSACryptoServiceProvider2.SignHash(hash, text);
                                signatureCreated = true;
                            }
                        }
                    }

                    if (!signatureCreated)
                    {
                        DSACryptoServiceProvider dSACryptoServiceProvider = asymmetricAlgorithm as DSACryptoServiceProvider;
                        if (dSACryptoServiceProvider != null)
                        {
                            // The same copy-and-sign pattern applies to an exportable DSA key.
                            // Non-exportable keys of either type fall through to the formatter
                            // below.
                            if (dSACryptoServiceProvider.CspKeyContainerInfo.Exportable)
                            {
                                using (var dSACryptoServiceProvider2 = new DSACryptoServiceProvider())
                                {
                                    dSACryptoServiceProvider2.PersistKeyInCsp = false;
                                    dSACryptoServiceProvider2.ImportParameters(dSACryptoServiceProvider.ExportParameters(true));
                                    signatureValue = dSACryptoServiceProvider2.SignHash(hash, text);
                                    signatureCreated = true;
                                }
                            }
                        }
                    }

                    // Any key not handled above goes to a PKCS#1 formatter that receives the key
                    // object itself. The hash name is chosen per digest algorithm, and an unlisted
                    // algorithm sets none.
                    if (!signatureCreated)
                    {
                        var rSAPKCS1SignatureFormatter = new RSAPKCS1SignatureFormatter(asymmetricAlgorithm);
                        switch (digestAlgorithm)
                        {
                            case PdfDigitalSignatureDigestAlgorithm.Sha1:
                                rSAPKCS1SignatureFormatter.SetHashAlgorithm(MemoryInfo.BatchBuildMethod(141314));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha256:
                                rSAPKCS1SignatureFormatter.SetHashAlgorithm(MemoryInfo.BatchBuildMethod(141323));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha384:
                                rSAPKCS1SignatureFormatter.SetHashAlgorithm(MemoryInfo.BatchBuildMethod(141336));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha512:
                                rSAPKCS1SignatureFormatter.SetHashAlgorithm(MemoryInfo.BatchBuildMethod(141349));
                                break;
                        }

                        signatureValue = rSAPKCS1SignatureFormatter.CreateSignature(hash);
                    }
                }
            }
            else
            {
                // The callback receives both the document digest and the encoded signed attributes
                // and must store its result in Signature. A null result skips the timestamp and
                // makes GenerateMenuItem return null.
                var computeSignatureData = new PdfComputeSignatureEventData(documentDigest, signedAttributesData);
                handlerHeader.OnComputeSignature(handlerHeader, computeSignatureData);
                signatureValue = computeSignatureData.Signature;
            }

            // The timestamp covers the signature value. Passing true makes ChangeEditor hash that
            // value with TimestampDigestAlgorithm before building the request.
            if (handlerHeader.OnSignatureTimestampNeeded != null && signatureValue != null)
            {
                PdfTimeStampEventData timeStampData = ChangeEditor(handlerHeader: signatureValue, timerID: handlerHeader.TimestampDigestAlgorithm, uriMap: true);
                handlerHeader.OnSignatureTimestampNeeded(timeStampData);
                timeStampToken = timeStampData.TimeStampToken;
                // A callback may return a finished token or only a raw response. The token is
                // extracted from the response only when none was given, and it stays null if
                // extraction fails.
                if (timeStampToken == null && timeStampData.TimeStampResponse != null)
                {
                    timeStampToken = ToggleSelection(handlerHeader: timeStampData.TimeStampResponse);
                }
            }
        }

        /// <summary>
        /// Hashes the stream with handlerHeader and passes that digest unhashed (false) into the
        /// request, since it is already a hash. With a null timerID nothing is computed, and the
        /// token from any earlier call is returned as is, possibly null.
        /// </summary>
        internal byte[] ShowDockingPane(PdfDigitalSignatureDigestAlgorithm handlerHeader, SignatureTimestampNeeded timerID)
        {
            if (timerID != null)
            {
                documentDigest = ComputeDocumentDigest(this.documentStream, handlerHeader);
                PdfTimeStampEventData pdfTimeStampEventData = ChangeEditor(documentDigest, handlerHeader, false);
                timerID(pdfTimeStampEventData);
                timeStampToken = pdfTimeStampEventData.TimeStampToken;
                if (timeStampToken == null && pdfTimeStampEventData.TimeStampResponse != null)
                {
                    timeStampToken = ToggleSelection(pdfTimeStampEventData.TimeStampResponse);
                }
            }

            return timeStampToken;
        }

        /// <summary>
        /// Returns null until ReplaceFile has produced a signature. Otherwise it nests an
        /// identifier and a [0] container holding: version 1, the digest algorithm set, a content
        /// info with only an identifier and no content bytes, the chain under [0], and a set with
        /// exactly one signer info.
        /// </summary>
        internal byte[] GenerateMenuItem()
        {
            if (signatureValue == null)
            {
                return null;
            }

            var asn1Sequence = new Asn1Sequence();
            asn1Sequence.ShowDockingPane.Add(new Asn1ObjectIdentifier(MemoryInfo.BatchBuildMethod(141013)));
            Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(0, true);
            asn1Sequence.ShowDockingPane.Add(asn1ContextSpecificSequence);
            Asn1Sequence asn1Sequence2 = new Asn1Sequence();
            asn1ContextSpecificSequence.ShowDockingPane.Add(asn1Sequence2);
            asn1Sequence2.ShowDockingPane.Add(new Asn1Integer(1));
            asn1Sequence2.ShowDockingPane.Add(CreateDigestAlgorithmSet());
            Asn1Sequence asn1Sequence3 = new Asn1Sequence();
            asn1Sequence3.ShowDockingPane.Add(new Asn1ObjectIdentifier(MemoryInfo.BatchBuildMethod(141362)));
            asn1Sequence2.ShowDockingPane.Add(asn1Sequence3);
            Asn1ContextSpecificSequence asn1ContextSpecificSequence2 = new Asn1ContextSpecificSequence(0, true);
            asn1Sequence2.ShowDockingPane.Add(asn1ContextSpecificSequence2);
            for (int i = 0; i < certificateChain.Count; i++)
            {
                // Each chain certificate goes in as its RawData DER bytes, in list order.
                asn1ContextSpecificSequence2.ShowDockingPane.Add(new Asn1EncodedData(certificateChain[i].RawData));
            }

            Asn1Set asn1Set = new Asn1Set();
            asn1Sequence2.ShowDockingPane.Add(asn1Set);
            asn1Set.ShowDockingPane.Add(CreateSignerInfo());
            return asn1Sequence.SelectAssistant();
        }

        /// <summary>
        /// Wraps one algorithm identifier, the DeletePath identifier followed by an ASN.1 NULL
        /// parameter, in a set. CreateSignerInfo reuses element 0 of this set directly.
        /// </summary>
        private Asn1Set CreateDigestAlgorithmSet()
        {
            Asn1Set asn1Set = new Asn1Set();
            Asn1Sequence algorithmSequence = new Asn1Sequence();
            string algorithmOid = DeletePath(digestAlgorithm);
            algorithmSequence.ShowDockingPane.Add(new Asn1ObjectIdentifier(algorithmOid));
            algorithmSequence.ShowDockingPane.Add(new Asn1Null());
            asn1Set.ShowDockingPane.Add(algorithmSequence);
            return asn1Set;
        }

        /// <summary>
        /// Maps the digest enum to an identifier string from MemoryInfo, and a value outside the
        /// four cases returns the initial value unchanged. The result serves both as an ASN.1
        /// algorithm identifier and as the hash name passed to SignHash.
        /// </summary>
        internal static string DeletePath(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            string result = "";
            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    result = MemoryInfo.BatchBuildMethod(141054);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    result = MemoryInfo.BatchBuildMethod(141081);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    result = MemoryInfo.BatchBuildMethod(141126);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    result = MemoryInfo.BatchBuildMethod(141171);
                    break;
            }

            return result;
        }

        private Asn1Sequence CreateSignerInfo()
        {
            // Fields in order are version 1, issuer name and serial number of signingCertificate,
            // the digest algorithm, the signed attributes, and the public key algorithm identifier
            // with a NULL parameter. Then come the signature octets and, only when a token exists,
            // the unsigned attributes.
            var signerInfo = new Asn1Sequence();
            signerInfo.ShowDockingPane.Add(new Asn1Integer(1));
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            signerInfo.ShowDockingPane.Add(asn1Sequence);
            asn1Sequence.ShowDockingPane.Add(new Asn1EncodedData(signingCertificate.IssuerName.RawData));
            asn1Sequence.ShowDockingPane.Add(new Asn1Integer(signingCertificate.SerialNumber));
            Asn1Set asn1Set = CreateDigestAlgorithmSet();
            signerInfo.ShowDockingPane.Add(asn1Set.ShowDockingPane[0]);
            // The attributes are rebuilt here rather than cached. They equal the signed encoding
            // only while documentDigest, crls, ocspResponses, signaturePolicyIdentifier and the
            // certificate are unchanged since ReplaceFile; a ShowDockingPane call in between
            // replaces documentDigest.
            signerInfo.ShowDockingPane.Add(CreateSignedAttributes(documentDigest, crls, ocspResponses, signaturePolicyIdentifier));
            Asn1Sequence asn1Sequence2 = new Asn1Sequence();
            asn1Sequence2.ShowDockingPane.Add(new Asn1ObjectIdentifier(signingCertificate.PublicKey.Oid.Value));
            asn1Sequence2.ShowDockingPane.Add(new Asn1Null());
            signerInfo.ShowDockingPane.Add(asn1Sequence2);
            signerInfo.ShowDockingPane.Add(new Asn1OctetString(signatureValue));
            if (timeStampToken != null)
            {
                signerInfo.ShowDockingPane.Add(CreateUnsignedAttributes());
            }

            return signerInfo;
        }

        /// <summary>
        /// Content type, message digest and the certificate attribute from HideDialog are always
        /// added, in that order. The policy attribute follows only for a non-null policy, and the
        /// revocation attribute only when either list has entries. Both lists must be non-null,
        /// since their Count is read.
        /// </summary>
        private Asn1ContextSpecificSequence CreateSignedAttributes(byte[] digest, List<byte[]> crlList, List<byte[]> ocspList, byte[] policyIdentifier)
        {
            var asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(0, true);
            asn1ContextSpecificSequence.ShowDockingPane.Add(CreateContentTypeAttribute());
            asn1ContextSpecificSequence.ShowDockingPane.Add(CreateMessageDigestAttribute(digest));
            asn1ContextSpecificSequence.ShowDockingPane.Add(HideDialog(this.signingCertificate, this.digestAlgorithm));
            if (policyIdentifier != null)
            {
                asn1ContextSpecificSequence.ShowDockingPane.Add(CreateSignaturePolicyAttribute(policyIdentifier));
            }

            if (crlList.Count > 0 || ocspList.Count > 0)
            {
                asn1ContextSpecificSequence.ShowDockingPane.Add(ToggleQueue(crlList, ocspList));
            }

            return asn1ContextSpecificSequence;
        }

        /// <summary>
        /// Pairs an identifier with a one-element set holding the same identifier that
        /// GenerateMenuItem uses for the content info.
        /// </summary>
        private Asn1Sequence CreateContentTypeAttribute()
        {
            var asn1Sequence = new Asn1Sequence
            {
                ShowDockingPane =
                {
                    new Asn1ObjectIdentifier(MemoryInfo.BatchBuildMethod(141403))
                }
            };
            Asn1Set asn1Set = new Asn1Set();
            asn1Set.ShowDockingPane.Add(new Asn1ObjectIdentifier(MemoryInfo.BatchBuildMethod(141362)));
            asn1Sequence.ShowDockingPane.Add(asn1Set);
            return asn1Sequence;
        }

        /// <summary>
        /// The attribute's one-element set holds the digest as an octet string.
        /// </summary>
        private Asn1Sequence CreateMessageDigestAttribute(byte[] digest)
        {
            var asn1Sequence = new Asn1Sequence
            {
                ShowDockingPane =
                {
                    new Asn1ObjectIdentifier(MemoryInfo.BatchBuildMethod(141444))
                }
            };
            Asn1Set asn1Set = new Asn1Set();
            asn1Set.ShowDockingPane.Add(new Asn1OctetString(digest));
            asn1Sequence.ShowDockingPane.Add(asn1Set);
            return asn1Sequence;
        }

        /// <summary>
        /// Hashes the certificate's raw DER with the given algorithm and nests it as attribute,
        /// set, sequence, sequence, then a sequence of algorithm sequence and hash octets. The
        /// algorithm sequence carries only the identifier, without the NULL that
        /// CreateDigestAlgorithmSet adds.
        /// </summary>
        internal Asn1Sequence HideDialog(X509Certificate2 certificate, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] array = null;
            using (HashAlgorithm hashAlgorithm = BatchBuildXmlFile(algorithm))
            {
                array = hashAlgorithm.ComputeHash(certificate.RawData);
            }

            var asn1Sequence = new Asn1Sequence
            {
                ShowDockingPane =
                {
                    new Asn1ObjectIdentifier(MemoryInfo.BatchBuildMethod(141485))
                }
            };
            Asn1Set asn1Set = new Asn1Set();
            asn1Sequence.ShowDockingPane.Add(asn1Set);
            Asn1Sequence asn1Sequence2 = new Asn1Sequence();
            asn1Set.ShowDockingPane.Add(asn1Sequence2);
            Asn1Sequence asn1Sequence3 = new Asn1Sequence();
            asn1Sequence2.ShowDockingPane.Add(asn1Sequence3);
            Asn1Sequence asn1Sequence4 = new Asn1Sequence();
            asn1Sequence3.ShowDockingPane.Add(asn1Sequence4);
            Asn1Sequence asn1Sequence5 = new Asn1Sequence();
            asn1Sequence5.ShowDockingPane.Add(new Asn1ObjectIdentifier(DeletePath(algorithm)));
            asn1Sequence4.ShowDockingPane.Add(asn1Sequence5);
            asn1Sequence4.ShowDockingPane.Add(new Asn1OctetString(array));
            return asn1Sequence;
        }

        /// <summary>
        /// policyIdentifier is inserted as already-encoded bytes, so the caller must supply
        /// complete DER.
        /// </summary>
        private Asn1Sequence CreateSignaturePolicyAttribute(byte[] policyIdentifier)
        {
            var asn1Sequence = new Asn1Sequence
            {
                ShowDockingPane =
                {
                    new Asn1ObjectIdentifier(MemoryInfo.BatchBuildMethod(141538))
                }
            };
            Asn1Set asn1Set = new Asn1Set();
            asn1Set.ShowDockingPane.Add(new Asn1EncodedData(policyIdentifier));
            asn1Sequence.ShowDockingPane.Add(asn1Set);
            return asn1Sequence;
        }

        /// <summary>
        /// Nests revocation data as attribute, set, sequence, with CRLs under context tag 0 and
        /// OCSP responses under tag 1. Each tag appears only when its list is non-empty, and each
        /// entry is inserted as already-encoded bytes in list order.
        /// </summary>
        internal Asn1Sequence ToggleQueue(List<byte[]> crlList, List<byte[]> ocspList)
        {
            var asn1Sequence = new Asn1Sequence();
            asn1Sequence.ShowDockingPane.Add(new Asn1ObjectIdentifier(MemoryInfo.BatchBuildMethod(141591)));
            Asn1Set asn1Set = new Asn1Set();
            asn1Sequence.ShowDockingPane.Add(asn1Set);
            Asn1Sequence asn1Sequence2 = new Asn1Sequence();
            asn1Set.ShowDockingPane.Add(asn1Sequence2);
            if (crlList.Count > 0)
            {
                var asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(0, true);
                asn1Sequence2.ShowDockingPane.Add(asn1ContextSpecificSequence);
                Asn1Sequence asn1Sequence3 = new Asn1Sequence();
                asn1ContextSpecificSequence.ShowDockingPane.Add(asn1Sequence3);
                for (int i = 0; i < crlList.Count; i++)
                {
                    asn1Sequence3.ShowDockingPane.Add(new Asn1EncodedData(crlList[i]));
                }
            }

            if (ocspList.Count > 0)
            {
                var asn1ContextSpecificSequence2 = new Asn1ContextSpecificSequence(1, true);
                asn1Sequence2.ShowDockingPane.Add(asn1ContextSpecificSequence2);
                Asn1Sequence asn1Sequence4 = new Asn1Sequence();
                asn1ContextSpecificSequence2.ShowDockingPane.Add(asn1Sequence4);
                for (int i = 0; i < ocspList.Count; i++)
                {
                    asn1Sequence4.ShowDockingPane.Add(new Asn1EncodedData(ocspList[i]));
                }
            }

            return asn1Sequence;
        }

        /// <summary>
        /// A context tag 1 container holding the single timestamp attribute built by
        /// BuildPartition.
        /// </summary>
        private Asn1ContextSpecificSequence CreateUnsignedAttributes()
        {
            var asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(1, true)
            {
                ShowDockingPane =
                {
                    BuildPartition(timeStampToken)
                }
            };
            return asn1ContextSpecificSequence;
        }

        /// <summary>
        /// The token bytes are embedded as-is in a one-element set after the attribute identifier.
        /// </summary>
        internal Asn1Sequence BuildPartition(byte[] token)
        {
            var asn1Sequence = new Asn1Sequence
            {
                ShowDockingPane =
                {
                    new Asn1ObjectIdentifier(MemoryInfo.BatchBuildMethod(141632))
                }
            };
            Asn1Set asn1Set = new Asn1Set();
            asn1Set.ShowDockingPane.Add(new Asn1EncodedData(token));
            asn1Sequence.ShowDockingPane.Add(asn1Set);
            return asn1Sequence;
        }

        /// <summary>
        /// Reads from the stream's current position in 64 KiB chunks and finalizes on the chunk
        /// whose running total reaches stream.Length. For example, 100000 bytes gives one
        /// TransformBlock of 65536, then a TransformFinalBlock of 34464 once the total reaches
        /// 100000.
        /// </summary>
        private byte[] ComputeDocumentDigest(MenuEditor stream, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] array = null;
            using (HashAlgorithm hashAlgorithm = BatchBuildXmlFile(algorithm))
            {
                byte[] array2 = new byte[65536];
                int num = 0;
                int num2;
                while ((num2 = stream.Read(array2, 0, array2.Length)) > 0)
                {
                    num += num2;
                    if (num == stream.Length)
                    {
                        hashAlgorithm.TransformFinalBlock(array2, 0, num2);
                    }
                    else
                    {
                        hashAlgorithm.TransformBlock(array2, 0, num2, array2, 0);
                    }
                }

                // Hash is available only after TransformFinalBlock has run.
                array = hashAlgorithm.Hash;
            }

            return array;
        }

        /// <summary>
        /// Creates a new provider on each call, and callers dispose it. Enum values outside the
        /// four cases return null.
        /// </summary>
        internal static HashAlgorithm BatchBuildXmlFile(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            HashAlgorithm result = null;
            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    result = new SHA1CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    result = new SHA256CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    result = new SHA384CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    result = new SHA512CryptoServiceProvider();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Builds a request of version 1, a message imprint (algorithm identifier with NULL, plus
        /// the hash), a random nonce and a SymbolCollection(true) element. With uriMap true the
        /// input is hashed first with timerID; otherwise it must already be a digest in that
        /// algorithm. Returns the imprint hash together with the encoded request.
        /// </summary>
        internal PdfTimeStampEventData ChangeEditor(byte[] handlerHeader, PdfDigitalSignatureDigestAlgorithm timerID, bool uriMap)
        {
            byte[] array = handlerHeader;
            if (uriMap)
            {
                using (HashAlgorithm hashAlgorithm = BatchBuildXmlFile(timerID))
                {
                    array = hashAlgorithm.ComputeHash(handlerHeader);
                }
            }

            var asn1Sequence = new Asn1Sequence();
            asn1Sequence.ShowDockingPane.Add(new Asn1ObjectIdentifier(DeletePath(timerID)));
            asn1Sequence.ShowDockingPane.Add(new Asn1Null());
            Asn1Sequence asn1Sequence2 = new Asn1Sequence();
            asn1Sequence2.ShowDockingPane.Add(asn1Sequence);
            asn1Sequence2.ShowDockingPane.Add(new Asn1OctetString(array));
            Asn1Sequence asn1Sequence3 = new Asn1Sequence();
            asn1Sequence3.ShowDockingPane.Add(new Asn1Integer(1));
            asn1Sequence3.ShowDockingPane.Add(asn1Sequence2);
            byte[] nonceBytes = new byte[4];
            using (var random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(nonceBytes);
            }
            // Masking with int.MaxValue clears the sign bit, so the nonce is never negative: the
            // bytes FF FF FF FF read as -1 become 2147483647.
            asn1Sequence3.ShowDockingPane.Add(new Asn1Integer(BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue));
            asn1Sequence3.ShowDockingPane.Add(new SymbolCollection(true));
            return new PdfTimeStampEventData(array, asn1Sequence3.SelectAssistant());
        }

        /// <summary>
        /// Parses the response with AspectLoader.ConnectTemplate. It returns the SelectActivator
        /// bytes of the first element's second child, but only when the first child's contents
        /// parse to an element with ConnectPath 2 and a SelectActivator byte at index 2 equal to
        /// zero. Any exception during parsing or indexing is swallowed, and null is returned.
        /// </summary>
        internal byte[] ToggleSelection(byte[] handlerHeader)
        {
            byte[] result = null;
            try
            {
                List<PluginStream> list = AspectLoader.ConnectTemplate(handlerHeader, 2);
                List<PluginStream> list2 = AspectLoader.ConnectTemplate(list[0].CloseConnection[0].CheckBuilder, 1);
                if (list2[0].ConnectPath == 2 && list2[0].SelectActivator[2] == 0)
                {
                    result = list[0].CloseConnection[1].SelectActivator;
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
