/*
 * Builds a detached CMS/PKCS#7 SignedData signature over the bytes of an AspectScope stream, and
 * asks callbacks for time-stamp tokens. ComputeSignature must run first. It copies the
 * certificate, chain, digest algorithm, policy and revocation data from the PdfCmsDigitalSignature
 * context into fields, digests the stream, and signs the DER SET of signed attributes, either
 * locally or through the OnComputeSignature handler. It can also timestamp the resulting signature
 * value. EncodeSignature then reads those same fields to rebuild the signed attributes and
 * assemble the ContentInfo, so the fields must not change between the two calls. RequestTimestamp
 * timestamps the stream digest itself and shares hashValue and the token field with the signing
 * path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Helper to convert Stream data to PKCS#7, TimeStamp information 
    /// </summary>
    internal class MenuStream
    {
        /// <summary>
        /// Stream whose contents are digested; DigestFile reads it from its current position until
        /// Read returns 0.
        /// </summary>
        private AspectScope fileStream;
        /// <summary>
        /// Set by ComputeSignature. Its private key signs locally, its issuer and serial identify
        /// the signer, and its DER is hashed into the signing-certificate attribute.
        /// </summary>
        private X509Certificate2 asn1SigningCertificate;
        /// <summary>
        /// Certificates written into the certificates field in list order; EncodeSignature reads it
        /// without a null check, so ComputeSignature must have run first.
        /// </summary>
        private List<X509Certificate2> certificateChain;
        private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
        /// <summary>
        /// Stream digest placed in the message-digest attribute; both ComputeSignature and
        /// RequestTimestamp overwrite it.
        /// </summary>
        private byte[] hashValue;
        /// <summary>
        /// Raw signature value produced for the signed attributes, not a whole PKCS#7 structure;
        /// while null, EncodeSignature returns null.
        /// </summary>
        private byte[] pkcs7_encodedSignature;
        private byte[] signaturePolicyIdentifierHash;
        /// <summary>
        /// BuildSecurityAttributes reads Count on both revocation lists without null checks, so the
        /// context must supply non-null lists.
        /// </summary>
        private List<byte[]> ocspInformation;
        private List<byte[]> crlInformation;
        /// <summary>
        /// Holds the time-stamp token obtained from a callback; when non-null, BuildSignerInfo adds
        /// it as an unsigned attribute.
        /// </summary>
        private byte[] encodedSigningCertificateV2;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MenuStream"/> class.
        /// </summary>
        /// <param name="fileStream">File stream.</param>
        internal MenuStream(AspectScope fileStream)
        {
            // Only stores the stream; nothing is read until a digest is computed.
            this.fileStream = fileStream;
        }

        /// <summary>
        /// Signs a precomputed digest with the signing certificate's private key; oidString names
        /// the digest algorithm for the SignHash paths.
        /// </summary>
        byte[] EncodeSignatureValue(byte[] valueToSign, string oidString)
        {
            // A key in an exportable CSP container is copied into a fresh temporary provider and
            // signed with SignHash, which takes the hash plus the digest OID.
            RSACryptoServiceProvider csp = asn1SigningCertificate.PrivateKey as RSACryptoServiceProvider;
            if (csp != null)
            {
                if (csp.CspKeyContainerInfo.Exportable)
                {
                    using (RSACryptoServiceProvider newCsp = new RSACryptoServiceProvider())
                    {
                        // Keeps the copied private key from remaining in a persistent key
                        // container once the temporary provider is disposed.
                        newCsp.PersistKeyInCsp = false;
                        newCsp.ImportParameters(csp.ExportParameters(true));
                        return newCsp.SignHash(valueToSign, oidString);
                    }
                }
            }
            else
            {
                // Same export-and-copy path for a DSA key held in an exportable CSP container.
                DSACryptoServiceProvider dsaCsp = asn1SigningCertificate.PrivateKey as DSACryptoServiceProvider;
                if (dsaCsp != null)
                {
                    if (dsaCsp.CspKeyContainerInfo.Exportable)
                    {
                        using (DSACryptoServiceProvider newCsp = new DSACryptoServiceProvider())
                        {
                            newCsp.PersistKeyInCsp = false;
                            newCsp.ImportParameters(dsaCsp.ExportParameters(true));
                            return newCsp.SignHash(valueToSign, oidString);
                        }
                    }
                }
            }

            // Reached for a non-exportable CSP key, or for a key that is neither provider type.
            // The PKCS#1 formatter uses the key as RSA and takes its hash name from the
            // digestAlgorithm field, not from oidString.
            RSAPKCS1SignatureFormatter pkcs1 = new RSAPKCS1SignatureFormatter(asn1SigningCertificate.PrivateKey);
            // Enum values outside these four cases leave the formatter's hash name unset.
            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    pkcs1.SetHashAlgorithm("SHA1");
                    break;

                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    pkcs1.SetHashAlgorithm("SHA256");
                    break;

                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    pkcs1.SetHashAlgorithm("SHA384");
                    break;

                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    pkcs1.SetHashAlgorithm("SHA512");
                    break;
            }

            // valueToSign must already be a digest whose length matches the chosen algorithm, for
            // example 32 bytes for SHA-256.
            return pkcs1.CreateSignature(valueToSign);
        }

        /// <summary>
        /// Fills every shared field from the context and then produces pkcs7_encodedSignature;
        /// EncodeSignature depends on all of them.
        /// </summary>
        internal void ComputeSignature(PdfCmsDigitalSignature context)
        {
            asn1SigningCertificate = context.Certificate;
            // The chain comes from the context call with false; its order is kept in the
            // certificates field of the output.
            certificateChain = context.QuoteDisk(false);
            digestAlgorithm = context.SignatureDigestAlgorithm;
            signaturePolicyIdentifierHash = context.SignaturePolicyIdentifier;
            ocspInformation = context.OcspInformation;
            crlInformation = context.CrlInformation;
            
            // Consumes the stream until Read returns 0, so the stream must be positioned at its
            // start for the total to reach its Length.
            hashValue = DigestFile(fileStream, digestAlgorithm);
            
            // Built here for signing and rebuilt in BuildSignerInfo from the same field values,
            // which keeps the signed bytes and the embedded attributes identical.
            Asn1ContextSpecificSequence securityAttributes = BuildSecurityAttributes(hashValue, crlInformation, ocspInformation, signaturePolicyIdentifierHash);

            // using DER for signature
            Asn1Set asn1Signature = new Asn1Set();

            // The [0]-tagged attribute list is signed under a SET tag, as CMS requires for signed
            // attributes; only the outer tag differs from the embedded form.
            for (int i = 0; i < securityAttributes.BatchBuildTemplate.Count; i++)
            {
                asn1Signature.BatchBuildTemplate.Add(securityAttributes.BatchBuildTemplate[i]);
            }

            byte[] derblob = asn1Signature.UnregisterView();

            var signatureEvent = context.OnComputeSignature;

            // With no handler, the SET encoding is hashed with the signature digest algorithm and
            // signed locally with the matching OID.
            if (signatureEvent == null)
            {
                using (HashAlgorithm hashAlg = CreateHashAlgorithm(digestAlgorithm))
                {
                    byte[] derblobDigest = hashAlg.ComputeHash(derblob);
                    string oid = GetDigestAlgorithmOid(digestAlgorithm);
                    pkcs7_encodedSignature = EncodeSignatureValue(derblobDigest, oid);
                }
            }
            else
            {
                // The handler receives both the stream digest and the encoded attributes and must
                // set Signature; leaving it null skips the timestamp and makes EncodeSignature
                // return null.
                PdfComputeSignatureEventData csargs = new PdfComputeSignatureEventData(hashValue, derblob);

                signatureEvent(context, csargs);

                pkcs7_encodedSignature = csargs.Signature;
            }
        
            SignatureTimestampNeeded tsargs = context.OnSignatureTimestampNeeded;

            if (tsargs != null && pkcs7_encodedSignature != null)
            {
                // The signature value is itself hashed (hash: true) with the timestamp digest
                // algorithm to form the message imprint.
                PdfTimeStampEventData tdata = CreateTimeStampRequest(pkcs7_encodedSignature, context.TimestampDigestAlgorithm, true);
                tsargs(tdata);

                encodedSigningCertificateV2 = tdata.TimeStampToken;

                // A callback may supply a token directly or a whole response to extract it from;
                // when both are set, the direct token is used.
                if (encodedSigningCertificateV2 == null)
                {
                    if (tdata.TimeStampResponse != null)
                    {
                        encodedSigningCertificateV2 = ExtractTimeStampToken(tdata.TimeStampResponse);
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets the timestamp.
        /// </summary>
        /// <param name="digestAlgorithm">Digest algorithm.</param>
        /// <param name="timestampNeeded">Timestamp needed.</param>
        internal byte[] RequestTimestamp(PdfDigitalSignatureDigestAlgorithm digestAlgorithm,
                                              SignatureTimestampNeeded timestampNeeded)
        {
            // Without a callback nothing is recomputed, and the token left by an earlier call, or
            // null, is returned.
            if (timestampNeeded != null)
            {
                // Replaces the shared hashValue using this method's algorithm rather than the
                // digestAlgorithm field.
                hashValue = DigestFile(fileStream, digestAlgorithm);

                // hash: false because the stream digest is already the imprint value.
                PdfTimeStampEventData tdata = CreateTimeStampRequest(hashValue, digestAlgorithm, false);

                timestampNeeded(tdata);

                encodedSigningCertificateV2 = tdata.TimeStampToken;

                if (encodedSigningCertificateV2 == null)
                {
                    if (tdata.TimeStampResponse != null)
                    {
                        encodedSigningCertificateV2 = ExtractTimeStampToken(tdata.TimeStampResponse);
                    }
                }
            }

            return encodedSigningCertificateV2;
        }

        /// <summary>
        /// Encodes the signature.
        /// </summary>
        /// <returns>The signature.</returns>
        internal byte[] EncodeSignature()
        {
            // Returns null until a signature value exists, for example when an OnComputeSignature
            // handler left Signature null.
            if (pkcs7_encodedSignature == null)
            {
                return null;
            }

            Asn1Sequence signedData = new Asn1Sequence();
            // ContentInfo is the signedData content type followed by an explicit [0] holding
            // SignedData.
            signedData.BatchBuildTemplate.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.7.2"));
            Asn1ContextSpecificSequence csp = new Asn1ContextSpecificSequence(0, true);
            signedData.BatchBuildTemplate.Add(csp);

            Asn1Sequence signedDataContent = new Asn1Sequence();
            csp.BatchBuildTemplate.Add(signedDataContent);
            // SignedData version 1, followed by digestAlgorithms, encapsulated content info,
            // certificates and signerInfos in that order.
            signedDataContent.BatchBuildTemplate.Add(new Asn1Integer(1));

            signedDataContent.BatchBuildTemplate.Add(BuildDigestAlgorithms());

            Asn1Sequence dataSequence = new Asn1Sequence();
            // The encapsulated content names only the data type and carries no content, so the
            // signature is detached from the stream bytes.
            dataSequence.BatchBuildTemplate.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.7.1"));
            signedDataContent.BatchBuildTemplate.Add(dataSequence);

            Asn1ContextSpecificSequence certificates = new Asn1ContextSpecificSequence(0, true);
            signedDataContent.BatchBuildTemplate.Add(certificates);

            // Each certificate's DER is embedded unchanged under [0]; an empty chain yields an
            // empty [0].
            for (int i = 0; i < certificateChain.Count; i++)
            {
                certificates.BatchBuildTemplate.Add(new Asn1EncodedData(certificateChain[i].RawData));
            }

            Asn1Set signerInfos = new Asn1Set();
            signedDataContent.BatchBuildTemplate.Add(signerInfos);

            // Exactly one SignerInfo is written.
            signerInfos.BatchBuildTemplate.Add(BuildSignerInfo());

            return signedData.UnregisterView();
        }

        /// <summary>
        /// Returns a one-element SET holding the AlgorithmIdentifier (OID plus NULL parameters) of
        /// the digestAlgorithm field; BuildSignerInfo reuses that single element.
        /// </summary>
        private Asn1Set BuildDigestAlgorithms()
        {
            Asn1Set digestAlgorithms = new Asn1Set();
            Asn1Sequence alg = new Asn1Sequence();
            string oidString = GetDigestAlgorithmOid(digestAlgorithm);
            alg.BatchBuildTemplate.Add(new Asn1ObjectIdentifier(oidString));
            alg.BatchBuildTemplate.Add(new Asn1Null());
            digestAlgorithms.BatchBuildTemplate.Add(alg);
            return digestAlgorithms;
        }

        /// <summary>
        /// Maps the enum to the standard dotted OIDs for SHA-1, SHA-256, SHA-384 and SHA-512; any
        /// other value falls through the switch with no assignment.
        /// </summary>
        internal static string GetDigestAlgorithmOid(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            string oidString = "";

            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    oidString = "1.3.14.3.2.26";
                    break;

                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    oidString = "2.16.840.1.101.3.4.2.1";
                    break;

                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    oidString = "2.16.840.1.101.3.4.2.2";
                    break;

                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    oidString = "2.16.840.1.101.3.4.2.3";
                    break;
            }

            return oidString;
        }

        /// <summary>
        /// Fields are added in SignerInfo order: version, signer identifier, digest algorithm,
        /// signed attributes, signature algorithm, signature, then optional unsigned attributes.
        /// </summary>
        private Asn1Sequence BuildSignerInfo()
        {
            Asn1Sequence signerInfo = new Asn1Sequence();

            // Version 1 goes with the issuer-and-serial signer identifier built below.
            signerInfo.BatchBuildTemplate.Add(new Asn1Integer(1));

            Asn1Sequence issuerSerial = new Asn1Sequence();
            signerInfo.BatchBuildTemplate.Add(issuerSerial);
            // The issuer name DER is copied as is, and the certificate's serial number string is
            // passed straight to Asn1Integer.
            issuerSerial.BatchBuildTemplate.Add(new Asn1EncodedData(asn1SigningCertificate.IssuerName.RawData));
            issuerSerial.BatchBuildTemplate.Add(new Asn1Integer(asn1SigningCertificate.SerialNumber));

            Asn1Set digestAlgorithms = BuildDigestAlgorithms();
            signerInfo.BatchBuildTemplate.Add(digestAlgorithms.BatchBuildTemplate[0]);
            // Rebuilt from the fields rather than reused, so any change to them after
            // ComputeSignature would make these attributes differ from the ones that were signed.
            signerInfo.BatchBuildTemplate.Add(BuildSecurityAttributes(hashValue, crlInformation, ocspInformation, signaturePolicyIdentifierHash));

            Asn1Sequence encryptionAlgorithm = new Asn1Sequence();
            // The public key's algorithm OID with NULL parameters stands as the signature
            // algorithm, for example rsaEncryption for an RSA key.
            encryptionAlgorithm.BatchBuildTemplate.Add(new Asn1ObjectIdentifier(asn1SigningCertificate.PublicKey.Oid.Value));
            encryptionAlgorithm.BatchBuildTemplate.Add(new Asn1Null());
            signerInfo.BatchBuildTemplate.Add(encryptionAlgorithm);

            signerInfo.BatchBuildTemplate.Add(new Asn1OctetString(pkcs7_encodedSignature));

            // Unsigned attributes appear only when a time-stamp token was obtained.
            if (encodedSigningCertificateV2 != null)
            {
                signerInfo.BatchBuildTemplate.Add(BuildUnsignedAttributes());
            }

            return signerInfo;
        }

        /// <summary>
        /// Order is content type, message digest, signing certificate, then an optional policy and
        /// optional revocation data. The policy is added only when non-null, and revocation data
        /// only when either list has entries. For example, one CRL and no OCSP responses still adds
        /// the attribute, carrying just its [0] part.
        /// </summary>
        private Asn1ContextSpecificSequence BuildSecurityAttributes(byte[] digest, List<byte[]> crls, List<byte[]> ocspResponses, byte[] policyIdentifier)
        {
            Asn1ContextSpecificSequence securityAttributes = new Asn1ContextSpecificSequence(0, true);
            securityAttributes.BatchBuildTemplate.Add(ContentType());
            securityAttributes.BatchBuildTemplate.Add(MessageDigestAttribute(digest));
            securityAttributes.BatchBuildTemplate.Add(SigningCertificateV2Attribute(asn1SigningCertificate, digestAlgorithm));

            if (policyIdentifier != null)
            {
                securityAttributes.BatchBuildTemplate.Add(SignaturePolicyAttribute(policyIdentifier));
            }

            if (crls.Count > 0 || ocspResponses.Count > 0)
            {
                securityAttributes.BatchBuildTemplate.Add(AdobeOcspResponse(crls, ocspResponses));
            }

            return securityAttributes;
        }

        /// <summary>
        /// Content-type attribute whose single value is the data OID, matching the encapsulated
        /// content type.
        /// </summary>
        private Asn1Sequence ContentType()
        {
            Asn1Sequence contentType = new Asn1Sequence();
            contentType.BatchBuildTemplate.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.3"));

            Asn1Set contentTypes = new Asn1Set();
            contentTypes.BatchBuildTemplate.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.7.1"));
            contentType.BatchBuildTemplate.Add(contentTypes);
            return contentType;
        }

        /// <summary>
        /// Message-digest attribute; carrying the stream hash is what binds the signature to the
        /// stream's bytes.
        /// </summary>
        private Asn1Sequence MessageDigestAttribute(byte[] digest)
        {
            Asn1Sequence messageDigest = new Asn1Sequence();
            messageDigest.BatchBuildTemplate.Add(new Asn1ObjectIdentifier(PaneInfo.ReplaceView(141208)));

            Asn1Set messageDigests = new Asn1Set();
            messageDigests.BatchBuildTemplate.Add(new Asn1OctetString(digest));
            messageDigest.BatchBuildTemplate.Add(messageDigests);
            return messageDigest;
        }

        /// <summary>
        /// Hashes the certificate's full DER with the given algorithm and nests it as attribute,
        /// value set, SigningCertificateV2 sequence, certs sequence, then one entry holding the
        /// hash algorithm and the hash, with no issuer-serial.
        /// </summary>
        internal Asn1Sequence SigningCertificateV2Attribute(X509Certificate2 certificate, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] certificateHash = null;

            using (HashAlgorithm hashAlg = CreateHashAlgorithm(algorithm))
            {
                certificateHash = hashAlg.ComputeHash(certificate.RawData);
            }

            Asn1Sequence signingCertificateAttribute = new Asn1Sequence();
            signingCertificateAttribute.BatchBuildTemplate.Add(new Asn1ObjectIdentifier(PaneInfo.ReplaceView(141249)));

            Asn1Set attributeValues = new Asn1Set();
            signingCertificateAttribute.BatchBuildTemplate.Add(attributeValues);

            Asn1Sequence signingCertificateV2 = new Asn1Sequence();
            attributeValues.BatchBuildTemplate.Add(signingCertificateV2);

            Asn1Sequence certificateIds = new Asn1Sequence();
            signingCertificateV2.BatchBuildTemplate.Add(certificateIds);

            Asn1Sequence certificateId = new Asn1Sequence();
            certificateIds.BatchBuildTemplate.Add(certificateId);

            // This algorithm identifier carries only the OID, without the NULL parameters used by
            // the other identifiers in this class.
            Asn1Sequence hashAlgorithm = new Asn1Sequence();
            hashAlgorithm.BatchBuildTemplate.Add(new Asn1ObjectIdentifier(GetDigestAlgorithmOid(algorithm)));
            certificateId.BatchBuildTemplate.Add(hashAlgorithm);
            certificateId.BatchBuildTemplate.Add(new Asn1OctetString(certificateHash));

            return signingCertificateAttribute;
        }

        /// <summary>
        /// The caller's bytes are embedded as pre-encoded DER, so they must already form a complete
        /// encoded value.
        /// </summary>
        private Asn1Sequence SignaturePolicyAttribute(byte[] policyIdentifier)
        {
            Asn1Sequence signaturePolicy = new Asn1Sequence();
            signaturePolicy.BatchBuildTemplate.Add(new Asn1ObjectIdentifier(PaneInfo.ReplaceView(141302)));

            Asn1Set signaturePolicies = new Asn1Set();
            signaturePolicies.BatchBuildTemplate.Add(new Asn1EncodedData(policyIdentifier));
            signaturePolicy.BatchBuildTemplate.Add(signaturePolicies);
            return signaturePolicy;
        }

        /// <summary>
        /// Revocation attribute with a single value: a sequence holding [0] around a sequence of
        /// CRLs and [1] around a sequence of OCSP responses. Each part appears only when its list
        /// is non-empty, and every entry is embedded as the DER given.
        /// </summary>
        internal Asn1Sequence AdobeOcspResponse(List<byte[]> crlData, List<byte[]> responseList)
        {
            Asn1Sequence adobeOcspResponse = new Asn1Sequence();
            adobeOcspResponse.BatchBuildTemplate.Add(new Asn1ObjectIdentifier("1.2.840.113583.1.1.8"));

            Asn1Set adobeOcspReponseValues = new Asn1Set();
            adobeOcspResponse.BatchBuildTemplate.Add(adobeOcspReponseValues);

            Asn1Sequence ocspResponse = new Asn1Sequence();
            adobeOcspReponseValues.BatchBuildTemplate.Add(ocspResponse);

            if (crlData.Count > 0)
            {
                Asn1ContextSpecificSequence crlDataSequence = new Asn1ContextSpecificSequence(0, true);
                ocspResponse.BatchBuildTemplate.Add(crlDataSequence);

                Asn1Sequence crlDataValues = new Asn1Sequence();
                crlDataSequence.BatchBuildTemplate.Add(crlDataValues);

                for (int i = 0; i < crlData.Count; i++)
                {
                    crlDataValues.BatchBuildTemplate.Add(new Asn1EncodedData(crlData[i]));
                }
            }

            if (responseList.Count > 0)
            {
                Asn1ContextSpecificSequence responsDataSequence = new Asn1ContextSpecificSequence(1, true);
                ocspResponse.BatchBuildTemplate.Add(responsDataSequence);

                Asn1Sequence responsDataValues = new Asn1Sequence();
                responsDataSequence.BatchBuildTemplate.Add(responsDataValues);

                for (int i = 0; i < responseList.Count; i++)
                {
                    responsDataValues.BatchBuildTemplate.Add(new Asn1EncodedData(responseList[i]));
                }
            }

            return adobeOcspResponse;
        }

        private Asn1ContextSpecificSequence BuildUnsignedAttributes()
        {
            // Unsigned attributes go under [1] and hold just the time-stamp token attribute.
            return new Asn1ContextSpecificSequence(1, true)
            {
                BatchBuildTemplate = 
                {
                    SigningCertificate(encodedSigningCertificateV2)
                }
            };
        }

        /// <summary>
        /// Time-stamp token attribute; buffer must be the DER of a complete token, which is
        /// embedded unchanged.
        /// </summary>
        internal Asn1Sequence SigningCertificate(byte[] buffer)
        {
            Asn1Sequence signingCertificateSequence = new Asn1Sequence();
            signingCertificateSequence.BatchBuildTemplate.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.16.2.14"));

            Asn1Set signingCertificateSet = new Asn1Set();
            signingCertificateSequence.BatchBuildTemplate.Add(signingCertificateSet);

            signingCertificateSet.BatchBuildTemplate.Add(new Asn1EncodedData(buffer));
            return signingCertificateSequence;
        }

        /// <summary>
        /// Digests the file.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="digestAlgorithm">Digest algorithm.</param>
        private byte[] DigestFile(AspectScope file, PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            byte[] hash = null;

            using (HashAlgorithm hashAlg = CreateHashAlgorithm(digestAlgorithm))
            {
                // Reads in 64 KiB chunks, and the chunk that brings the running total to
                // file.Length goes to TransformFinalBlock. For a 100000-byte stream this gives
                // 65536 bytes through TransformBlock, then 34464 as the final block.
                byte[] buffer = new byte[65536];
                int count;

                int totalCount = 0;

                while ((count = file.Read(buffer, 0, buffer.Length)) > 0)
                {
                    totalCount += count;
                    
                    if (totalCount == file.Length)
                    {
                        hashAlg.TransformFinalBlock(buffer, 0, count);
                    }
                    else
                    {
                        hashAlg.TransformBlock(buffer, 0, count, buffer, 0);
                    }
                }

                // Hash is available only after TransformFinalBlock has run.
                hash = hashAlg.Hash;
            }

            return hash;
        }

        /// <summary>
        /// Returns a new CSP-backed hasher that the caller disposes; values outside the four cases
        /// return null.
        /// </summary>
        internal static HashAlgorithm CreateHashAlgorithm(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            HashAlgorithm hashAlg = null;

            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    hashAlg = new SHA1CryptoServiceProvider();
                    break;

                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    hashAlg = new SHA256CryptoServiceProvider();
                    break;

                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    hashAlg = new SHA384CryptoServiceProvider();
                    break;

                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    hashAlg = new SHA512CryptoServiceProvider();
                    break;
            }
            return hashAlg;
        }

        /// <summary>
        /// Builds a time-stamp request: version 1, a message imprint (algorithm identifier plus
        /// digest), a nonce, then a DeviceFactory built with true. When hash is false, signature
        /// must already be a digest of timestampDigestAlgorithm's length.
        /// </summary>
        internal PdfTimeStampEventData CreateTimeStampRequest(byte[] signature, PdfDigitalSignatureDigestAlgorithm timestampDigestAlgorithm, bool hash)
        {
            byte[] digest = signature;

            if (hash)
            {
                using (HashAlgorithm hashAlg = CreateHashAlgorithm(timestampDigestAlgorithm))
                {
                    digest = hashAlg.ComputeHash(signature);
                }
            }

            Asn1Sequence digestInfo = new Asn1Sequence();
            digestInfo.BatchBuildTemplate.Add(new Asn1ObjectIdentifier(GetDigestAlgorithmOid(timestampDigestAlgorithm)));
            digestInfo.BatchBuildTemplate.Add(new Asn1Null());

            Asn1Sequence messageImprint = new Asn1Sequence();
            messageImprint.BatchBuildTemplate.Add(digestInfo);
            messageImprint.BatchBuildTemplate.Add(new Asn1OctetString(digest));

            Asn1Sequence timestampRequest = new Asn1Sequence();
            timestampRequest.BatchBuildTemplate.Add(new Asn1Integer(1));
            timestampRequest.BatchBuildTemplate.Add(messageImprint);

            // A new Random is created per call; Next returns a non-negative int used as the
            // request nonce.
            Random random = new Random();
            timestampRequest.BatchBuildTemplate.Add(new Asn1Integer(random.Next()));

            timestampRequest.BatchBuildTemplate.Add(new DeviceFactory(true));

            // The event data carries the imprint digest and the encoded request for the callback
            // to send.
            return new PdfTimeStampEventData(digest, timestampRequest.UnregisterView());
        }

        /// <summary>
        /// Parses a response, checks a status value found under the first element's first child,
        /// and only then takes the bytes of the first element's second child as the token.
        /// </summary>
        internal byte[] ExtractTimeStampToken(byte[] signature)
        {
            byte[] timestampToken = null;

            try
            {
                List<DirectoryList> asnList = DeviceSerializer.BatchBuildMenu(signature, 2);

                List<DirectoryList> dataAsnList = DeviceSerializer.BatchBuildMenu(asnList[0].UncheckPartition[0].DeleteView, 1);

                // Both checks must hold; otherwise the token stays null.
                if (dataAsnList[0].QuoteDisk == 2)
                {
                    if (dataAsnList[0].ShowDisk[2] == 0)
                    {
                        timestampToken = asnList[0].UncheckPartition[1].ShowDisk;
                    }
                }

            }
            catch {}
                                                                       
            // Any exception during parsing or indexing is swallowed, so a malformed response
            // yields null rather than an error.
            return timestampToken;
        }

        /// <summary>
        /// Folds count bytes from startIndex, most significant first: {0x01, 0x02} gives 0x0102 =
        /// 258. With count above 4, the earliest bytes are shifted out of the 32-bit int.
        /// </summary>
        private int ReadBigEndianInteger(byte[] buffer, int startIndex, int count)
        {
            int value = 0;

            for (int i = 0; i < count; i++)
            {
                value = value << 8 | buffer[startIndex + i];
            }

            return value;
        }
    }
}
