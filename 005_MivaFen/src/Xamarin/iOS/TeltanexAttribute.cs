/*
 * Builds a detached signature container for a content stream, shaped like CMS SignedData, and can
 * also produce timestamp tokens for it. FreeDisk must run first: it copies the certificate, chain,
 * digest choice and revocation data from the signature object into fields, hashes the stream,
 * encodes the signed attributes and obtains the signature value, either locally from the
 * certificate's private key or through the OnComputeSignature callback. It can then ask a callback
 * for a timestamp over that signature value. ResolveReference later reads the same fields to
 * assemble and encode the whole structure. BatchBuildMethod is a separate path that timestamps the
 * content digest itself.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS
{
    internal class TeltanexAttribute
    {
        #region Fields

        /// <summary>
        /// Source of the bytes being signed; ComputeContentDigest reads it to its end, so it is
        /// consumed by each digest computation.
        /// </summary>
        private ActivatorList contentStream;

        private X509Certificate2 certificate;
        private List<X509Certificate2> certificateChain;
        private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;

        /// <summary>
        /// Hash of the whole content stream, set by FreeDisk or by BatchBuildMethod, and embedded
        /// in the message digest signed attribute.
        /// </summary>
        private byte[] contentDigest;
        /// <summary>
        /// Stays null until FreeDisk produces a signature; ResolveReference returns null while it
        /// is null.
        /// </summary>
        private byte[] signatureValue;
        private byte[] signaturePolicyIdentifier;
        private List<byte[]> ocspInformation;
        private List<byte[]> crlInformation;
        /// <summary>
        /// Set only when a timestamp callback supplied a token or a response it could be parsed
        /// from; when non-null, the signer info gains unsigned attributes.
        /// </summary>
        private byte[] timeStampToken;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the stream; nothing is read from it until FreeDisk or BatchBuildMethod runs.
        /// </summary>
        internal TeltanexAttribute(ActivatorList contentStream)
        {
            this.contentStream = contentStream;
        }

        #endregion

        #region Internal methods

        internal void FreeDisk(PdfCmsDigitalSignature signature)
        {
            certificate = signature.Certificate;
            // The chain kept here is what ResolveReference writes into the certificates field, one
            // entry per certificate in list order.
            certificateChain = signature.ProcessDockingPane(false);
            digestAlgorithm = signature.SignatureDigestAlgorithm;
            signaturePolicyIdentifier = signature.SignaturePolicyIdentifier;
            ocspInformation = signature.OcspInformation;
            crlInformation = signature.CrlInformation;

            // The digest has to exist before the signed attributes are built, because one of those
            // attributes carries it.
            contentDigest = ComputeContentDigest(contentStream, digestAlgorithm);

            // The attributes come wrapped in a context-specific [0] container for the signer info;
            // the bytes that get signed are re-encoded below as a set holding the same elements.
            // BuildSignerInfo rebuilds the [0] form from the same fields, so changing those fields
            // between FreeDisk and ResolveReference would make the embedded attributes differ from
            // what was signed.
            Asn1ContextSpecificSequence signedAttributesAsn1 = BuildSignedAttributes(contentDigest, crlInformation, ocspInformation, signaturePolicyIdentifier);
            Asn1Set singatureAttributesToEncode = new Asn1Set();
            for (int i = 0; i < signedAttributesAsn1.BatchBuildMethod.Count; i++)
                singatureAttributesToEncode.BatchBuildMethod.Add(signedAttributesAsn1.BatchBuildMethod[i]);

            byte[] signedAttributesAsn1Bytes = singatureAttributesToEncode.RegisterAssembly();

            // With no callback the signature is made locally; otherwise the callback is the only
            // source of signatureValue.
            if (signature.OnComputeSignature == null)
            {
                // Signing hashes the encoded signed attributes, not the content; the content only
                // enters through its digest inside the message digest attribute.
                using (HashAlgorithm hashAlgorithm = InsertCommand(digestAlgorithm))
                {
                    byte[] signedAttributesSignatureHash = hashAlgorithm.ComputeHash(signedAttributesAsn1Bytes);
                    string hashOid = DetachMenuItem(digestAlgorithm);

                    System.Security.Cryptography.AsymmetricAlgorithm privateKey = certificate.PrivateKey;
                    RSACryptoServiceProvider rsaProvider = privateKey as RSACryptoServiceProvider;
                    // An exportable RSA key is copied into a new provider that is not persisted,
                    // so disposing it at the end of the using block leaves no key container
                    // behind, and SignHash gets the digest algorithm as an OID string from
                    // DetachMenuItem.
                    if (rsaProvider != null && rsaProvider.CspKeyContainerInfo.Exportable == true)
                    {
                        using (RSACryptoServiceProvider rsaProviderPersist = new RSACryptoServiceProvider())
                        {
                            rsaProviderPersist.PersistKeyInCsp = false;
                            rsaProviderPersist.ImportParameters(rsaProvider.ExportParameters(true));
                            signatureValue = rsaProviderPersist.SignHash(signedAttributesSignatureHash, hashOid);
                        }
                    }
                    else
                    {
                        DSACryptoServiceProvider dsaProvider = privateKey as DSACryptoServiceProvider;
                        // The same copy-and-sign approach applies to an exportable DSA key.
                        if (dsaProvider != null && dsaProvider.CspKeyContainerInfo.Exportable == true)
                        {
                            using (DSACryptoServiceProvider dsaProviderPersist = new DSACryptoServiceProvider())
                            {
                                dsaProviderPersist.PersistKeyInCsp = false;
                                dsaProviderPersist.ImportParameters(dsaProvider.ExportParameters(true));
                                signatureValue = dsaProviderPersist.SignHash(signedAttributesSignatureHash, hashOid);
                            }
                        }
                        else
                        {
                            // Any other key, including a non-exportable one, goes through a PKCS#1
                            // formatter whose hash algorithm is picked from the digest choice; the
                            // formatter receives the already computed hash.
                            RSAPKCS1SignatureFormatter formatter = new RSAPKCS1SignatureFormatter(privateKey);
                            switch (digestAlgorithm)
                            {
                                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                                    formatter.SetHashAlgorithm(MethodContext.EditConnection(140762));
                                    break;
                                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                                    formatter.SetHashAlgorithm(MethodContext.EditConnection(140771));
                                    break;
                                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                                    formatter.SetHashAlgorithm(MethodContext.EditConnection(140784));
                                    break;
                                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                                    formatter.SetHashAlgorithm(MethodContext.EditConnection(140797));
                                    break;
                            }

                            signatureValue = formatter.CreateSignature(signedAttributesSignatureHash);
                        }
                    }
                }
            }
            else
            {
                // The callback receives both the content digest and the encoded signed attributes,
                // and whatever it leaves in Signature becomes signatureValue, which may be null.
                PdfComputeSignatureEventData signatureData = new PdfComputeSignatureEventData(contentDigest, signedAttributesAsn1Bytes);

                signature.OnComputeSignature(signature, signatureData);

                signatureValue = signatureData.Signature;
            }

            // A signature timestamp is requested only when a callback exists and a signature was
            // produced.
            if (signature.OnSignatureTimestampNeeded != null && signatureValue != null)
            {
                // computeHash is true here, so EditIcon hashes the signature value with the
                // timestamp digest algorithm before building the request.
                PdfTimeStampEventData timeStampData = EditIcon(signatureValue, signature.TimestampDigestAlgorithm, true);

                signature.OnSignatureTimestampNeeded(timeStampData);

                timeStampToken = timeStampData.TimeStampToken;

                // A direct token from the callback wins; only when it is absent is the token
                // extracted from a raw response, and ReduceAddin may still yield null.
                if (timeStampToken == null)
                {
                    if (timeStampData.TimeStampResponse != null)
                        timeStampToken = ReduceAddin(timeStampData.TimeStampResponse);
                }
            }
        }

        /// <summary>
        /// Timestamps the content itself: with a callback it rehashes the stream, overwriting
        /// contentDigest, sends the digest as-is (computeHash false) and stores the result in
        /// timeStampToken; with a null callback it just returns the current timeStampToken, which
        /// may be null.
        /// </summary>
        internal byte[] BatchBuildMethod(PdfDigitalSignatureDigestAlgorithm algorithm, SignatureTimestampNeeded timestampNeeded)
        {
            if (timestampNeeded != null)
            {
                contentDigest = ComputeContentDigest(contentStream, algorithm);

                PdfTimeStampEventData timeStampData = EditIcon(contentDigest, algorithm, false);

                timestampNeeded(timeStampData);

                timeStampToken = timeStampData.TimeStampToken;

                if (timeStampToken == null)
                {
                    if (timeStampData.TimeStampResponse != null)
                        timeStampToken = ReduceAddin(timeStampData.TimeStampResponse);
                }
            }

            return timeStampToken;
        }

        /// <summary>
        /// Needs FreeDisk to have run, since it reads certificateChain, certificate and the digest
        /// fields; the result is the outer content info holding the signed data inside an explicit
        /// [0] wrapper.
        /// </summary>
        internal byte[] ResolveReference()
        {
            if (signatureValue == null)
                return null;

            Asn1Sequence signedDataAsn1Sequence = new Asn1Sequence();
            // The outer content type identifier; the signed data itself is nested inside the [0]
            // element added next.
            signedDataAsn1Sequence.BatchBuildMethod.Add(new Asn1ObjectIdentifier(MethodContext.EditConnection(140461)));

            Asn1ContextSpecificSequence content = new Asn1ContextSpecificSequence(0,  true);
            signedDataAsn1Sequence.BatchBuildMethod.Add(content);

            Asn1Sequence signedData = new Asn1Sequence();
            content.BatchBuildMethod.Add(signedData);

            // content version
            signedData.BatchBuildMethod.Add(new Asn1Integer(1));

            // digest algorithm identifiers
            signedData.BatchBuildMethod.Add(BuildDigestAlgorithmIdentifiers());

            // EncapsulatedContentInfo which is empty.
            Asn1Sequence encapsulatedContentInfo = new Asn1Sequence();
            // Only a content type is written and no content follows, which makes the signature
            // detached from the stream it covers.
            encapsulatedContentInfo.BatchBuildMethod.Add(new Asn1ObjectIdentifier(MethodContext.EditConnection(140810)));

            signedData.BatchBuildMethod.Add(encapsulatedContentInfo);

            // Certificates
            Asn1ContextSpecificSequence cerlsAsn1 = new Asn1ContextSpecificSequence(0, true);
            signedData.BatchBuildMethod.Add(cerlsAsn1);

            for (int i = 0; i < certificateChain.Count; i++)
            {
                cerlsAsn1.BatchBuildMethod.Add(new Asn1EncodedData(certificateChain[i].RawData));
            }

            // SignerInfos

            Asn1Set signerInfosAsn1 = new Asn1Set();
            signedData.BatchBuildMethod.Add(signerInfosAsn1);

            // Exactly one signer info is written, for the signing certificate.
            signerInfosAsn1.BatchBuildMethod.Add(BuildSignerInfo());

            return signedDataAsn1Sequence.RegisterAssembly();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Produces a set holding one algorithm identifier (OID plus NULL parameters) for the field
        /// digestAlgorithm; BuildSignerInfo reuses its single element.
        /// </summary>
        private Asn1Set BuildDigestAlgorithmIdentifiers()
        {
            Asn1Set detinationDigestAlgorithmIdentifiersAsn1 = new Asn1Set();
            Asn1Sequence hashAlgorithm = new Asn1Sequence();
            string cleanerNode = DetachMenuItem(digestAlgorithm);
            hashAlgorithm.BatchBuildMethod.Add(new Asn1ObjectIdentifier(cleanerNode));
            hashAlgorithm.BatchBuildMethod.Add(new Asn1Null());
            detinationDigestAlgorithmIdentifiersAsn1.BatchBuildMethod.Add(hashAlgorithm);
            return detinationDigestAlgorithmIdentifiersAsn1;
        }

        /// <summary>
        /// Maps the four supported digest choices to OID strings; any other value falls through the
        /// switch and returns the initial value unchanged.
        /// </summary>
        internal static string DetachMenuItem(PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            string hashOid = "";
            switch (algorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    hashOid = MethodContext.EditConnection(140502);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    hashOid = MethodContext.EditConnection(140529);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    hashOid = MethodContext.EditConnection(140574);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    hashOid = MethodContext.EditConnection(140619);
                    break;
            }

            return hashOid;
        }

        /// <summary>
        /// Fields are added in the fixed order version, signer identifier, digest algorithm, signed
        /// attributes, signature algorithm, signature, optional unsigned attributes; the encoding
        /// depends on that order.
        /// </summary>
        private Asn1Sequence BuildSignerInfo()
        {
            Asn1Sequence signerInfoAsn1 = new Asn1Sequence();
            signerInfoAsn1.BatchBuildMethod.Add(new Asn1Integer(1));

            // The signer is identified by issuer name and serial number of the certificate, so the
            // version written above is 1.
            Asn1Sequence sidAsn1 = new Asn1Sequence();
            signerInfoAsn1.BatchBuildMethod.Add(sidAsn1);

            sidAsn1.BatchBuildMethod.Add(new Asn1EncodedData(certificate.IssuerName.RawData));
            sidAsn1.BatchBuildMethod.Add(new Asn1Integer(certificate.SerialNumber));

            Asn1Set digestAlgorithmIdentifierAsn1 = BuildDigestAlgorithmIdentifiers();
            // The set holds one entry, so index 0 is that algorithm identifier, taken out of the
            // set because here it is a single field.
            signerInfoAsn1.BatchBuildMethod.Add(digestAlgorithmIdentifierAsn1.BatchBuildMethod[0]);

            signerInfoAsn1.BatchBuildMethod.Add(BuildSignedAttributes(contentDigest, crlInformation, ocspInformation, signaturePolicyIdentifier));

            Asn1Sequence signatureAlgorithmAsn1 = new Asn1Sequence();
            // The signature algorithm is taken from the public key's algorithm OID, followed by
            // NULL parameters.
            signatureAlgorithmAsn1.BatchBuildMethod.Add(new Asn1ObjectIdentifier(certificate.PublicKey.Oid.Value));
            signatureAlgorithmAsn1.BatchBuildMethod.Add(new Asn1Null());
            signerInfoAsn1.BatchBuildMethod.Add(signatureAlgorithmAsn1);

            signerInfoAsn1.BatchBuildMethod.Add(new Asn1OctetString(signatureValue));

            if (timeStampToken != null)
                signerInfoAsn1.BatchBuildMethod.Add(BuildUnsignedAttributes());

            return signerInfoAsn1;
        }

        /// <summary>
        /// Content type, message digest and signing certificate attributes are always present; the
        /// policy attribute needs a non-null identifier and the revocation attribute needs at least
        /// one item across the two lists. Both lists must be non-null, since Count is read on each.
        /// </summary>
        private Asn1ContextSpecificSequence BuildSignedAttributes(byte[] messageDigest, List<byte[]> ocspResponses, List<byte[]> crlResponses, byte[] policyIdentifier)
        {
            Asn1ContextSpecificSequence signedAttributesAsn1 = new Asn1ContextSpecificSequence(0, true);

            signedAttributesAsn1.BatchBuildMethod.Add(BuildContentTypeAttribute());
            signedAttributesAsn1.BatchBuildMethod.Add(BuildMessageDigestAttribute(messageDigest));
            signedAttributesAsn1.BatchBuildMethod.Add(CopyDevice(certificate, digestAlgorithm));

            if (policyIdentifier != null)
                signedAttributesAsn1.BatchBuildMethod.Add(BuildSignaturePolicyAttribute(policyIdentifier));

            // For example, two items in the first list and none in the second still add the
            // revocation attribute, holding only the [0] part.
            if (ocspResponses.Count > 0 || crlResponses.Count > 0)
                signedAttributesAsn1.BatchBuildMethod.Add(OrderTemplate(ocspResponses, crlResponses));

            return signedAttributesAsn1;
        }

        /// <summary>
        /// An attribute is a sequence of its type OID and a set of values; here the single value is
        /// the same content type OID the encapsulated content info declares.
        /// </summary>
        private Asn1Sequence BuildContentTypeAttribute()
        {
            Asn1Sequence contentTypeAsn1 = new Asn1Sequence { BatchBuildMethod = { new Asn1ObjectIdentifier(MethodContext.EditConnection(140851)) } };
            Asn1Set contentTypeValuesAsn1 = new Asn1Set();
            contentTypeValuesAsn1.BatchBuildMethod.Add(new Asn1ObjectIdentifier(MethodContext.EditConnection(140810)));
            contentTypeAsn1.BatchBuildMethod.Add(contentTypeValuesAsn1);
            return contentTypeAsn1;
        }

        /// <summary>
        /// The digest is wrapped as an octet string in a one-element value set.
        /// </summary>
        private Asn1Sequence BuildMessageDigestAttribute(byte[] messageDigest)
        {
            Asn1Sequence messageDigestAttributeAsn1 = new Asn1Sequence { BatchBuildMethod = { new Asn1ObjectIdentifier(MethodContext.EditConnection(140892)) } };
            Asn1Set messageDigestValuesAsn1 = new Asn1Set();
            messageDigestValuesAsn1.BatchBuildMethod.Add(new Asn1OctetString(messageDigest));
            messageDigestAttributeAsn1.BatchBuildMethod.Add(messageDigestValuesAsn1);
            return messageDigestAttributeAsn1;
        }

        /// <summary>
        /// Hashes the certificate's full raw encoding with the given algorithm and nests it as
        /// attribute, value set, signing-certificate sequence, certs sequence, one entry; that
        /// entry lists the hash algorithm OID, with no parameters, then the hash. InsertCommand
        /// returns null for unsupported algorithms, and ComputeHash is then called on that null.
        /// </summary>
        internal Asn1Sequence CopyDevice(X509Certificate2 signingCertificate, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] certHash = null;

            using (HashAlgorithm hashAlgorithm = InsertCommand(algorithm))
            {
                certHash = hashAlgorithm.ComputeHash(signingCertificate.RawData);
            }

            Asn1Sequence signingCertificateAttributeAsn1 = new Asn1Sequence { BatchBuildMethod = { new Asn1ObjectIdentifier(MethodContext.EditConnection(140933)) } };

            Asn1Set signingCertificateValuesAsn1 = new Asn1Set();
            signingCertificateAttributeAsn1.BatchBuildMethod.Add(signingCertificateValuesAsn1);

            Asn1Sequence signingCertificateAsn1 = new Asn1Sequence();
            signingCertificateValuesAsn1.BatchBuildMethod.Add(signingCertificateAsn1);

            Asn1Sequence certsAsn1 = new Asn1Sequence();
            signingCertificateAsn1.BatchBuildMethod.Add(certsAsn1);

            Asn1Sequence essCertAsn1 = new Asn1Sequence();
            certsAsn1.BatchBuildMethod.Add(essCertAsn1);

            Asn1Sequence hashAlgorithmAsn1 = new Asn1Sequence();
            hashAlgorithmAsn1.BatchBuildMethod.Add(new Asn1ObjectIdentifier(DetachMenuItem(algorithm)));

            essCertAsn1.BatchBuildMethod.Add(hashAlgorithmAsn1);

            essCertAsn1.BatchBuildMethod.Add(new Asn1OctetString(certHash));

            return signingCertificateAttributeAsn1;
        }

        /// <summary>
        /// The policy identifier bytes are inserted already encoded, with no checking of their
        /// structure.
        /// </summary>
        private Asn1Sequence BuildSignaturePolicyAttribute(byte[] policyIdentifier)
        {
            Asn1Sequence signaturePolicyAttributeAsn1 = new Asn1Sequence { BatchBuildMethod = {new Asn1ObjectIdentifier(MethodContext.EditConnection(140986))}  } ;
            Asn1Set signaturePolicyValuesAsn1 = new Asn1Set();
            signaturePolicyValuesAsn1.BatchBuildMethod.Add(new Asn1EncodedData(policyIdentifier));
            signaturePolicyAttributeAsn1.BatchBuildMethod.Add(signaturePolicyValuesAsn1);
            return signaturePolicyAttributeAsn1;
        }

        /// <summary>
        /// The first list becomes a [0] element and the second a [1] element, each holding a
        /// sequence of the raw items; an empty list contributes no element, so with both lists
        /// empty the values sequence stays empty.
        /// </summary>
        internal Asn1Sequence OrderTemplate(List<byte[]> ocspResponses, List<byte[]> crlResponses)
        {
            Asn1Sequence completeRevocationAttributeAsn1 = new Asn1Sequence();
            completeRevocationAttributeAsn1.BatchBuildMethod.Add(new Asn1ObjectIdentifier(MethodContext.EditConnection(141039)));

            Asn1Set revocationValuesSetAsn1 = new Asn1Set();
            completeRevocationAttributeAsn1.BatchBuildMethod.Add(revocationValuesSetAsn1);

            Asn1Sequence revocationValuesAsn1 = new Asn1Sequence();
            revocationValuesSetAsn1.BatchBuildMethod.Add(revocationValuesAsn1);

            if (ocspResponses.Count > 0)
            {
                Asn1ContextSpecificSequence ocspValuesAsn1 = new Asn1ContextSpecificSequence(0, true);
                revocationValuesAsn1.BatchBuildMethod.Add(ocspValuesAsn1);

                Asn1Sequence ocspAsn1 = new Asn1Sequence();
                ocspValuesAsn1.BatchBuildMethod.Add(ocspAsn1);

                for (int i = 0; i < ocspResponses.Count; i++)
                {
                    ocspAsn1.BatchBuildMethod.Add(new Asn1EncodedData(ocspResponses[i]));
                }
            }

            if (crlResponses.Count > 0)
            {
                Asn1ContextSpecificSequence crlValuesAsn1 = new Asn1ContextSpecificSequence(1, true);
                revocationValuesAsn1.BatchBuildMethod.Add(crlValuesAsn1);

                Asn1Sequence crlAsn1 = new Asn1Sequence();
                crlValuesAsn1.BatchBuildMethod.Add(crlAsn1);

                for (int i = 0; i < crlResponses.Count; i++)
                    crlAsn1.BatchBuildMethod.Add(new Asn1EncodedData(crlResponses[i]));
            }

            return completeRevocationAttributeAsn1;
        }

        private Asn1ContextSpecificSequence BuildUnsignedAttributes()
        {
            // Unsigned attributes use the [1] tag, which separates them from the [0] signed
            // attributes, and hold only the timestamp attribute.
            return new Asn1ContextSpecificSequence(1, true) { BatchBuildMethod = { RemoveBitmap(timeStampToken) } };
        }

        /// <summary>
        /// Wraps already encoded token bytes as the single value of the timestamp attribute.
        /// </summary>
        internal Asn1Sequence RemoveBitmap(byte[] token)
        {
            Asn1Sequence signatureTimestampAttributeAsn1 = new Asn1Sequence  { BatchBuildMethod = { new Asn1ObjectIdentifier(MethodContext.EditConnection(141080)) } } ;
            Asn1Set signatureTimestampValuesAsn1 = new Asn1Set();
            signatureTimestampValuesAsn1.BatchBuildMethod.Add(new Asn1EncodedData(token));
            signatureTimestampAttributeAsn1.BatchBuildMethod.Add(signatureTimestampValuesAsn1);
            return signatureTimestampAttributeAsn1;
        }

        /// <summary>
        /// Reads the stream in 64 KiB blocks and finishes the hash on the read that brings the
        /// running total to stream.Length. For example, a 150000-byte stream gives reads of 65536,
        /// 65536 and 18928 bytes: the first two go to TransformBlock and the third, where the total
        /// reaches 150000, goes to TransformFinalBlock.
        /// </summary>
        private byte[] ComputeContentDigest(ActivatorList stream, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] output = null;

            using (HashAlgorithm hasher = InsertCommand(algorithm))
            {
                byte[] buffer = new byte[65536];

                int bytesRead;
                int totalBytesRead = 0;

                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    totalBytesRead += bytesRead;

                    // The final block is recognised by the running byte count reaching
                    // stream.Length, not by a zero-byte read.
                    if (totalBytesRead == stream.Length)
                    {
                        var buff = hasher.TransformFinalBlock(buffer, 0, bytesRead);
                    }
                    else
                    {
                        var buff = hasher.TransformBlock(buffer, 0, bytesRead, buffer, 0);
                    }

                }

                // Hash is read only after TransformFinalBlock has run on the last block.
                output = hasher.Hash;
            }

            return output;
        }

        /// <summary>
        /// The caller owns and disposes the returned hasher; values outside the four cases give
        /// null.
        /// </summary>
        internal static HashAlgorithm InsertCommand(PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            HashAlgorithm output = null;
            switch (algorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    output = new SHA1CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    output = new SHA256CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    output = new SHA384CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    output = new SHA512CryptoServiceProvider();
                    break;
            }

            return output;
        }

        /// <summary>
        /// Builds a timestamp request: version 1, a message imprint pairing the algorithm
        /// identifier with the hash, a random nonce, and a final element built from
        /// ProcessTree(true). The returned event data carries both the imprint hash and the encoded
        /// request.
        /// </summary>
        internal PdfTimeStampEventData EditIcon(byte[] data, PdfDigitalSignatureDigestAlgorithm algorithm, bool computeHash)
        {
            // first need to hash signature value
            byte[] hash = data;
           
            // When computeHash is false the data is taken to already be a digest of the given
            // algorithm and is placed in the imprint unchanged.
            if (computeHash == true)
            {
                using (HashAlgorithm hasher = InsertCommand(algorithm))
                {
                    hash = hasher.ComputeHash(data);
                }
            }

            // calculate DigestInfo and construct time stamp request

            Asn1Sequence hashAlgorithm = new Asn1Sequence();

            hashAlgorithm.BatchBuildMethod.Add(new Asn1ObjectIdentifier(DetachMenuItem(algorithm)));
            hashAlgorithm.BatchBuildMethod.Add(new Asn1Null());

            Asn1Sequence messageImprint = new Asn1Sequence();

            messageImprint.BatchBuildMethod.Add(hashAlgorithm);
            messageImprint.BatchBuildMethod.Add(new Asn1OctetString(hash));

            Asn1Sequence timeStampReq = new Asn1Sequence();

            // Version is 1
            timeStampReq.BatchBuildMethod.Add(new Asn1Integer(1));

            timeStampReq.BatchBuildMethod.Add(messageImprint);

            byte[] nonceBytes = new byte[4];
            using (RandomNumberGenerator number = RandomNumberGenerator.Create())
            {
                number.GetBytes(nonceBytes);
            }
            // Four random bytes are read as an Int32 and masked to clear the sign bit so the nonce
            // is never negative; for example bytes FF FF FF FF read as -1 and become 2147483647.
            timeStampReq.BatchBuildMethod.Add(new Asn1Integer(BitConverter.ToInt32(nonceBytes, 0) & 0x7FFFFFFF));
            timeStampReq.BatchBuildMethod.Add(new ProcessTree(true));

            return new PdfTimeStampEventData(hash, timeStampReq.RegisterAssembly());
        }

        /// <summary>
        /// Walks the response with TextFileScope: takes the children of the first parsed element,
        /// parses the first child's bytes, and returns the second child's bytes only when the
        /// parsed element's ProcessDockingPane is 2 and byte 2 of its ShowQueue is 0.
        /// </summary>
        internal byte[] ReduceAddin(byte[] timeStampResponse)
        {
            byte[] tspToken = null;

            // get time stamp token from the time stamp response

            try
            {
                // Any failure in this chain, such as a missing index, is caught and swallowed, so
                // a malformed response yields null rather than an exception.
                List<PageCollection> unsignedAttributeValuesAsn1 = TextFileScope.FindView(timeStampResponse, 2);
                List<PageCollection> objectIdentifierAsn1 = TextFileScope.FindView(unsignedAttributeValuesAsn1[0].RebuildTextFile[0].RebuildAddin, 1);
                if (objectIdentifierAsn1[0].ProcessDockingPane == 2)
                {
                    if (objectIdentifierAsn1[0].ShowQueue[2] == 0)
                        tspToken = unsignedAttributeValuesAsn1[0].RebuildTextFile[1].ShowQueue;
                }
            }
            catch
            {
            }

            return tspToken;
        }

        #endregion
    }
}
