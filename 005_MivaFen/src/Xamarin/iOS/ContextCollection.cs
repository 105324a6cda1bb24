/*
 * Builds a detached signature blob for a PDF signature, laid out as a CMS SignedData, from the
 * bytes supplied by a LineConverter. EnableForm must run first. It copies the certificate, chain,
 * digest algorithm, policy and revocation data from a PdfCmsDigitalSignature into fields, hashes
 * the stream, builds and signs the signed attributes, and can obtain a timestamp over the
 * signature value. CheckActivator then reads those same fields to assemble and encode the whole
 * structure. NavigateNode separately requests a timestamp over the stream itself, and static
 * helpers map the digest enumeration to hash objects and identifiers.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// One instance serves one data stream, and its fields carry state from EnableForm to
    /// CheckActivator, so the calls on an instance depend on their order.
    /// </summary>
    internal class ContextCollection
    {
        /// <summary>
        /// Source of the bytes being signed. EnableForm reads it to its end, and NavigateNode reads
        /// it again when it is given a timestamp callback.
        /// </summary>
        private LineConverter dataStream;

        private X509Certificate2 certificate;

        /// <summary>
        /// Written in list order into the certificates field by CheckActivator.
        /// </summary>
        private List<X509Certificate2> certificateChain;

        private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;

        /// <summary>
        /// Hash of the stream that goes into the message digest attribute. NavigateNode overwrites
        /// it with a hash under the timestamp algorithm, so CheckActivator must run before
        /// NavigateNode for the rebuilt signed attributes to match the signed ones.
        /// </summary>
        private byte[] contentDigest;

        /// <summary>
        /// Stays null until EnableForm produces a signature, and CheckActivator returns null while
        /// it is null.
        /// </summary>
        private byte[] signatureValue;

        private byte[] signaturePolicy;

        /// <summary>
        /// Read through Count, so this list and crls must be non-null. When both are empty, the
        /// revocation attribute is left out.
        /// </summary>
        private List<byte[]> ocspResponses;

        private List<byte[]> crls;

        /// <summary>
        /// Set either by the signature-timestamp callback in EnableForm or by NavigateNode.
        /// BuildSignerInfo adds an unsigned attribute only when it is non-null.
        /// </summary>
        private byte[] timeStampToken;

        internal ContextCollection(LineConverter dataStream)
        {
            this.dataStream = dataStream;
        }

        internal void EnableForm(PdfCmsDigitalSignature signature)
        {
            certificate = signature.Certificate;
            certificateChain = signature.DisposeDialog(false);
            digestAlgorithm = signature.SignatureDigestAlgorithm;
            signaturePolicy = signature.SignaturePolicyIdentifier;
            ocspResponses = signature.OcspInformation;
            crls = signature.CrlInformation;
            // The digest must exist before the attributes are built, because the message digest
            // attribute embeds it.
            contentDigest = ComputeStreamDigest(dataStream, digestAlgorithm);
            Asn1ContextSpecificSequence signedAttributes = BuildSignedAttributes(contentDigest, crls, ocspResponses, signaturePolicy);
            // The children are copied into an Asn1Set so the bytes that get hashed and signed
            // carry the SET encoding. The SignerInfo later stores the same attributes under the
            // [0] context tag.
            Asn1Set attributeSet = new Asn1Set();
            int num = 0;
            while (num < signedAttributes.NavigateNode.Count)
            {
                attributeSet.NavigateNode.Add(signedAttributes.NavigateNode[num]);
                num++;
            }

            byte[] encodedAttributes = attributeSet.OpenAddin();
            // With no callback, the signature is made locally from the certificate's private key.
            // With a callback, an external signer produces it.
            if (signature.OnComputeSignature == null)
            {
                using (HashAlgorithm hashAlgorithm = EditDevice(digestAlgorithm))
                {
                    // What gets signed is the hash of the encoded attribute set, not the document
                    // hash. The document hash reaches the signature only through the message
                    // digest attribute.
                    byte[] hash = hashAlgorithm.ComputeHash(encodedAttributes);
                    string hashOid = NavigateEditor(digestAlgorithm);
                    AsymmetricAlgorithm privateKey = certificate.PrivateKey;
                    bool signed = false;
                    // An exportable CSP-backed RSA key is copied into a temporary provider with
                    // persistence off, and SignHash uses the digest identifier from
                    // NavigateEditor.
                    RSACryptoServiceProvider rsaKey = privateKey as RSACryptoServiceProvider;
                    if (rsaKey != null)
                    {
                        if (rsaKey.CspKeyContainerInfo.Exportable)
                        {
                            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                            {
                                rsa.PersistKeyInCsp = false;
                                rsa.ImportParameters(rsaKey.ExportParameters(true));
                                signatureValue = rsa.SignHash(hash, hashOid);
                                signed = true;
                            }
                        }
                    }

                    // The same copy-and-sign approach is tried for an exportable CSP-backed DSA
                    // key when the RSA path did not sign.
                    if (!signed)
                    {
                        DSACryptoServiceProvider dsaKey = privateKey as DSACryptoServiceProvider;
                        if (dsaKey != null)
                        {
                            if (dsaKey.CspKeyContainerInfo.Exportable)
                            {
                                using (DSACryptoServiceProvider dsa = new DSACryptoServiceProvider())
                                {
                                    dsa.PersistKeyInCsp = false;
                                    dsa.ImportParameters(dsaKey.ExportParameters(true));
                                    signatureValue = dsa.SignHash(hash, hashOid);
                                    signed = true;
                                }
                            }
                        }
                    }

                    // Reached when the key is not a CSP RSA or DSA key, or is not exportable. The
                    // PKCS#1 formatter is given a hash algorithm name that matches the digest
                    // enumeration.
                    if (!signed)
                    {
                        RSAPKCS1SignatureFormatter formatter = new RSAPKCS1SignatureFormatter(privateKey);
                        switch (digestAlgorithm)
                        {
                            case PdfDigitalSignatureDigestAlgorithm.Sha1:
                                formatter.SetHashAlgorithm(PaneToken.SplitClient(141078));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha256:
                                formatter.SetHashAlgorithm(PaneToken.SplitClient(141087));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha384:
                                formatter.SetHashAlgorithm(PaneToken.SplitClient(141100));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha512:
                                formatter.SetHashAlgorithm(PaneToken.SplitClient(141113));
                                break;
                        }

                        signatureValue = formatter.CreateSignature(hash);
                    }
                }
            }
            else
            {
                // The external signer receives both the stream digest and the encoded attributes.
                // Whatever it leaves in Signature, including null, becomes signatureValue.
                PdfComputeSignatureEventData eventData = new PdfComputeSignatureEventData(contentDigest, encodedAttributes);
                signature.OnComputeSignature(signature, eventData);
                signatureValue = eventData.Signature;
            }

            // A timestamp over the signature is only requested when a callback exists and a
            // signature was produced.
            if (signature.OnSignatureTimestampNeeded != null && signatureValue != null)
            {
                // hashData is true here, so the imprint is the hash of the signature bytes under
                // TimestampDigestAlgorithm, not the signature itself.
                PdfTimeStampEventData timeStampData = BuildSymbol(signatureValue, signature.TimestampDigestAlgorithm, true);
                signature.OnSignatureTimestampNeeded(timeStampData);
                timeStampToken = timeStampData.TimeStampToken;
                // When the callback supplies only a full response, the token is pulled out of it.
                // It stays null if extraction fails.
                if (timeStampToken == null && timeStampData.TimeStampResponse != null)
                {
                    timeStampToken = RebuildSelection(timeStampData.TimeStampResponse);
                }
            }
        }

        /// <summary>
        /// Requests a timestamp over the stream content. The stream is rehashed under the timestamp
        /// algorithm and passed with hashData false, since it is already a digest. With a null
        /// callback it just returns whatever token is stored, which may be null or one left by
        /// EnableForm.
        /// </summary>
        internal byte[] NavigateNode(PdfDigitalSignatureDigestAlgorithm timestampDigestAlgorithm, SignatureTimestampNeeded timestampNeeded)
        {
            if (timestampNeeded != null)
            {
                contentDigest = ComputeStreamDigest(dataStream, timestampDigestAlgorithm);
                PdfTimeStampEventData timeStampData = BuildSymbol(contentDigest, timestampDigestAlgorithm, false);
                timestampNeeded(timeStampData);
                timeStampToken = timeStampData.TimeStampToken;
                if (timeStampToken == null && timeStampData.TimeStampResponse != null)
                {
                    timeStampToken = RebuildSelection(timeStampData.TimeStampResponse);
                }
            }

            return timeStampToken;
        }

        /// <summary>
        /// Encodes the final structure from state left by EnableForm. signatureValue is only
        /// assigned there, so the null check also catches a call made before EnableForm has filled
        /// certificate and certificateChain.
        /// </summary>
        internal byte[] CheckActivator()
        {
            if (signatureValue == null) return null;
            Asn1Sequence contentInfo = new Asn1Sequence();
            contentInfo.NavigateNode.Add(new Asn1ObjectIdentifier(PaneToken.SplitClient(140777)));
            Asn1ContextSpecificSequence content = new Asn1ContextSpecificSequence(0, true);
            contentInfo.NavigateNode.Add(content);
            Asn1Sequence signedData = new Asn1Sequence();
            content.NavigateNode.Add(signedData);
            // SignedData version 1, followed by the digest algorithm set built from
            // digestAlgorithm.
            signedData.NavigateNode.Add(new Asn1Integer(1));
            signedData.NavigateNode.Add(BuildDigestAlgorithmSet());
            Asn1Sequence encapsulatedContent = new Asn1Sequence();
            // The encapsulated content carries only a type identifier and no content, so the
            // signed bytes stay outside this structure.
            encapsulatedContent.NavigateNode.Add(new Asn1ObjectIdentifier(PaneToken.SplitClient(141126)));
            signedData.NavigateNode.Add(encapsulatedContent);
            // Each chain certificate is inserted as its raw DER bytes under the [0] tag.
            Asn1ContextSpecificSequence certificates = new Asn1ContextSpecificSequence(0, true);
            signedData.NavigateNode.Add(certificates);
            int index = 0;
            while (index < certificateChain.Count)
            {
                certificates.NavigateNode.Add(new Asn1EncodedData(certificateChain[index].RawData));
                index++;
            }

            Asn1Set signerInfos = new Asn1Set();
            signedData.NavigateNode.Add(signerInfos);
            // Exactly one SignerInfo is written.
            signerInfos.NavigateNode.Add(BuildSignerInfo());
            return contentInfo.OpenAddin();
        }

        /// <summary>
        /// Builds a one-element set holding an algorithm identifier with an explicit null
        /// parameter.
        /// </summary>
        private Asn1Set BuildDigestAlgorithmSet()
        {
            Asn1Set algorithmSet = new Asn1Set();
            Asn1Sequence algorithm = new Asn1Sequence();
            string oid = NavigateEditor(digestAlgorithm);
            algorithm.NavigateNode.Add(new Asn1ObjectIdentifier(oid));
            algorithm.NavigateNode.Add(new Asn1Null());
            algorithmSet.NavigateNode.Add(algorithm);
            return algorithmSet;
        }

        /// <summary>
        /// Static so other code can map the enumeration to a dotted identifier. That identifier is
        /// used both in ASN.1 algorithm identifiers and as the hash argument to RSA and DSA
        /// SignHash.
        /// </summary>
        internal static string NavigateEditor(PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            string oid = "";
            switch (algorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    oid = PaneToken.SplitClient(140818);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    oid = PaneToken.SplitClient(140845);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    oid = PaneToken.SplitClient(140890);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    oid = PaneToken.SplitClient(140935);
                    break;
            }

            return oid;
        }

        /// <summary>
        /// Order follows the SignerInfo layout: version 1, issuer name and serial number, digest
        /// algorithm, [0] signed attributes, key algorithm, signature, then optional [1] unsigned
        /// attributes.
        /// </summary>
        private Asn1Sequence BuildSignerInfo()
        {
            Asn1Sequence signerInfo = new Asn1Sequence();
            signerInfo.NavigateNode.Add(new Asn1Integer(1));
            Asn1Sequence issuerAndSerial = new Asn1Sequence();
            signerInfo.NavigateNode.Add(issuerAndSerial);
            issuerAndSerial.NavigateNode.Add(new Asn1EncodedData(certificate.IssuerName.RawData));
            issuerAndSerial.NavigateNode.Add(new Asn1Integer(certificate.SerialNumber));
            Asn1Set algorithmSet = BuildDigestAlgorithmSet();
            // Element 0 of a freshly built set is taken so the digest algorithm sequence matches
            // the one at the SignedData level.
            signerInfo.NavigateNode.Add(algorithmSet.NavigateNode[0]);
            // The attributes are rebuilt rather than stored. They match the signed bytes because
            // the same fields produce the same encoding, as long as nothing changed them after
            // EnableForm.
            signerInfo.NavigateNode.Add(BuildSignedAttributes(contentDigest, crls, ocspResponses, signaturePolicy));
            Asn1Sequence keyAlgorithm = new Asn1Sequence();
            // The key algorithm identifier is read from the certificate's public key, with a null
            // parameter.
            keyAlgorithm.NavigateNode.Add(new Asn1ObjectIdentifier(certificate.PublicKey.Oid.Value));
            keyAlgorithm.NavigateNode.Add(new Asn1Null());
            signerInfo.NavigateNode.Add(keyAlgorithm);
            signerInfo.NavigateNode.Add(new Asn1OctetString(signatureValue));
            if (timeStampToken != null)
            {
                signerInfo.NavigateNode.Add(BuildUnsignedAttributes());
            }

            return signerInfo;
        }

        /// <summary>
        /// Always adds content type, message digest and signing-certificate attributes. A policy
        /// attribute follows only for a non-null policy, and a revocation attribute only if either
        /// list has entries.
        /// </summary>
        private Asn1ContextSpecificSequence BuildSignedAttributes(byte[] digest, List<byte[]> crlList, List<byte[]> ocspList, byte[] policy)
        {
            Asn1ContextSpecificSequence attributes = new Asn1ContextSpecificSequence(0, true);
            attributes.NavigateNode.Add(BuildContentTypeAttribute());
            attributes.NavigateNode.Add(BuildMessageDigestAttribute(digest));
            attributes.NavigateNode.Add(BatchBuildReference(certificate, digestAlgorithm));
            if (policy != null)
            {
                attributes.NavigateNode.Add(BuildSignaturePolicyAttribute(policy));
            }

            if (crlList.Count > 0 || ocspList.Count > 0)
            {
                attributes.NavigateNode.Add(EditVector(crlList, ocspList));
            }

            return attributes;
        }

        /// <summary>
        /// Attribute whose single value is the same content type identifier used for the
        /// encapsulated content.
        /// </summary>
        private Asn1Sequence BuildContentTypeAttribute()
        {
            Asn1Sequence attribute = new Asn1Sequence
            {
                NavigateNode =
                {
                    new Asn1ObjectIdentifier(PaneToken.SplitClient(141167))
                }
            };
            Asn1Set values = new Asn1Set();
            values.NavigateNode.Add(new Asn1ObjectIdentifier(PaneToken.SplitClient(141126)));
            attribute.NavigateNode.Add(values);
            return attribute;
        }

        /// <summary>
        /// Wraps the given digest as the single octet-string value of the attribute.
        /// </summary>
        private Asn1Sequence BuildMessageDigestAttribute(byte[] digest)
        {
            Asn1Sequence attribute = new Asn1Sequence
            {
                NavigateNode =
                {
                    new Asn1ObjectIdentifier(PaneToken.SplitClient(141208))
                }
            };
            Asn1Set values = new Asn1Set();
            values.NavigateNode.Add(new Asn1OctetString(digest));
            attribute.NavigateNode.Add(values);
            return attribute;
        }

        /// <summary>
        /// Hashes the signer certificate's raw bytes with the chosen algorithm and nests the hash
        /// as attribute, set, sequence, sequence, sequence. Unlike the other algorithm identifiers
        /// here, the one inside has no null parameter.
        /// </summary>
        internal Asn1Sequence BatchBuildReference(X509Certificate2 signerCertificate, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] certificateHash = null;
            using (HashAlgorithm hashAlgorithm = EditDevice(algorithm))
            {
                certificateHash = hashAlgorithm.ComputeHash(signerCertificate.RawData);
            }

            Asn1Sequence attribute = new Asn1Sequence
            {
                NavigateNode =
                {
                    new Asn1ObjectIdentifier(PaneToken.SplitClient(141249))
                }
            };
            Asn1Set values = new Asn1Set();
            attribute.NavigateNode.Add(values);
            Asn1Sequence signingCertificate = new Asn1Sequence();
            values.NavigateNode.Add(signingCertificate);
            Asn1Sequence certificates = new Asn1Sequence();
            signingCertificate.NavigateNode.Add(certificates);
            Asn1Sequence certificateId = new Asn1Sequence();
            certificates.NavigateNode.Add(certificateId);
            Asn1Sequence hashAlgorithmId = new Asn1Sequence();
            hashAlgorithmId.NavigateNode.Add(new Asn1ObjectIdentifier(NavigateEditor(algorithm)));
            certificateId.NavigateNode.Add(hashAlgorithmId);
            certificateId.NavigateNode.Add(new Asn1OctetString(certificateHash));
            return attribute;
        }

        /// <summary>
        /// The policy bytes are inserted as already-encoded data, so they must be valid DER.
        /// </summary>
        private Asn1Sequence BuildSignaturePolicyAttribute(byte[] policy)
        {
            Asn1Sequence attribute = new Asn1Sequence
            {
                NavigateNode =
                {
                    new Asn1ObjectIdentifier(PaneToken.SplitClient(141302))
                }
            };
            Asn1Set values = new Asn1Set();
            values.NavigateNode.Add(new Asn1EncodedData(policy));
            attribute.NavigateNode.Add(values);
            return attribute;
        }

        /// <summary>
        /// CRLs go under [0] and OCSP responses under [1], each only when its list is non-empty and
        /// each wrapped in a sequence of the pre-encoded items. With both lists empty the inner
        /// sequence would be empty, which BuildSignedAttributes avoids.
        /// </summary>
        internal Asn1Sequence EditVector(List<byte[]> crlList, List<byte[]> ocspList)
        {
            Asn1Sequence attribute = new Asn1Sequence();
            attribute.NavigateNode.Add(new Asn1ObjectIdentifier(PaneToken.SplitClient(141355)));
            Asn1Set values = new Asn1Set();
            attribute.NavigateNode.Add(values);
            Asn1Sequence revocationInfo = new Asn1Sequence();
            values.NavigateNode.Add(revocationInfo);
            if (crlList.Count > 0)
            {
                Asn1ContextSpecificSequence crlTag = new Asn1ContextSpecificSequence(0, true);
                revocationInfo.NavigateNode.Add(crlTag);
                Asn1Sequence crlSequence = new Asn1Sequence();
                crlTag.NavigateNode.Add(crlSequence);
                int crlIndex = 0;
                while (crlIndex < crlList.Count)
                {
                    crlSequence.NavigateNode.Add(new Asn1EncodedData(crlList[crlIndex]));
                    crlIndex++;
                }
            }

            if (ocspList.Count > 0)
            {
                Asn1ContextSpecificSequence ocspTag = new Asn1ContextSpecificSequence(1, true);
                revocationInfo.NavigateNode.Add(ocspTag);
                Asn1Sequence ocspSequence = new Asn1Sequence();
                ocspTag.NavigateNode.Add(ocspSequence);
                int ocspIndex = 0;
                while (ocspIndex < ocspList.Count)
                {
                    ocspSequence.NavigateNode.Add(new Asn1EncodedData(ocspList[ocspIndex]));
                    ocspIndex++;
                }
            }

            return attribute;
        }

        /// <summary>
        /// Places the timestamp attribute under the [1] context tag.
        /// </summary>
        private Asn1ContextSpecificSequence BuildUnsignedAttributes()
        {
            return new Asn1ContextSpecificSequence(1, true)
            {
                NavigateNode =
                {
                    OpenView(timeStampToken)
                }
            };
        }

        /// <summary>
        /// The token is embedded as-is, as pre-encoded data.
        /// </summary>
        internal Asn1Sequence OpenView(byte[] token)
        {
            Asn1Sequence attribute = new Asn1Sequence
            {
                NavigateNode =
                {
                    new Asn1ObjectIdentifier(PaneToken.SplitClient(141396))
                }
            };
            Asn1Set values = new Asn1Set();
            values.NavigateNode.Add(new Asn1EncodedData(token));
            attribute.NavigateNode.Add(values);
            return attribute;
        }

        /// <summary>
        /// Hashes the stream in 64 KiB chunks and finishes the hash when the running total reaches
        /// stream.Length. For a 100000-byte stream, the first read of 65536 goes through
        /// TransformBlock. The next read of 34464 brings the total to 100000 and goes through
        /// TransformFinalBlock.
        /// </summary>
        private byte[] ComputeStreamDigest(LineConverter stream, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] digest = null;
            using (HashAlgorithm hashAlgorithm = EditDevice(algorithm))
            {
                byte[] byteArray;
                byteArray = new byte[65536];
                int bytesRead;
                int totalRead = 0;
                while ((bytesRead = stream.Read(byteArray, 0, byteArray.Length)) > 0)
                {
                    totalRead += bytesRead;
                    if (totalRead == stream.Length)
                    {
                        hashAlgorithm.TransformFinalBlock(byteArray, 0, bytesRead);
                    }
                    else
                    {
                        hashAlgorithm.TransformBlock(byteArray, 0, bytesRead, byteArray, 0);
                    }
                }

                // Hash is read after the final block has been applied inside the loop.
                digest = hashAlgorithm.Hash;
            }

            return digest;
        }

        /// <summary>
        /// Returns a new hash object on each call, and every caller here disposes it with using.
        /// </summary>
        internal static HashAlgorithm EditDevice(PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            HashAlgorithm hashAlgorithm = null;
            switch (algorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    hashAlgorithm = new SHA1CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    hashAlgorithm = new SHA256CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    hashAlgorithm = new SHA384CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    hashAlgorithm = new SHA512CryptoServiceProvider();
                    break;
            }

            return hashAlgorithm;
        }

        /// <summary>
        /// Builds an encoded timestamp request: version 1, a message imprint (algorithm identifier
        /// with null, plus the hash), a random nonce, and then a PathLayout created with true. It
        /// returns the imprint together with the encoded request.
        /// </summary>
        internal PdfTimeStampEventData BuildSymbol(byte[] data, PdfDigitalSignatureDigestAlgorithm algorithm, bool hashData)
        {
            byte[] messageImprint = data;
            if (hashData)
            {
                using (HashAlgorithm hashAlgorithm = EditDevice(algorithm))
                {
                    messageImprint = hashAlgorithm.ComputeHash(data);
                }
            }

            Asn1Sequence hashAlgorithmId = new Asn1Sequence();
            hashAlgorithmId.NavigateNode.Add(new Asn1ObjectIdentifier(NavigateEditor(algorithm)));
            hashAlgorithmId.NavigateNode.Add(new Asn1Null());
            Asn1Sequence imprint = new Asn1Sequence();
            imprint.NavigateNode.Add(hashAlgorithmId);
            imprint.NavigateNode.Add(new Asn1OctetString(messageImprint));
            Asn1Sequence request = new Asn1Sequence();
            request.NavigateNode.Add(new Asn1Integer(1));
            request.NavigateNode.Add(imprint);
            byte[] nonceBytes = new byte[4];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(nonceBytes);
            }

            // Masking clears the sign bit so the nonce is never negative. If the four bytes read
            // as -5 (0xFFFFFFFB), the nonce becomes 2147483643.
            request.NavigateNode.Add(new Asn1Integer(BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue));
            request.NavigateNode.Add(new PathLayout(true));
            return new PdfTimeStampEventData(messageImprint, request.OpenAddin());
        }

        /// <summary>
        /// Parses the response and returns its second element's bytes only when the status checks
        /// pass. Any exception during parsing or indexing is swallowed and yields null.
        /// </summary>
        internal byte[] RebuildSelection(byte[] timeStampResponse)
        {
            byte[] token = null;
            try
            {
                List<PluginProvider> response = IconInfo.PrintTeltanex(timeStampResponse, 2);
                List<PluginProvider> status = IconInfo.PrintTeltanex(response[0].FindClient[0].LoadDialog, 1);
                if (status[0].DisposeDialog == 2 && status[0].BatchBuildAction[2] == 0)
                {
                    token = response[0].FindClient[1].BatchBuildAction;
                }
            }
            catch
            {
            }

            return token;
        }

        /// <summary>
        /// Accumulates bytes most significant first. For the bytes 0x01 0x02 the value goes 1, then
        /// 1 &lt;&lt; 8 | 2 = 258. With a length above 4, the high bytes are shifted out of the
        /// int.
        /// </summary>
        private int ReadBigEndianInteger(byte[] buffer, int offset, int length)
        {
            int value = 0;
            for (int index = 0; index < length; index++)
            {
                value = value << 8 | buffer[offset + index];
            }

            return value;
        }
    }
}
