/*
 * Produces a detached CMS-style signature for a content stream. ShowControl hashes the stream,
 * builds the signed attributes, signs their set encoding either with the certificate's private key
 * or through a caller-supplied callback, and can request a timestamp token over the signature
 * value. ReduceTreeNode then assembles the encoded structure from the fields ShowControl filled
 * in, so it must be called after ShowControl. FormatAssembly separately builds a timestamp request
 * over the stream digest and hands it to a callback. Nodes are Asn1* objects, encoded to bytes
 * with AttachControl.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Keeps one signing operation's state in fields: ShowControl writes them, and ReduceTreeNode
    /// and CreateSignerInfo read them back, so each ShowControl call replaces what an earlier call
    /// stored.
    /// </summary>
    internal class ToolboxConverter
    {

        /// <summary>
        /// Stream whose bytes ComputeContentDigest hashes in 64 KiB chunks to form the message
        /// digest.
        /// </summary>
        private DriveEditor contentStream;
        private X509Certificate2 certificate;
        /// <summary>
        /// Certificates written, in list order and as their raw DER bytes, into the certificates
        /// part of the output.
        /// </summary>
        private List<X509Certificate2> certificateChain;
        private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
        /// <summary>
        /// Digest of the content stream; set by ShowControl and overwritten by FormatAssembly with
        /// a digest in the timestamp algorithm.
        /// </summary>
        private Byte[] contentDigest;
        /// <summary>
        /// Signature bytes; while this is null, ReduceTreeNode returns null and ShowControl skips
        /// the timestamp step.
        /// </summary>
        private Byte[] signatureValue;
        private Byte[] signaturePolicyIdentifier;
        /// <summary>
        /// Revocation lists: CreateSignedAttributes reads their Count, so they must be non-null,
        /// and a non-empty list adds a revocation attribute.
        /// </summary>
        private List<Byte[]> ocspInformation;
        private List<Byte[]> crlInformation;
        /// <summary>
        /// Token from ShowControl or FormatAssembly; when non-null, CreateSignerInfo appends it as
        /// an unsigned attribute.
        /// </summary>
        private Byte[] timeStampToken;

        internal ToolboxConverter(DriveEditor contentStream)
        {
            this.contentStream = contentStream;
        }

        /// <summary>
        /// Copies the signing inputs from the signature object, hashes the content, builds the
        /// signed attributes and signs them. The key path or the OnComputeSignature callback
        /// supplies the signature, then OnSignatureTimestampNeeded may supply a token.
        /// </summary>
        internal void ShowControl(PdfCmsDigitalSignature signature)
        {
            certificate = signature.Certificate;
            // The certificates returned here are the ones ReduceTreeNode embeds.
            certificateChain = signature.DisconnectAssistant(false);
            digestAlgorithm = signature.SignatureDigestAlgorithm;
            signaturePolicyIdentifier = signature.SignaturePolicyIdentifier;
            ocspInformation = signature.OcspInformation;
            crlInformation = signature.CrlInformation;
            // Must come before CreateSignedAttributes, whose message-digest attribute carries this
            // value.
            contentDigest = this.ComputeContentDigest(this.contentStream, this.digestAlgorithm);
            Asn1ContextSpecificSequence attributeSet = CreateSignedAttributes(contentDigest, crlInformation, ocspInformation, signaturePolicyIdentifier);

            // The children are moved from the context-specific [0] node into a plain set, so the
            // signed bytes use the set encoding, while CreateSignerInfo embeds the same attributes
            // under the [0] tag.
            Asn1Set tbsSequenceSet = new Asn1Set();

            for (int index = 0; index < attributeSet.FormatAssembly.Count; ++index)
            {
                tbsSequenceSet.FormatAssembly.Add(attributeSet.FormatAssembly[index]);
            }

            // These encoded bytes are what gets signed; the callback path receives them unhashed.
            Byte[] tbs = tbsSequenceSet.AttachControl();

            if (signature.OnComputeSignature == null)
            {
                // InsertProcess picks the hash from the signature's digest algorithm, so the
                // signed hash and the declared digest algorithm agree.
                using (HashAlgorithm algorithm = InsertProcess(digestAlgorithm))
                {
                    Byte[] hashed = algorithm.ComputeHash(tbs);
                    // DeleteEditor yields the object identifier string that SignHash takes to name
                    // the hash algorithm.
                    string algoNameAsString = DeleteEditor(digestAlgorithm);
                    AsymmetricAlgorithm signingKey = certificate.PrivateKey;
                    bool signatureCreated = false;

                    // An exportable RSA key held by a CSP is copied into a temporary provider and
                    // signs there; a non-exportable one falls through to the formatter below.
                    var cryptoServiceProvider = signingKey as RSACryptoServiceProvider;
                    if (cryptoServiceProvider != null)
                    {
                        if (cryptoServiceProvider.CspKeyContainerInfo.Exportable)
                        {
                            using (RSACryptoServiceProvider rsaPrivateKey = new RSACryptoServiceProvider())
                            {
                                // Keeps the imported private key from being saved to a key
                                // container when the temporary provider is disposed.
                                rsaPrivateKey.PersistKeyInCsp = false;
                                rsaPrivateKey.ImportParameters(cryptoServiceProvider.ExportParameters(true));
                                signatureValue = rsaPrivateKey.SignHash(hashed, algoNameAsString);
                                signatureCreated = true;
                            }
                        }
                    }
                    else
                    {
                        // The DSA branch mirrors the RSA one: only an exportable key is copied and
                        // used directly.
                        var dsaCryptoServiceProvider = signingKey as DSACryptoServiceProvider;
                        if (dsaCryptoServiceProvider != null)
                        {
                            if (dsaCryptoServiceProvider.CspKeyContainerInfo.Exportable)
                            {
                                using (DSACryptoServiceProvider dsaPrivateKey = new DSACryptoServiceProvider())
                                {
                                    dsaPrivateKey.PersistKeyInCsp = false;
                                    dsaPrivateKey.ImportParameters(dsaCryptoServiceProvider.ExportParameters(true));
                                    signatureValue = dsaPrivateKey.SignHash(hashed, algoNameAsString);
                                    signatureCreated = true;
                                }
                            }
                        }
                    }

                    // Reached for any key the branches above did not use, including non-exportable
                    // CSP keys; PKCS #1 formatting is applied with a hash name chosen per digest
                    // algorithm.
                    if (!signatureCreated)
                    {
                        RSAPKCS1SignatureFormatter signatureFormatter = new RSAPKCS1SignatureFormatter(signingKey);

                        switch (digestAlgorithm)
                        {
                            case PdfDigitalSignatureDigestAlgorithm.Sha1:
                                {
                                    signatureFormatter.SetHashAlgorithm(TemplateToken.ListMethod(0x225DA));
                                    break;
                                }
                            case PdfDigitalSignatureDigestAlgorithm.Sha256:
                                {
                                    signatureFormatter.SetHashAlgorithm(TemplateToken.ListMethod(0x225E3));
                                    break;
                                }
                            case PdfDigitalSignatureDigestAlgorithm.Sha384:
                                {
                                    signatureFormatter.SetHashAlgorithm(TemplateToken.ListMethod(0x225F0));
                                    break;
                                }
                            case PdfDigitalSignatureDigestAlgorithm.Sha512:
                                {
                                    signatureFormatter.SetHashAlgorithm(TemplateToken.ListMethod(0x225FD));
                                    break;
                                }
                        }

                        signatureValue = signatureFormatter.CreateSignature(hashed);
                    }
                }
            }
            else
            {
                // The callback gets both the content digest and the bytes to be signed, and must
                // set Signature; whatever it leaves there, including null, becomes signatureValue.
                PdfComputeSignatureEventData computData = new PdfComputeSignatureEventData(contentDigest, tbs);
                signature.OnComputeSignature(signature, computData);
                signatureValue = computData.Signature;
            }

            // Timestamping runs only when a handler is set and a signature exists, because the
            // request covers the signature value.
            if (signature.OnSignatureTimestampNeeded != null && signatureValue != null)
            {
                // hashData is true, so the signature bytes are hashed with the timestamp digest
                // algorithm before going into the request.
                PdfTimeStampEventData timeStampData = this.FormatDatabase(this.signatureValue, signature.TimestampDigestAlgorithm, true);
                signature.OnSignatureTimestampNeeded(timeStampData);
                timeStampToken = timeStampData.TimeStampToken;
                // A handler may return a bare token or a full response; a response is reduced to
                // its token by BatchBuildConfig, which yields null if it cannot.
                if (timeStampToken == null)
                {
                    if (timeStampData.TimeStampResponse != null)
                    {
                        timeStampToken = this.BatchBuildConfig(timeStampData.TimeStampResponse);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a timestamp request over the stream digest and passes it to the handler. Without
        /// a handler, nothing is recomputed and the previously stored token, possibly null, is
        /// returned.
        /// </summary>
        internal byte[] FormatAssembly(PdfDigitalSignatureDigestAlgorithm timestampDigestAlgorithm, SignatureTimestampNeeded timestampNeeded)
        {
            if (timestampNeeded != null)
            {
                // Overwrites contentDigest with a digest in the timestamp algorithm;
                // ReduceTreeNode reads this field for the message-digest attribute.
                contentDigest = this.ComputeContentDigest(this.contentStream, timestampDigestAlgorithm);
                // hashData is false because the digest above already serves as the message
                // imprint.
                var args = FormatDatabase(contentDigest, timestampDigestAlgorithm, false);
                timestampNeeded(args);
                timeStampToken = args.TimeStampToken;
                // Same token-or-response handling as in ShowControl.
                if (timeStampToken == null && args.TimeStampResponse != null)
                {
                    timeStampToken = BatchBuildConfig(args.TimeStampResponse);
                }
            }

            return timeStampToken;
        }

        /// <summary>
        /// Assembles the encoded output from the fields set by ShowControl; returns null when no
        /// signature value was produced.
        /// </summary>
        internal Byte[] ReduceTreeNode()
        {
            if (signatureValue == null)
            {
                return null;
            }

            Asn1Sequence asn1Sequence = new Asn1Sequence();
            asn1Sequence.FormatAssembly.Add(new Asn1ObjectIdentifier(TemplateToken.ListMethod(0x224AD)));
            // Explicitly tagged [0] wrapper that holds the inner sequence.
            Asn1ContextSpecificSequence sequence0 = new Asn1ContextSpecificSequence(0, true);
            asn1Sequence.FormatAssembly.Add(sequence0);

            Asn1Sequence sequence1 = new Asn1Sequence();
            sequence0.FormatAssembly.Add(sequence1);

            // Version 1, followed by the set naming the single digest algorithm used.
            sequence1.FormatAssembly.Add(new Asn1Integer(1));
            sequence1.FormatAssembly.Add(CreateDigestAlgorithmSet());

            Asn1Sequence sequence2 = new Asn1Sequence();
            // Encapsulated content carries only this identifier and no content, so the signed data
            // is not embedded.
            sequence2.FormatAssembly.Add(new Asn1ObjectIdentifier(TemplateToken.ListMethod(0x2260A)));
            sequence1.FormatAssembly.Add(sequence2);

            // Explicit [0] node listing each chain certificate's raw bytes unchanged.
            Asn1ContextSpecificSequence sequence3 = new Asn1ContextSpecificSequence(0, true);
            sequence1.FormatAssembly.Add(sequence3);

            for (int index = 0; index < certificateChain.Count; ++index)
            {
                sequence3.FormatAssembly.Add(new Asn1EncodedData(certificateChain[index].RawData));
            }

            // The signer set always holds exactly one signer info.
            Asn1Set set = new Asn1Set();
            sequence1.FormatAssembly.Add(set);
            set.FormatAssembly.Add(CreateSignerInfo());

            return asn1Sequence.AttachControl();
        }

        /// <summary>
        /// Wraps one algorithm identifier (OID plus NULL parameters) in a set; CreateSignerInfo
        /// unwraps element 0 for its own digest algorithm field.
        /// </summary>
        private Asn1Set CreateDigestAlgorithmSet()
        {
            Asn1Set digestAlgorithmSet = new Asn1Set();
            Asn1Sequence digestAlgorithmSequence = new Asn1Sequence();
            string algoID = DeleteEditor(digestAlgorithm);
            digestAlgorithmSequence.FormatAssembly.Add(new Asn1ObjectIdentifier(algoID));
            digestAlgorithmSequence.FormatAssembly.Add(new Asn1Null());
            digestAlgorithmSet.FormatAssembly.Add(digestAlgorithmSequence);

            return digestAlgorithmSet;
        }

        /// <summary>
        /// Maps the digest algorithm to an object identifier string fetched from TemplateToken. Any
        /// unlisted value keeps the initial value.
        /// </summary>
        internal static string DeleteEditor(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            string algorithm = "";

            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    {
                        algorithm = TemplateToken.ListMethod(0x224D6);
                        break;
                    }
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    {
                        algorithm = TemplateToken.ListMethod(0x224F1);
                        break;
                    }
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    {
                        algorithm = TemplateToken.ListMethod(0x2251E);
                        break;
                    }
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    {
                        algorithm = TemplateToken.ListMethod(0x2254B);
                        break;
                    }
            }

            return algorithm;
        }

        /// <summary>
        /// Builds the signer info in order: version, issuer and serial, digest algorithm, signed
        /// attributes, signature algorithm, signature value, then optional unsigned attributes.
        /// </summary>
        private Asn1Sequence CreateSignerInfo()
        {
            Asn1Sequence signerInfo = new Asn1Sequence();
            signerInfo.FormatAssembly.Add(new Asn1Integer(1));

            // signerIdentifier
            Asn1Sequence issuerSerial = new Asn1Sequence();
            signerInfo.FormatAssembly.Add(issuerSerial);
            // Issuer name goes in as its raw encoded bytes, and the serial number follows as an
            // integer.
            issuerSerial.FormatAssembly.Add(new Asn1EncodedData(this.certificate.IssuerName.RawData));
            issuerSerial.FormatAssembly.Add(new Asn1Integer(this.certificate.SerialNumber));

            // digestAlgorithm
            Asn1Set digestAlgorithmSet = CreateDigestAlgorithmSet();
            signerInfo.FormatAssembly.Add(digestAlgorithmSet.FormatAssembly[0]);

            // signedAttributes
            signerInfo.FormatAssembly.Add(CreateSignedAttributes(contentDigest, crlInformation, ocspInformation, signaturePolicyIdentifier));

            // signatureAlgorithm
            Asn1Sequence signatureAlgorithm = new Asn1Sequence();
            // The algorithm is taken from the certificate public key's OID, with NULL parameters.
            signatureAlgorithm.FormatAssembly.Add(new Asn1ObjectIdentifier(certificate.PublicKey.Oid.Value));
            signatureAlgorithm.FormatAssembly.Add(new Asn1Null());
            signerInfo.FormatAssembly.Add(signatureAlgorithm);

            // signature
            signerInfo.FormatAssembly.Add(new Asn1OctetString(this.signatureValue));

            // unsignedAttributes
            if (timeStampToken != null)
            {
                // Appended only when a token exists, so the field is absent otherwise.
                signerInfo.FormatAssembly.Add(this.CreateUnsignedAttributes());
            }

            return signerInfo;
        }

        /// <summary>
        /// Attribute order is fixed: content type, message digest and signing certificate always,
        /// then policy and revocation values when present. For example, no policy, one CRL and no
        /// OCSP gives four attributes.
        /// </summary>
        private Asn1ContextSpecificSequence CreateSignedAttributes(Byte[] digest, List<Byte[]> crls, List<Byte[]> ocspResponses, Byte[] policyIdentifier)
        {
            Asn1ContextSpecificSequence result = new Asn1ContextSpecificSequence(0, true);
            result.FormatAssembly.Add(CreateContentTypeAttribute());
            result.FormatAssembly.Add(CreateMessageDigestAttribute(digest));
            result.FormatAssembly.Add(EditNetwork(this.certificate, this.digestAlgorithm));

            if (policyIdentifier != null)
            {
                result.FormatAssembly.Add(CreateSignaturePolicyAttribute(policyIdentifier));
            }

            // One revocation attribute covers both lists; it is left out only when both are empty.
            if (crls.Count > 0 || ocspResponses.Count > 0)
            {
                result.FormatAssembly.Add(CloneLine(crls, ocspResponses));
            }

            return result;
        }

        /// <summary>
        /// Attribute whose value set holds one content-type identifier.
        /// </summary>
        private Asn1Sequence CreateContentTypeAttribute()
        {
            Asn1Sequence contentTypeAttribute = new Asn1Sequence();
            contentTypeAttribute.FormatAssembly.Add(new Asn1ObjectIdentifier(TemplateToken.ListMethod(0x22633)));
            Asn1Set contentTypeOid = new Asn1Set();
            // Same identifier ReduceTreeNode places in the encapsulated content sequence, so the
            // two agree.
            contentTypeOid.FormatAssembly.Add(new Asn1ObjectIdentifier(TemplateToken.ListMethod(0x2260A)));
            contentTypeAttribute.FormatAssembly.Add(contentTypeOid);
            return contentTypeAttribute;
        }

        /// <summary>
        /// Attribute carrying the content digest as an octet string inside a one-element set.
        /// </summary>
        private Asn1Sequence CreateMessageDigestAttribute(Byte[] digest)
        {
            Asn1Sequence messageDigestAttribute = new Asn1Sequence();
            messageDigestAttribute.FormatAssembly.Add(new Asn1ObjectIdentifier(TemplateToken.ListMethod(0x2265C)));
            Asn1Set docHash = new Asn1Set();
            docHash.FormatAssembly.Add(new Asn1OctetString(digest));
            messageDigestAttribute.FormatAssembly.Add(docHash);
            return messageDigestAttribute;
        }

        /// <summary>
        /// Hashes the certificate's raw bytes with the given algorithm and nests the digest below
        /// the attribute OID. Going inward: a set, three sequences, then the algorithm OID sequence
        /// beside the octet string.
        /// </summary>
        internal Asn1Sequence EditNetwork(X509Certificate2 signingCertificate, PdfDigitalSignatureDigestAlgorithm certificateDigestAlgorithm)
        {
            Byte[] digest = null;

            using (HashAlgorithm algorithm = InsertProcess(certificateDigestAlgorithm))
            {
                digest = algorithm.ComputeHash(signingCertificate.RawData);
            }

            Asn1Sequence signingCertificateAttribute = new Asn1Sequence();
            signingCertificateAttribute.FormatAssembly.Add(new Asn1ObjectIdentifier(TemplateToken.ListMethod(0x22685)));
            Asn1Set signingCertificateSet = new Asn1Set();
            signingCertificateAttribute.FormatAssembly.Add(signingCertificateSet);
            Asn1Sequence signingCertificateSequence1 = new Asn1Sequence();
            signingCertificateSet.FormatAssembly.Add(signingCertificateSequence1);
            Asn1Sequence signingCertificateSequence2 = new Asn1Sequence();
            signingCertificateSequence1.FormatAssembly.Add(signingCertificateSequence2);
            Asn1Sequence signingCertificateSequence3 = new Asn1Sequence();
            signingCertificateSequence2.FormatAssembly.Add(signingCertificateSequence3);
            Asn1Sequence signingCertificateSequence4 = new Asn1Sequence();
            // The algorithm sequence holds the OID alone, without the NULL parameter used
            // elsewhere.
            Asn1ObjectIdentifier signingCertificateOid = new Asn1ObjectIdentifier(DeleteEditor(certificateDigestAlgorithm));
            signingCertificateSequence4.FormatAssembly.Add(signingCertificateOid);
            signingCertificateSequence3.FormatAssembly.Add(signingCertificateSequence4);
            signingCertificateSequence3.FormatAssembly.Add(new Asn1OctetString(digest));
            return signingCertificateAttribute;
        }

        /// <summary>
        /// Wraps the caller's policy bytes, inserted as already encoded data, in a one-element
        /// attribute set.
        /// </summary>
        private Asn1Sequence CreateSignaturePolicyAttribute(Byte[] policyIdentifier)
        {
            Asn1Sequence signaturePolicyAttribute = new Asn1Sequence();
            signaturePolicyAttribute.FormatAssembly.Add(new Asn1ObjectIdentifier(TemplateToken.ListMethod(0x226BA)));
            Asn1Set signaturePolicySet = new Asn1Set();
            signaturePolicyAttribute.FormatAssembly.Add(signaturePolicySet);
            signaturePolicySet.FormatAssembly.Add(new Asn1EncodedData(policyIdentifier));
            return signaturePolicyAttribute;
        }

        /// <summary>
        /// Builds one attribute whose inner sequence holds CRLs under [0] and OCSP responses under
        /// [1]. An empty list drops its tagged part, so one CRL and no OCSP yields only [0].
        /// </summary>
        internal Asn1Sequence CloneLine(List<Byte[]> crls, List<Byte[]> ocspResponses)
        {
            Asn1Sequence revocationValuesAttribute = new Asn1Sequence();
            revocationValuesAttribute.FormatAssembly.Add(new Asn1ObjectIdentifier(TemplateToken.ListMethod(0x226EF)));
            Asn1Set revocationValuesSet = new Asn1Set();
            revocationValuesAttribute.FormatAssembly.Add(revocationValuesSet);
            Asn1Sequence revocationValuesSequence = new Asn1Sequence();
            revocationValuesSet.FormatAssembly.Add(revocationValuesSequence);

            if (crls.Count > 0)
            {
                Asn1ContextSpecificSequence crlvals = new Asn1ContextSpecificSequence(0, true);
                revocationValuesSequence.FormatAssembly.Add(crlvals);
                Asn1Sequence crlvalsSequence = new Asn1Sequence();
                crlvals.FormatAssembly.Add(crlvalsSequence);

                for (int index = 0; index < crls.Count; ++index)
                {
                    // Each CRL is inserted as supplied, without re-encoding, in list order.
                    crlvalsSequence.FormatAssembly.Add(new Asn1EncodedData(crls[index]));
                }
            }

            if (ocspResponses.Count > 0)
            {
                Asn1ContextSpecificSequence ocspvals = new Asn1ContextSpecificSequence(1, true);
                revocationValuesSequence.FormatAssembly.Add(ocspvals);
                Asn1Sequence ocspvalsSequence = new Asn1Sequence();
                ocspvals.FormatAssembly.Add(ocspvalsSequence);

                for (int index = 0; index < ocspResponses.Count; ++index)
                {
                    // Each OCSP response is inserted as supplied, in list order.
                    ocspvalsSequence.FormatAssembly.Add(new Asn1EncodedData(ocspResponses[index]));
                }
            }

            return revocationValuesAttribute;
        }

        /// <summary>
        /// Unsigned attributes use explicit tag [1] and here contain only the timestamp attribute.
        /// </summary>
        private Asn1ContextSpecificSequence CreateUnsignedAttributes()
        {
            Asn1ContextSpecificSequence unsignedAttributes = new Asn1ContextSpecificSequence(1, true);
            unsignedAttributes.FormatAssembly.Add(this.ResolveImage(timeStampToken));
            return unsignedAttributes;
        }

        /// <summary>
        /// Wraps the token bytes, inserted as encoded, in an attribute set under an OID from
        /// TemplateToken.
        /// </summary>
        internal Asn1Sequence ResolveImage(Byte[] token)
        {
            Asn1Sequence signaturePolicyAttribute = new Asn1Sequence();
            signaturePolicyAttribute.FormatAssembly.Add(new Asn1ObjectIdentifier(TemplateToken.ListMethod(0x22718)));
            Asn1Set signaturePolicySet = new Asn1Set();
            signaturePolicySet.FormatAssembly.Add(new Asn1EncodedData(token));
            signaturePolicyAttribute.FormatAssembly.Add(signaturePolicySet);

            return signaturePolicyAttribute;
        }

        /// <summary>
        /// Streams the content through the hash in 64 KiB chunks and returns the finished digest.
        /// </summary>
        private Byte[] ComputeContentDigest(DriveEditor stream, PdfDigitalSignatureDigestAlgorithm hashDigestAlgorithm)
        {
            Byte[] result = null;

            using (HashAlgorithm hashAlgorithm = InsertProcess(hashDigestAlgorithm))
            {
                // Example: a 150000-byte stream is read as 65536, 65536 and 18928 bytes, and only
                // the last read brings counter to 150000.
                Byte[] buffer = new Byte[65536];
                Int32 read;
                Int64 counter = 0;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    counter += read;
                    // The last chunk is the one whose running total equals the stream's Length; it
                    // goes through TransformFinalBlock, which completes the hash that Hash
                    // returns.
                    if (counter == (Int64)stream.Length)
                    {
                        hashAlgorithm.TransformFinalBlock(buffer, 0, read);
                    }
                    else
                    {
                        // Earlier chunks only feed the hash state; the output buffer argument is
                        // ignored for hashing.
                        hashAlgorithm.TransformBlock(buffer, 0, read, buffer, 0);
                    }
                }

                // Read before disposal, since Hash belongs to the algorithm object released by the
                // using block.
                result = hashAlgorithm.Hash;
            }

            return result;
        }

        /// <summary>
        /// Returns a new hash object for the digest algorithm, which the caller disposes; unlisted
        /// values return null.
        /// </summary>
        internal static HashAlgorithm InsertProcess(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            HashAlgorithm result = null;

            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    {
                        result = new SHA1CryptoServiceProvider();
                        break;
                    }
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    {
                        result = new SHA256CryptoServiceProvider();
                        break;
                    }
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    {
                        result = new SHA384CryptoServiceProvider();
                        break;
                    }
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    {
                        result = new SHA512CryptoServiceProvider();
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Builds an encoded timestamp request: version 1, the message imprint (algorithm
        /// identifier and hash), a random nonce and an EmulatorScope(true) element. Returns it with
        /// the hashed message.
        /// </summary>
        internal PdfTimeStampEventData FormatDatabase(Byte[] data, PdfDigitalSignatureDigestAlgorithm hashDigestAlgorithm, bool hashData)
        {
            Byte[] hashedMessage = data;
            // When hashData is false, data must already be a digest in hashDigestAlgorithm, since
            // it goes into the imprint unchanged.
            if (hashData)
            {
                using (HashAlgorithm hashAlgorithm = InsertProcess(hashDigestAlgorithm))
                {
                    hashedMessage = hashAlgorithm.ComputeHash(data);
                }
            }

            // messageImprint
            Asn1Sequence digestAlgorithmSequence = new Asn1Sequence();
            digestAlgorithmSequence.FormatAssembly.Add(new Asn1ObjectIdentifier(DeleteEditor(hashDigestAlgorithm)));
            digestAlgorithmSequence.FormatAssembly.Add(new Asn1Null());
            Asn1Sequence messageImprint = new Asn1Sequence();
            messageImprint.FormatAssembly.Add(digestAlgorithmSequence);
            messageImprint.FormatAssembly.Add(new Asn1OctetString(hashedMessage));

            // timeStampRequest
            Asn1Sequence timeStampRequest = new Asn1Sequence();
            timeStampRequest.FormatAssembly.Add(new Asn1Integer(1));
            timeStampRequest.FormatAssembly.Add(messageImprint);
            Byte[] nonceBytes = new Byte[4];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(nonceBytes);
            }
            // Four random bytes form an Int32, and the mask clears the sign bit so the nonce is
            // non-negative; 0xFFFFFFFB (-5) becomes 0x7FFFFFFB, which is 2147483643.
            timeStampRequest.FormatAssembly.Add(new Asn1Integer(BitConverter.ToInt32(nonceBytes, 0) & 0x7FFFFFFF));
            timeStampRequest.FormatAssembly.Add(new EmulatorScope(true));

            PdfTimeStampEventData result = new PdfTimeStampEventData(hashedMessage, timeStampRequest.AttachControl());
            return result;
        }

        /// <summary>
        /// Pulls the token out of a timestamp response, returning null unless the nested checks
        /// pass.
        /// </summary>
        internal Byte[] BatchBuildConfig(Byte[] timeStampResponse)
        {
            Byte[] result = null;
            try
            {
                // Element 0 of the parsed response is taken as the outer structure; its second
                // child holds the bytes returned on success.
                List<GroupEventArgs> seqTimeStampToken = ControlTree.PublishDevice(timeStampResponse, 0x2);
                GroupEventArgs signedData = seqTimeStampToken[0].CloneDockingPane[0];
                List<GroupEventArgs> seqSignedData = ControlTree.PublishDevice(signedData.Replace, 1);
                // Both conditions must hold, checked on the parse of the first child's Replace
                // bytes: DisconnectAssistant equals 2 and CheckComponent[2] is 0.
                if (seqSignedData[0].DisconnectAssistant == 2)
                {
                    if (seqSignedData[0].CheckComponent[2] == 0)
                    {
                        result = seqTimeStampToken[0].CloneDockingPane[1].CheckComponent;
                    }
                }
            }
            catch
            {
            }

            // Any exception while parsing or indexing is swallowed, so malformed or short input
            // yields null.
            return result;
        }

    }
}
