/*
 * Builds a detached PKCS #7 SignedData blob over the bytes of the TeltanexDesigner stream given to
 * the constructor. ReduceGroup must run first. It copies the settings of a PdfCmsDigitalSignature
 * into fields, hashes the stream and encodes the signed attributes. It then gets the signature
 * value from the certificate's private key or from the OnComputeSignature callback, and can fetch
 * a timestamp token over that value. OpenRegistry reads the same fields to assemble the final
 * ContentInfo, rebuilding the signed attributes so they match the bytes that were signed.
 * BatchBuildDatabase is a separate path that hashes the stream and asks a callback to timestamp
 * the document digest itself, while the remaining helpers build single ASN.1 attributes, map
 * digest values to hash objects and identifier strings, and build timestamp requests or pull
 * tokens from responses.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Win
{
    /// <summary>
    /// Instance fields carry results from ReduceGroup to OpenRegistry, so an instance describes one
    /// signature at a time, and calling ReduceGroup again overwrites them.
    /// </summary>
    internal class ContextService
    {
        /// <summary>
        /// Contains data stream to create certificate chain.
        /// </summary>
        private TeltanexDesigner m_dataStream;

        /// <summary>
        /// Contains signing certificate.
        /// </summary>
        private X509Certificate2 m_certificate;

        /// <summary>
        /// Certificates used or retrived during signature creation.
        /// </summary>
        private List<X509Certificate2> m_certificates;

        /// <summary>
        /// Contains signature algorithm.
        /// </summary>
        private PdfDigitalSignatureDigestAlgorithm m_signatureDigestAlgorithm;

        /// <summary>
        /// Contains document digest.
        /// </summary>
        private byte[] m_documentDigest;

        /// <summary>
        /// Contains signature.
        /// </summary>
        private byte[] m_signature;

        /// <summary>
        /// Contains policy identifier oid.
        /// </summary>
        private byte[] m_policyIdentifier;

        /// <summary>
        /// Contains list of ocsp responses.
        /// </summary>
        private List<byte[]> m_ocspInformation;

        /// <summary>
        /// Contains list of crl responses.
        /// </summary>
        private List<byte[]> m_crlInformation;

        /// <summary>
        /// Contains signature timestamp.
        /// </summary>
        private byte[] m_timestampToken;

        /// <summary>
        /// Creates new instance of ContextService.
        /// </summary>
        /// <param name="dataStream">Data stream of signed document.</param>
        internal ContextService(TeltanexDesigner dataStream)
        {
            // Only stores the stream; nothing is read until ComputeDigest runs from ReduceGroup or
            // BatchBuildDatabase.
            m_dataStream = dataStream;
        }

        /// <summary>
        /// Computes the signature of the document data stream.
        /// </summary>
        /// <param name="signature">The signature settings used to sign the document.</param>
        internal void ReduceGroup(PdfCmsDigitalSignature signature)
        {
            m_certificate = signature.Certificate;

            // The list returned by DisconnectMemory(false) is what OpenRegistry later embeds in
            // the certificates field, in list order.
            m_certificates = signature.DisconnectMemory(false);

            m_signatureDigestAlgorithm = signature.SignatureDigestAlgorithm;

            // These values are kept in fields because GetSignerInfo rebuilds the signed attributes
            // from them later; they must not change between ReduceGroup and OpenRegistry, or the
            // embedded attributes would no longer match the signed bytes.
            m_policyIdentifier = signature.SignaturePolicyIdentifier;
            m_ocspInformation = signature.OcspInformation;
            m_crlInformation = signature.CrlInformation;

            // compute document digest
            m_documentDigest = ComputeDigest(m_dataStream, m_signatureDigestAlgorithm);

            // The document digest enters the signature only through the message-digest attribute
            // built here; the signature itself is computed over the attributes.
            Asn1ContextSpecificSequence digestedAttributes = GetSignedAttributes(
                m_documentDigest,
                m_crlInformation, 
                m_ocspInformation,
                m_policyIdentifier
            );


            // The elements are re-wrapped in a plain SET before encoding, because the bytes that
            // get signed are this SET form, while the SignerInfo carries the same elements under
            // the context-specific [0] tag.
            Asn1Set signedDataElements = new Asn1Set();

            for (int i = 0; i < digestedAttributes.BatchBuildDatabase.Count; i++)
            {
                signedDataElements.BatchBuildDatabase.Add(digestedAttributes.BatchBuildDatabase[i]);
            }

            byte[] signedData = signedDataElements.FindComponent();

            // With no callback the signature is produced locally from the certificate's private
            // key; otherwise the callback supplies the finished value.
            if (signature.OnComputeSignature == null)
            {
                // sign the pkcs7 data
                using (HashAlgorithm hashAlgorithm = PrintToolbar(m_signatureDigestAlgorithm))
                {
                    // This is the hash of the encoded attribute SET, not of the document; the
                    // document digest is already inside those attributes.
                    byte[] signdataHash = hashAlgorithm.ComputeHash(signedData);

                    string digestOid = AllocatePartition(m_signatureDigestAlgorithm);

                    AsymmetricAlgorithm privateKey = m_certificate.PrivateKey;

                    RSACryptoServiceProvider rsaProvider = privateKey as RSACryptoServiceProvider;

                    DSACryptoServiceProvider dsaProvider = privateKey as DSACryptoServiceProvider;

                    // An exportable CSP RSA key is copied into a temporary provider whose key is
                    // not persisted, and SignHash pairs the hash with the identifier string from
                    // AllocatePartition.
                    if (rsaProvider != null && rsaProvider.CspKeyContainerInfo.Exportable)
                    {
                        using (RSACryptoServiceProvider remote = new RSACryptoServiceProvider())
                        {
                            remote.PersistKeyInCsp = false;
                            remote.ImportParameters(rsaProvider.ExportParameters(true));
                            m_signature = remote.SignHash(signdataHash, digestOid);
                        }
                    }
                    else if (dsaProvider != null && dsaProvider.CspKeyContainerInfo.Exportable)
                    {
                        using (DSACryptoServiceProvider remote = new DSACryptoServiceProvider())
                        {
                            remote.PersistKeyInCsp = false;
                            DSAParameters dsaParameters = dsaProvider.ExportParameters(true);
                            remote.ImportParameters(dsaParameters);
                            // DSA signs the leftmost bits of the digest that fit the size of q.
                            byte[] dsaHash = signdataHash;
                            // Example: a 64-byte SHA-512 hash with a 20-byte q is cut to its first
                            // 20 bytes; a hash no longer than q is used as is.
                            if (dsaHash.Length > dsaParameters.Q.Length)
                            {
                                dsaHash = new byte[dsaParameters.Q.Length];
                                Array.Copy(signdataHash, dsaHash, dsaHash.Length);
                            }
                            // CreateSignature returns r followed by s as fixed-size halves, and
                            // EncodeDsaSignature turns that into a DER SEQUENCE of two INTEGERs.
                            m_signature = EncodeDsaSignature(remote.CreateSignature(dsaHash));
                        }
                    }
                    else
                    {
                        // Any other key, including a non-exportable one, goes through
                        // RSAPKCS1SignatureFormatter, which needs its hash algorithm name set
                        // before CreateSignature; the names come from
                        // ActivatorEditor.ConnectActivity.
                        RSAPKCS1SignatureFormatter rsaFormatter = new RSAPKCS1SignatureFormatter(privateKey);

                        switch (m_signatureDigestAlgorithm)
                        {
                            case PdfDigitalSignatureDigestAlgorithm.Sha1:
                                rsaFormatter.SetHashAlgorithm(ActivatorEditor.ConnectActivity(174693));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha256:
                                rsaFormatter.SetHashAlgorithm(ActivatorEditor.ConnectActivity(174702));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha384:
                                rsaFormatter.SetHashAlgorithm(ActivatorEditor.ConnectActivity(174715));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha512:
                                rsaFormatter.SetHashAlgorithm(ActivatorEditor.ConnectActivity(174728));
                                break;
                        }

                        m_signature = rsaFormatter.CreateSignature(signdataHash);
                    }
                }
            }
            else
            {
                // The callback receives both the document digest and the encoded attribute SET and
                // must put the signature value into data.Signature. A null value leaves
                // m_signature null, which skips the timestamp step and makes OpenRegistry return
                // null.
                PdfComputeSignatureEventData data = new PdfComputeSignatureEventData(m_documentDigest, signedData);

                signature.OnComputeSignature(signature, data);

                m_signature = data.Signature;
            }

            // The timestamp covers the signature value: SortSolution hashes m_signature with
            // TimestampDigestAlgorithm, which may differ from the signature digest algorithm.
            if (signature.OnSignatureTimestampNeeded != null && m_signature != null)
            {
                PdfTimeStampEventData timestampData = SortSolution(m_signature, signature.TimestampDigestAlgorithm, true);

                signature.OnSignatureTimestampNeeded(timestampData);

                // The handler may set a ready token or a whole response. A token is preferred, and
                // a response is parsed only when no token was set. If neither is set, the token
                // stays null and GetSignerInfo writes no unsigned attributes.
                m_timestampToken = timestampData.TimeStampToken;

                if (m_timestampToken == null)
                {
                    if (timestampData.TimeStampResponse != null)
                    {
                        m_timestampToken = AttachStream(timestampData.TimeStampResponse);
                    }
                }
            }
        }

        /// <summary>
        /// Requests a timestamp over the document itself rather than over a signature: the stream
        /// digest is placed in the request without being hashed again, because computeHash is
        /// false. With a null handler nothing is computed, and the method returns whatever
        /// m_timestampToken already holds, which is null on a fresh instance.
        /// </summary>
        internal byte[] BatchBuildDatabase(
            PdfDigitalSignatureDigestAlgorithm digestAlgorithm,
            SignatureTimestampNeeded timestampNeeded)
        {
            if (timestampNeeded != null)
            {
                // compute document digest
                m_documentDigest = ComputeDigest(this.m_dataStream, digestAlgorithm);

                PdfTimeStampEventData timestampData = SortSolution(m_documentDigest, digestAlgorithm, false);

                timestampNeeded(timestampData);

                m_timestampToken = timestampData.TimeStampToken;

                if (m_timestampToken == null)
                {
                    if (timestampData.TimeStampResponse != null)
                    {
                        m_timestampToken = AttachStream(timestampData.TimeStampResponse);
                    }
                }
            }

            return m_timestampToken;
        }

        /// <summary>
        /// Assembles the DER ContentInfo from the fields filled by ReduceGroup, so it has to be
        /// called after ReduceGroup; until a signature value exists it returns null. The nesting is
        /// ContentInfo, then [0], then SignedData with its version, digest algorithms, encapsulated
        /// content info, certificates and signer infos.
        /// </summary>
        internal byte[] OpenRegistry()
        {
            if (m_signature == null)
            {
                return null;
            }

            Asn1Sequence retVal = new Asn1Sequence();

            // set signature data oid
            retVal.BatchBuildDatabase.Add(new Asn1ObjectIdentifier(ActivatorEditor.ConnectActivity(174392)));

            // Tag [0] holds the SignedData sequence as the content of the ContentInfo.
            Asn1ContextSpecificSequence taggedSignedData = new Asn1ContextSpecificSequence(0, true);

            retVal.BatchBuildDatabase.Add(taggedSignedData);

            // add SignedData sequence
            Asn1Sequence signedData = new Asn1Sequence();

            taggedSignedData.BatchBuildDatabase.Add(signedData);

            // add signed data version
            signedData.BatchBuildDatabase.Add(new Asn1Integer(1));

            // add the digest algorithms

            signedData.BatchBuildDatabase.Add(GetDigestAlgorithms());

            // add EncapsulatedContentInfo

            Asn1Sequence encapsulatedContentInfo = new Asn1Sequence();

            // The same identifier string is written as the value of the content-type signed
            // attribute, and the two must agree.
            encapsulatedContentInfo.BatchBuildDatabase.Add(new Asn1ObjectIdentifier(ActivatorEditor.ConnectActivity(174741)));

            // no content is included in pdf Pkcs7 signarute
            // the data is therefore detached

            signedData.BatchBuildDatabase.Add(encapsulatedContentInfo);

            // check for any certificates and add it to the signature
            Asn1ContextSpecificSequence taggedAuthenticatedSafe = new Asn1ContextSpecificSequence(0, true);

            // This [0] is the certificates field. Each certificate from DisconnectMemory is
            // embedded as its raw DER, and an empty list still writes an empty [0].
            signedData.BatchBuildDatabase.Add(taggedAuthenticatedSafe);

            for (int i = 0; i < m_certificates.Count; i++)
            {
                taggedAuthenticatedSafe.BatchBuildDatabase.Add(new Asn1EncodedData(m_certificates[i].RawData));
            }

            // add the signer infos

            Asn1Set signerInfos = new Asn1Set();

            signedData.BatchBuildDatabase.Add(signerInfos);
            // Exactly one SignerInfo is written, for m_certificate.
            signerInfos.BatchBuildDatabase.Add(GetSignerInfo());

            // FindComponent encodes the whole tree built above into the returned bytes.
            return retVal.FindComponent();
        }

        /// <summary>
        /// Returns the DigestAlgorithms element of Pkcs7 signature.
        /// </summary>
        /// <returns></returns>
        private Asn1Set GetDigestAlgorithms()
        {
            // The set holds one AlgorithmIdentifier: the identifier string for
            // m_signatureDigestAlgorithm, followed by a NULL parameter. GetSignerInfo reuses
            // element 0 of this set as its own digest algorithm, so the two entries always name
            // the same algorithm.
            Asn1Set retVal = new Asn1Set();

            Asn1Sequence digestAlgorithm = new Asn1Sequence();

            string digestAlgorithmOid = AllocatePartition(
                m_signatureDigestAlgorithm
                );

            digestAlgorithm.BatchBuildDatabase.Add(
                new Asn1ObjectIdentifier(digestAlgorithmOid)
                );

            Asn1Null parameters = new Asn1Null();
            digestAlgorithm.BatchBuildDatabase.Add(parameters);

            retVal.BatchBuildDatabase.Add(digestAlgorithm);

            return retVal;
        }

        /// <summary>
        /// Maps each of the four digest values to an identifier string from
        /// ActivatorEditor.ConnectActivity. The result is used as an object identifier in ASN.1 and
        /// as the algorithm argument of SignHash. Any other enum value returns an empty string.
        /// </summary>
        internal static string AllocatePartition(
            PdfDigitalSignatureDigestAlgorithm digestAlgorithm
            )
        {
            string retVal = "";

            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    retVal = ActivatorEditor.ConnectActivity(174433);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    retVal = ActivatorEditor.ConnectActivity(174460);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    retVal = ActivatorEditor.ConnectActivity(174505);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    retVal = ActivatorEditor.ConnectActivity(174550);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Returns the SignerInfo structure.
        /// </summary>
        /// <returns></returns>
        private Asn1Sequence GetSignerInfo()
        {
            // Fields are added in order: version, issuer and serial of m_certificate, digest
            // algorithm, signed attributes, signature algorithm, signature value, and then the
            // optional unsigned attributes.
            Asn1Sequence retVal = new Asn1Sequence();

            //  CMSVersion 

            retVal.BatchBuildDatabase.Add(new Asn1Integer(1));

            //  SignerIdentifier signer

            Asn1Sequence signerIdentifier = new Asn1Sequence();

            // The signer is identified by issuer name and serial number, and the issuer name is
            // copied as its raw DER.
            retVal.BatchBuildDatabase.Add(signerIdentifier);

            // issuer name
            signerIdentifier.BatchBuildDatabase.Add(new Asn1EncodedData(m_certificate.IssuerName.RawData));
            // certificate serial number
            signerIdentifier.BatchBuildDatabase.Add(new Asn1Integer(m_certificate.SerialNumber));

            // DigestAlgorithmIdentifier digestAlgorithm

            Asn1Set digestAlgorithmSet = GetDigestAlgorithms();

            // Only the first element is taken, so the set built by GetDigestAlgorithms must keep
            // the signer's algorithm at index 0.
            retVal.BatchBuildDatabase.Add(digestAlgorithmSet.BatchBuildDatabase[0]);

            // signedAttributes 
            retVal.BatchBuildDatabase.Add(GetSignedAttributes(m_documentDigest, m_crlInformation, m_ocspInformation, m_policyIdentifier));

            // SignatureAlgorithmIdentifier signatureAlgorithm

            Asn1Sequence signatureAlgorithmIdentifier = new Asn1Sequence();

            // get certificate public key parameters
            signatureAlgorithmIdentifier.BatchBuildDatabase.Add(new Asn1ObjectIdentifier(m_certificate.PublicKey.Oid.Value));

            // add null
            signatureAlgorithmIdentifier.BatchBuildDatabase.Add(new Asn1Null());

            // The signature algorithm comes from the certificate's public key identifier with a
            // NULL parameter, not from the digest choice.
            retVal.BatchBuildDatabase.Add(signatureAlgorithmIdentifier);

            // Signature signature 
            retVal.BatchBuildDatabase.Add(new Asn1OctetString(m_signature));

            // Unsigned attributes appear only when a timestamp token was obtained, under [1] after
            // the signature value.
            if (m_timestampToken != null)
            {
                retVal.BatchBuildDatabase.Add(GetUnsignedAttributes());
            }

            return retVal;
        }

        /// <summary>
        /// Returns the signed attributes structure.
        /// </summary>
        /// <returns></returns>
        private Asn1ContextSpecificSequence GetSignedAttributes(byte[] digest, List<byte[]> crlData, List<byte[]> ocspData, byte[] policyIdentifier)
        {
            // The order is fixed: content type, message digest, signing certificate, then the
            // optional policy and revocation attributes. ReduceGroup signs one encoding from this
            // method and GetSignerInfo embeds another, so both calls must produce the same order.
            // Both lists are read through Count, so callers pass non-null lists.
            Asn1ContextSpecificSequence retVal = new Asn1ContextSpecificSequence(0, true);

            // add content type attribute
            retVal.BatchBuildDatabase.Add(GetContentTypeAttribute());

            // add message digest attribute
            retVal.BatchBuildDatabase.Add(GetMessageDigestAttribute(digest));

            // add signing certificate attribute
            retVal.BatchBuildDatabase.Add(EditDatabase(this.m_certificate, this.m_signatureDigestAlgorithm)); // add policy identifier

            // optional
            if (policyIdentifier != null)
            {
                // The policy attribute is written only when policy bytes were supplied.
                retVal.BatchBuildDatabase.Add(GetPolicyIdentifierAttribute(policyIdentifier));
            }
          
            // add revocation information
            if (crlData.Count > 0 || ocspData.Count > 0)
            {
                // Revocation data is added when either list has entries; UpdateTemplate then
                // writes only the parts that are non-empty.
                retVal.BatchBuildDatabase.Add(UpdateTemplate(crlData, ocspData));           
            }
           
            return retVal;
        }

        /// <summary>
        /// Returns the Content Type Attribute.
        /// </summary>
        /// <returns></returns>
        private Asn1Sequence GetContentTypeAttribute()
        {
            // An attribute is a SEQUENCE of its type identifier and a SET of values. Here the
            // single value is the same content identifier written in the EncapsulatedContentInfo.
            Asn1Sequence contentType = new Asn1Sequence
            {
                BatchBuildDatabase = 
                { 
                    new Asn1ObjectIdentifier(ActivatorEditor.ConnectActivity(174782)) 
                }
            };

            // set content-type attributes oid

            // add content type
            Asn1Set contentTypeData = new Asn1Set();

            contentType.BatchBuildDatabase.Add(contentTypeData);

            // set signedData oid
            contentTypeData.BatchBuildDatabase.Add(new Asn1ObjectIdentifier(ActivatorEditor.ConnectActivity(174741)));

            return contentType;
        }

        /// <summary>
        /// Returns the Message Digest Attribute.
        /// </summary>
        /// <param name="digest">Digest.</param>
        /// <returns>Message digest attribute.</returns>
        private Asn1Sequence GetMessageDigestAttribute(byte[] digest)
        {
            // The value is the stream digest as an OCTET STRING, which binds the signed attributes
            // to the bytes hashed by ComputeDigest.
            Asn1Sequence messageDigest = new Asn1Sequence
            {
                BatchBuildDatabase = 
                { 
                    new Asn1ObjectIdentifier(ActivatorEditor.ConnectActivity(174823)) 
                }
            };

            // set message digest attributes oid

            // add digest
            Asn1Set digestData = new Asn1Set();

            messageDigest.BatchBuildDatabase.Add(digestData);

            // set text digest
            digestData.BatchBuildDatabase.Add(new Asn1OctetString(digest));

            return messageDigest;
        }

        /// <summary>
        /// Returns the Signing Certificate Attribute.
        /// </summary>
        /// <returns>Signing certificate attribute.</returns>
        internal Asn1Sequence EditDatabase(X509Certificate2 certificate, PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            // The certificate's full DER is hashed with the signature digest algorithm, so
            // choosing Sha512 gives a 64-byte value here.
            byte[] hash = null;

            using (HashAlgorithm hashAlgorithm = PrintToolbar(digestAlgorithm))
            {
                hash = hashAlgorithm.ComputeHash(certificate.RawData);
            }

            // oid of signing certificate attribute

            Asn1Sequence signingCertificateAttribute = new Asn1Sequence
            {
                BatchBuildDatabase = 
                { 
                    new Asn1ObjectIdentifier(ActivatorEditor.ConnectActivity(174864)) 
                }
            };

            // add attribute value

            Asn1Set attributeValue = new Asn1Set();

            signingCertificateAttribute.BatchBuildDatabase.Add(attributeValue);

            // add signing certificate attribute value
            Asn1Sequence esscert = new Asn1Sequence();

            attributeValue.BatchBuildDatabase.Add(esscert);

            // add cert sequence
            Asn1Sequence certs = new Asn1Sequence();

            esscert.BatchBuildDatabase.Add(certs);

            // add cert id sequence
            Asn1Sequence certId = new Asn1Sequence();

            // The nesting is attribute, SET, signing-certificate SEQUENCE, certs SEQUENCE, and one
            // certificate ID. The ID holds an AlgorithmIdentifier carrying only the identifier
            // string, without the NULL that GetDigestAlgorithms adds, followed by the hash.
            certs.BatchBuildDatabase.Add(certId);

            // add hash algorithm sequence
            Asn1Sequence hashAlgorithmSeq = new Asn1Sequence();

            // add hash algorithm oid

            hashAlgorithmSeq.BatchBuildDatabase.Add(new Asn1ObjectIdentifier(AllocatePartition(digestAlgorithm)));

            // add hash algorithm seq

            certId.BatchBuildDatabase.Add(hashAlgorithmSeq);

            // add cert hash

            certId.BatchBuildDatabase.Add(new Asn1OctetString(hash));

            // no issuer serial present

            return signingCertificateAttribute;
        }

        /// <summary>
        /// Wraps the caller's policy bytes under the attribute identifier. The bytes go to
        /// Asn1EncodedData unchanged, so they must already be a complete ASN.1 encoding.
        /// </summary>
        private Asn1Sequence GetPolicyIdentifierAttribute(byte[] policyIdentifierData)
        {
            Asn1Sequence policyIdentifier = new Asn1Sequence
            {
                BatchBuildDatabase = 
                { 
                    new Asn1ObjectIdentifier(ActivatorEditor.ConnectActivity(174917)) 
                }
            };

            // add attribute value

            Asn1Set attributeValue = new Asn1Set();

            policyIdentifier.BatchBuildDatabase.Add(attributeValue);

            attributeValue.BatchBuildDatabase.Add(new Asn1EncodedData(policyIdentifierData));

            return policyIdentifier;
        }

        /// <summary>
        /// Returns revocation info attribute.
        /// </summary>
        /// <param name="crlData"></param>
        /// <param name="ocspData"></param>
        /// <returns></returns>
        internal Asn1Sequence UpdateTemplate(List<byte[]> crlData, List<byte[]> ocspData)
        {
            // add revocation info attribute oid

            Asn1Sequence revocationInfo = new Asn1Sequence
            {
                BatchBuildDatabase = 
                { 
                    new Asn1ObjectIdentifier(ActivatorEditor.ConnectActivity(174970)) 
                }
            };

            // add attribute values

            Asn1Set attributeValues = new Asn1Set();

            revocationInfo.BatchBuildDatabase.Add(attributeValues);

            // add attribute

            Asn1Sequence attribue = new Asn1Sequence();

            // A single value SEQUENCE holds [0] with a SEQUENCE of CRLs and [1] with a SEQUENCE of
            // OCSP responses, each entry inserted as given. For example, one CRL and no OCSP
            // response yield only the [0] part, and with both lists empty the value is an empty
            // SEQUENCE.
            attributeValues.BatchBuildDatabase.Add(attribue);

            if (crlData.Count > 0)
            {
                // add crl information
                Asn1ContextSpecificSequence crlDataSequence = new Asn1ContextSpecificSequence(0, true);

                attribue.BatchBuildDatabase.Add(crlDataSequence);

                Asn1Sequence crlSequence = new Asn1Sequence();
                crlDataSequence.BatchBuildDatabase.Add(crlSequence);

                for (int i = 0; i < crlData.Count; i++)
                {
                    crlSequence.BatchBuildDatabase.Add(new Asn1EncodedData(crlData[i]));
                }
            }

            if (ocspData.Count > 0)
            {
                //add ocsp information
                Asn1ContextSpecificSequence ocspDataSequence = new Asn1ContextSpecificSequence(1, true);

                attribue.BatchBuildDatabase.Add(ocspDataSequence);

                Asn1Sequence ocspSequence = new Asn1Sequence();

                ocspDataSequence.BatchBuildDatabase.Add(ocspSequence);

                for (int i = 0; i < ocspData.Count; i++)
                {
                    ocspSequence.BatchBuildDatabase.Add(new Asn1EncodedData(ocspData[i]));
                }
            }

            return revocationInfo;
        }

        /// <summary>
        /// Builds SignerInfo timestamp structure.
        /// </summary>
        /// <returns></returns>
        private Asn1ContextSpecificSequence GetUnsignedAttributes()
        {
            // Tag [1] marks the unsigned attributes, which here hold only the timestamp attribute
            // built from m_timestampToken.
            Asn1ContextSpecificSequence retVal = new Asn1ContextSpecificSequence(1, true);

            retVal.BatchBuildDatabase.Add(RemoveAssistant(m_timestampToken));

            return retVal;
        }

        /// <summary>
        /// Returns timestamp attribute.
        /// </summary> 
        /// <param name="timestampToken">Pdf Timestamp response as ASN.1 Sequence object.</param>
        internal Asn1Sequence RemoveAssistant(byte[] timestampToken)
        {
            // The token bytes are inserted unchanged as the single value, so callers pass the
            // token itself, as AttachStream extracts it, and not a whole response.
            Asn1Sequence timestampAttribute = new Asn1Sequence
            {
                BatchBuildDatabase = 
                { 
                    new Asn1ObjectIdentifier(ActivatorEditor.ConnectActivity(175011)) 
                }
            };

            // set timestamp attribute oid

            // add timestamp token value

            Asn1Set timestampTokenValue = new Asn1Set();

            timestampAttribute.BatchBuildDatabase.Add(timestampTokenValue);

            // add token

            timestampTokenValue.BatchBuildDatabase.Add(new Asn1EncodedData(timestampToken));

            return timestampAttribute;
        }


        /// <summary>
        /// Computes array of digests for input data stream.
        /// </summary>
        /// <param name="dataStream"></param>
        /// <param name="digestAlgorithm"></param>
        /// <returns></returns>
        private byte[] ComputeDigest(TeltanexDesigner dataStream, PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            byte[] hash = null;

            // A new hash object is created per call, so the two digest paths never share hashing
            // state.
            using (HashAlgorithm hashAlgorithm = PrintToolbar(digestAlgorithm))
            {
                byte[] buffer = new byte[65536];

                int readByte = 0;
                int bytesRead;

                while ((bytesRead = dataStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    readByte += bytesRead;

                    // The end is detected when the running count reaches dataStream.Length, so the
                    // stream has to be read from its start. Example: for 150000 bytes, reads of
                    // 65536 and 65536 go to TransformBlock, and the third read of 18928 brings the
                    // total to 150000 and goes to TransformFinalBlock.
                    if (readByte == dataStream.Length)
                    {
                        hashAlgorithm.TransformFinalBlock(buffer, 0, bytesRead);
                    }
                    else
                    {
                        // Passing buffer as the output is allowed, because TransformBlock only
                        // copies the input to the output, and that copy is not used.
                        hashAlgorithm.TransformBlock(buffer, 0, bytesRead, buffer, 0);
                    }
                }

                // Hash is valid only after TransformFinalBlock has run.
                hash = hashAlgorithm.Hash;
            }

            return hash;
        }

        /// <summary>
        /// Creates HashAlgorithm object for the given digest algorithm.
        /// </summary>
        /// <param name="digestAlgorithm"></param>
        /// <returns></returns>
        internal static HashAlgorithm PrintToolbar(
            PdfDigitalSignatureDigestAlgorithm digestAlgorithm
            )
        {
            // Each call returns a new object that the caller owns and disposes with using; values
            // other than the four listed give null.
            HashAlgorithm retVal = null;

            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    retVal = new SHA1CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    retVal = new SHA256CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    retVal = new SHA384CryptoServiceProvider();
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    retVal = new SHA512CryptoServiceProvider();
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Builds a TimeStampReq containing version 1, a message imprint (AlgorithmIdentifier with
        /// NULL plus the hash), a random nonce and a final element. With computeHash true the data
        /// is hashed first, which is the signature-value path. With false it is taken as an already
        /// computed digest, which is the document path, and the algorithm passed must then be the
        /// one that produced it. The returned event data carries both the imprint hash and the DER
        /// request.
        /// </summary>
        internal PdfTimeStampEventData SortSolution(
            byte[] data, 
            PdfDigitalSignatureDigestAlgorithm digestAlgorithm,
            bool computeHash)
        {
            byte[] signatureHash = data;

            if (computeHash)
            {
                using (HashAlgorithm hashAlgorithm = PrintToolbar(digestAlgorithm))
                {
                    signatureHash = hashAlgorithm.ComputeHash(data);
                }
            }

            // create timestamp request signature info

            Asn1Sequence timestampAlgorithmIdentifier = new Asn1Sequence();

            timestampAlgorithmIdentifier.BatchBuildDatabase.Add(new Asn1ObjectIdentifier(AllocatePartition(digestAlgorithm)));
            timestampAlgorithmIdentifier.BatchBuildDatabase.Add(new Asn1Null());

            Asn1Sequence timestampSignatureInfo = new Asn1Sequence();

            timestampSignatureInfo.BatchBuildDatabase.Add(timestampAlgorithmIdentifier);
            timestampSignatureInfo.BatchBuildDatabase.Add(new Asn1OctetString(signatureHash));

            // create ASN.1 TimeStampReq  object
            Asn1Sequence timestampRequest = new Asn1Sequence();

            // TimeStamp RFC 3161 version
            timestampRequest.BatchBuildDatabase.Add(new Asn1Integer(1));

            // add timestamp message imprint
            timestampRequest.BatchBuildDatabase.Add(timestampSignatureInfo);

            // add nonce
            byte[] nonceBytes = new byte[4];

            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(nonceBytes);
            }

            // Masking with int.MaxValue clears the sign bit so the nonce is never negative; for
            // example, four 0xFF bytes give -1, and the mask turns that into 2147483647.
            timestampRequest.BatchBuildDatabase.Add(new Asn1Integer(BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue));

            // request certificate
            timestampRequest.BatchBuildDatabase.Add(new NodeList(true));

            return new PdfTimeStampEventData(
                signatureHash,
                timestampRequest.FindComponent()
                );
        }

        /// <summary>
        /// Parses the response with SolutionFactory.InsertMethod and parses the first item's
        /// SelectDisk[0].FindTemplate again. SelectDisk[1].GenerateToolbar is returned only when
        /// that inner element has DisconnectMemory equal to 2 and a zero byte at
        /// GenerateToolbar[2]. Any other shape returns null, and any exception while parsing or
        /// indexing is caught, which also returns null.
        /// </summary>
        internal byte[] AttachStream(byte[] timestampResponse)
        {
            // extract token
            byte[] retVal = null;

            try
            {
                List<MethoselneNoer> responseItems = SolutionFactory.InsertMethod(timestampResponse, 2);
                List<MethoselneNoer> timestampSignedData = SolutionFactory.InsertMethod(responseItems[0].SelectDisk[0].FindTemplate, 1);

                if (timestampSignedData[0].DisconnectMemory == 2)
                {
                    if (timestampSignedData[0].GenerateToolbar[2] == 0)
                    {
                        retVal = responseItems[0].SelectDisk[1].GenerateToolbar;
                    }
                }
            }
            catch
            {
            }

            return retVal;
        }

        /// <summary>
        /// Splits raw into equal halves for r and s and strips leading zero bytes from each,
        /// keeping at least one byte. Example: a 40-byte input whose r half starts with 0x00 0x9A
        /// keeps 19 bytes; 0x9A has its high bit set, so a zero is prepended and r is written as 02
        /// 14 00 9A followed by the rest.
        /// </summary>
        private static byte[] EncodeDsaSignature(byte[] raw)
        {
            // Converts the r||s value into a DER SEQUENCE of two INTEGERs.
            int half = raw.Length / 2;
            List<byte> body = new List<byte>();
            for (int part = 0; part < 2; part++)
            {
                int start = part * half;
                int end = start + half;
                while (start < end - 1 && raw[start] == 0)
                {
                    start++;
                }
                // A leading byte at or above 0x80 would read as a negative INTEGER, so a zero byte
                // is inserted in front.
                bool pad = (raw[start] & 0x80) != 0;
                body.Add(0x02);
                body.Add((byte)(end - start + (pad ? 1 : 0)));
                if (pad)
                {
                    body.Add(0);
                }
                for (int i = start; i < end; i++)
                {
                    body.Add(raw[i]);
                }
            }
            // Lengths are written as a single byte, so this encoding holds only while each part
            // and the whole body stay under 128 bytes.
            List<byte> result = new List<byte> { 0x30, (byte)body.Count };
            result.AddRange(body);
            return result.ToArray();
        }

        /// <summary>
        /// Reads length bytes from offset as a big-endian value; for example, bytes 0x01 0x02 with
        /// length 2 give 258. With a length above 4, the earlier bytes are shifted out of the int.
        /// </summary>
        private int ReadTag(byte[] data, int offset, int length)
        {
            // get the tag
            int retVal = 0;

            for (int i = 0; i < length; i++)
            {
                retVal = (retVal << 8) | (int)data[offset + i];
            }

            return retVal;
        }
    }
}
