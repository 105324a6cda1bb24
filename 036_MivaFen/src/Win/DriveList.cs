/*
 * Builds a CMS SignedData structure for a PDF signature from a data stream, a signing certificate
 * and optional revocation data and timestamps. UncheckConfig must run first. It copies settings
 * from a PdfCmsDigitalSignature, hashes the data, signs the DER-encoded signed attributes with the
 * certificate's key or through the OnComputeSignature callback, and can also fetch a timestamp
 * over the resulting signature value. BatchBuildWindow then assembles ContentInfo, SignedData, the
 * certificate list and one SignerInfo from the stored fields. It rebuilds the signed attributes
 * from those same fields, so they match the bytes that were signed. TestEditor runs a separate
 * timestamp-only path, and HideMethod and TestPage build RFC 3161 requests and pull tokens out of
 * responses.
 */
using System;
using System.Collections.Generic;

using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Win
{
    class DriveList
    {
        /// <summary>
        /// Signing certificate. Its private key signs, its issuer and serial number identify the
        /// signer, and its raw bytes are hashed into the signing-certificate attribute.
        /// </summary>
        private System.Security.Cryptography.X509Certificates.X509Certificate2 m_cCert;
        /// <summary>
        /// Certificates written, in list order, into the SignedData certificates field.
        /// BatchBuildWindow reads this list, so UncheckConfig must have set it first.
        /// </summary>
        private List<System.Security.Cryptography.X509Certificates.X509Certificate2> m_lCerts;
        private PdfDigitalSignatureDigestAlgorithm m_oSignDigestAlg;
        /// <summary>
        /// Pre-encoded signature policy value. When null, CreateSignedAttributes leaves the policy
        /// attribute out.
        /// </summary>
        private byte[] m_oSignPolicyOidAsn1;

        /// <summary>
        /// Stream whose content is hashed by ComputeDataDigest. The signature covers this content
        /// only through the message-digest attribute.
        /// </summary>
        private ServerType m_oDataToSign;
        /// <summary>
        /// Holds the digest of m_oDataToSign rather than a signature value; it becomes the
        /// message-digest attribute. TestEditor overwrites it using its own digest algorithm.
        /// </summary>
        private byte[] m_vSignature;
        /// <summary>
        /// Holds the signature value computed over the signed attributes. When it is null,
        /// BatchBuildWindow returns null and no signature timestamp is requested.
        /// </summary>
        private byte[] m_vSigningTime;
        private List<byte[]> m_lOcspResponses;
        private List<byte[]> m_lCrls;
        /// <summary>
        /// Timestamp token. When set, it is placed in the unsigned attributes of the SignerInfo.
        /// </summary>
        private byte[] m_vTimeStamp;

        internal DriveList(ServerType dataToSign)
        {
            m_oDataToSign = dataToSign;
        }

        /// <summary>
        /// Copies every setting from cmsSignature into fields and computes both the data digest and
        /// the signature value. The order matters: the digest must exist before the signed
        /// attributes that embed it are built and signed.
        /// </summary>
        internal void UncheckConfig(PdfCmsDigitalSignature cmsSignature)
        {
            m_cCert = cmsSignature.Certificate;
            // crls and ocspResponses are later read through Count, so a null list from
            // cmsSignature would fail in CreateSignedAttributes.
            m_lCerts = cmsSignature.UnregisterPartition(false);
            m_oSignDigestAlg = cmsSignature.SignatureDigestAlgorithm;
            m_oSignPolicyOidAsn1 = cmsSignature.SignaturePolicyIdentifier;
            m_lOcspResponses = cmsSignature.OcspInformation;
            m_lCrls = cmsSignature.CrlInformation;

            m_vSignature = ComputeDataDigest(m_oDataToSign, m_oSignDigestAlg);

            Asn1ContextSpecificSequence signedAttributes = CreateSignedAttributes(m_vSignature, m_lCrls, m_lOcspResponses, m_oSignPolicyOidAsn1);

            // CMS computes the signature over the signed attributes encoded with a SET tag, not
            // the [0] tag they carry inside SignerInfo. So the children are moved into a fresh
            // Asn1Set purely for encoding.
            Asn1Set signedAttributesSet = new Asn1Set();

            for (int i = 0; i < signedAttributes.TestEditor.Count; i++)
            {
                signedAttributesSet.TestEditor.Add(signedAttributes.TestEditor[i]);
            }

            byte[] derSignedAttributes = signedAttributesSet.QuoteRegistry();

            // With no callback, the certificate's private key signs locally. Otherwise the handler
            // receives the data digest and the DER attributes and must supply the signature bytes.
            if (cmsSignature.OnComputeSignature == null)
            {
                using (System.Security.Cryptography.HashAlgorithm hashAlgo = ExitContext(m_oSignDigestAlg))
                {
                    // The signature is computed over the hash of the DER signed attributes, not
                    // over the document data.
                    byte[] hash = hashAlgo.ComputeHash(derSignedAttributes);
                    string algoOid = InsertDisk(m_oSignDigestAlg);
                    System.Security.Cryptography.AsymmetricAlgorithm privateKey = m_cCert.PrivateKey;

                    System.Security.Cryptography.RSACryptoServiceProvider rsaPrivateKey = privateKey as System.Security.Cryptography.RSACryptoServiceProvider;

                    // An exportable RSA key is copied into a temporary provider with
                    // PersistKeyInCsp false, so the copy is not kept in a key container once
                    // disposed. SignHash receives the digest identifier string from InsertDisk.
                    if(rsaPrivateKey != null && rsaPrivateKey.CspKeyContainerInfo.Exportable)
                    {
                        using(System.Security.Cryptography.RSACryptoServiceProvider tempKey = new System.Security.Cryptography.RSACryptoServiceProvider())
                        {
                            tempKey.PersistKeyInCsp = false;
                            tempKey.ImportParameters(rsaPrivateKey.ExportParameters(true));
                            m_vSigningTime = tempKey.SignHash(hash, algoOid);
                        }
                    }
                    else
                    {
                        System.Security.Cryptography.DSACryptoServiceProvider dsaPrivateKey = privateKey as System.Security.Cryptography.DSACryptoServiceProvider;

                        // The DSA case repeats the RSA copy-and-sign approach, using the same hash
                        // and the same digest identifier string.
                        if(dsaPrivateKey != null && dsaPrivateKey.CspKeyContainerInfo.Exportable)
                        {
                            using (System.Security.Cryptography.DSACryptoServiceProvider tempKey = new System.Security.Cryptography.DSACryptoServiceProvider())
                            {
                                tempKey.PersistKeyInCsp = false;
                                tempKey.ImportParameters(dsaPrivateKey.ExportParameters(true));
                                m_vSigningTime = tempKey.SignHash(hash, algoOid);
                            }
                        }
                        else
                        {
                            // Non-exportable keys are used in place through an RSA PKCS#1
                            // formatter. The formatter needs its hash algorithm named explicitly
                            // before CreateSignature.
                            System.Security.Cryptography.RSAPKCS1SignatureFormatter formatter = new System.Security.Cryptography.RSAPKCS1SignatureFormatter(privateKey);

                            switch (m_oSignDigestAlg)
                            {
                                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                                    {
                                        formatter.SetHashAlgorithm(TreeNodeStream.RebuildEmulator(174693));
                                        break;
                                    }

                                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                                    {
                                        formatter.SetHashAlgorithm(TreeNodeStream.RebuildEmulator(174702));
                                        break;
                                    }

                                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                                    {
                                        formatter.SetHashAlgorithm(TreeNodeStream.RebuildEmulator(174715));
                                        break;
                                    }

                                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                                    {
                                        formatter.SetHashAlgorithm(TreeNodeStream.RebuildEmulator(174728));
                                        break;
                                    }
                            }

                            m_vSigningTime = formatter.CreateSignature(hash);
                        }
                    }
                }
            }
            else
            {
                PdfComputeSignatureEventData eventData = new PdfComputeSignatureEventData(m_vSignature, derSignedAttributes);
                cmsSignature.OnComputeSignature.Invoke(cmsSignature, eventData);
                // If the handler leaves Signature null, m_vSigningTime stays null. In that case no
                // timestamp is requested and BatchBuildWindow later returns null.
                m_vSigningTime = eventData.Signature;
            }
            
            // Requests a timestamp over the signature value itself. HideMethod is told to hash it
            // with TimestampDigestAlgorithm, which can differ from the signing digest.
            if(cmsSignature.OnSignatureTimestampNeeded != null && m_vSigningTime != null)
            {
                PdfTimeStampEventData eventData = HideMethod(m_vSigningTime, cmsSignature.TimestampDigestAlgorithm, true);
                cmsSignature.OnSignatureTimestampNeeded(eventData);

                // A handler may return a ready token or a raw response. The response is parsed
                // only when no token was given.
                m_vTimeStamp = eventData.TimeStampToken;

                if(m_vTimeStamp == null && eventData.TimeStampResponse != null)
                {
                    m_vTimeStamp = TestPage(eventData.TimeStampResponse);
                }
            }
        }

        /// <summary>
        /// Produces a timestamp token for the data itself, independent of UncheckConfig. The data
        /// is hashed with digestAlgorithm, and that hash is the message imprint as-is (hashData
        /// false). It returns the token or null, including when timestampNeeded is null.
        /// </summary>
        internal byte[] TestEditor(PdfDigitalSignatureDigestAlgorithm digestAlgorithm, SignatureTimestampNeeded timestampNeeded)
        {
            if (timestampNeeded != null)
            {
                // This overwrites the data digest field, so any later BatchBuildWindow would embed
                // this digest in the message-digest attribute.
                m_vSignature = ComputeDataDigest(m_oDataToSign, digestAlgorithm);
                PdfTimeStampEventData eventData = HideMethod(m_vSignature, digestAlgorithm, false);
                timestampNeeded.Invoke(eventData);
                m_vTimeStamp = eventData.TimeStampToken;

                if(m_vTimeStamp == null)
                {
                    if(eventData.TimeStampResponse != null)
                    {
                        m_vTimeStamp = TestPage(eventData.TimeStampResponse);
                    }
                }
            }

            return m_vTimeStamp;
        }

        /// <summary>
        /// Assembles the final encoded ContentInfo from fields set by UncheckConfig. It returns
        /// null when no signature value exists.
        /// </summary>
        internal byte[] BatchBuildWindow()
        {
            if (m_vSigningTime == null)
            {
                return null;
            }

            Asn1Sequence signature = new Asn1Sequence();
            signature.TestEditor.Add(new Asn1ObjectIdentifier(TreeNodeStream.RebuildEmulator(174392)));

            // Explicit [0] wrapper holding the SignedData content. The sequence below holds its
            // version 1 and the fields that follow in order.
            Asn1ContextSpecificSequence signedData = new Asn1ContextSpecificSequence(0, true);
            signature.TestEditor.Add(signedData);

            Asn1Sequence certificatesContent = new Asn1Sequence();
            signedData.TestEditor.Add(certificatesContent);
            certificatesContent.TestEditor.Add(new Asn1Integer(1));

            certificatesContent.TestEditor.Add(CreateDigestAlgorithms());

            Asn1Sequence digestAlgorithms = new Asn1Sequence();
            // Encapsulated content info carrying only a type identifier and no content. The same
            // identifier is used as the content-type attribute value.
            digestAlgorithms.TestEditor.Add(new Asn1ObjectIdentifier(TreeNodeStream.RebuildEmulator(174741)));
            certificatesContent.TestEditor.Add(digestAlgorithms);

            Asn1ContextSpecificSequence certificates = new Asn1ContextSpecificSequence(0, true);
            certificatesContent.TestEditor.Add(certificates);

            for (int i = 0; i < m_lCerts.Count; i++)
            {
                // Each certificate's raw DER is inserted as pre-encoded data, not re-encoded.
                certificates.TestEditor.Add(new Asn1EncodedData(m_lCerts[i].RawData));
            }

            Asn1Set signersContainer = new Asn1Set();

            certificatesContent.TestEditor.Add(signersContainer);

            // Exactly one signer is written into the signer set.
            signersContainer.TestEditor.Add(CreateSignerInfo());

            return signature.QuoteRegistry();
        }

        /// <summary>
        /// Builds a one-element SET holding the signing digest algorithm identifier with a NULL
        /// parameter. CreateSignerInfo reuses its single element.
        /// </summary>
        private Asn1Set CreateDigestAlgorithms()
        {
            Asn1Set signersContainer = new Asn1Set();
            Asn1Sequence digestAlg = new Asn1Sequence();
            string digestAlgOid = InsertDisk(m_oSignDigestAlg);
            digestAlg.TestEditor.Add(new Asn1ObjectIdentifier(digestAlgOid));
            digestAlg.TestEditor.Add(new Asn1Null());
            signersContainer.TestEditor.Add(digestAlg);
            return signersContainer;
        }

        /// <summary>
        /// Maps the digest algorithm to the identifier string used by SignHash and by every
        /// AlgorithmIdentifier here. Values outside the four cases fall through to the initial
        /// value.
        /// </summary>
        internal static string InsertDisk(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            string oid = "";

            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    {
                        oid = TreeNodeStream.RebuildEmulator(174433);
                        break;
                    }

                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    {
                        oid = TreeNodeStream.RebuildEmulator(174460);
                        break;
                    }

                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    {
                        oid = TreeNodeStream.RebuildEmulator(174505);
                        break;
                    }

                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    {
                        oid = TreeNodeStream.RebuildEmulator(174550);
                        break;
                    }
            }

            return oid;
        }

        /// <summary>
        /// Builds the SignerInfo in field order: version 1, issuer and serial number, digest
        /// algorithm, signed attributes, signature algorithm, signature value, then optional
        /// unsigned attributes.
        /// </summary>
        private Asn1Sequence CreateSignerInfo()
        {
            Asn1Sequence signerInfo = new Asn1Sequence();
            signerInfo.TestEditor.Add(new Asn1Integer(1));

            Asn1Sequence signerId = new Asn1Sequence();
            signerInfo.TestEditor.Add(signerId);

            // The issuer name goes in as its raw DER so it matches the certificate byte for byte.
            signerId.TestEditor.Add(new Asn1EncodedData(m_cCert.IssuerName.RawData));
            signerId.TestEditor.Add(new Asn1Integer(m_cCert.SerialNumber));

            Asn1Set digestAlgorithms = CreateDigestAlgorithms();

            signerInfo.TestEditor.Add(digestAlgorithms.TestEditor[0]);

            // The signed attributes are rebuilt from the same fields used when signing in
            // UncheckConfig. Changing any of those fields, or the attribute order, between the two
            // calls makes the embedded attributes differ from the signed bytes.
            signerInfo.TestEditor.Add(CreateSignedAttributes(m_vSignature, m_lCrls, m_lOcspResponses, m_oSignPolicyOidAsn1));

            Asn1Sequence digEncAlg = new Asn1Sequence();
            // The signature algorithm is taken from the certificate's public key algorithm
            // identifier, followed by a NULL parameter.
            digEncAlg.TestEditor.Add(new Asn1ObjectIdentifier(m_cCert.PublicKey.Oid.Value));
            digEncAlg.TestEditor.Add(new Asn1Null());
            signerInfo.TestEditor.Add(digEncAlg);

            signerInfo.TestEditor.Add(new Asn1OctetString(m_vSigningTime));

            // Unsigned attributes are written only when a timestamp token was obtained.
            if (m_vTimeStamp != null)
            {
                signerInfo.TestEditor.Add(CreateUnsignedAttributes());
            }

            return signerInfo;
        }

        /// <summary>
        /// Builds the [0] signed attributes in a fixed order: content type, message digest and
        /// signing certificate, then the policy when present and revocation values when either list
        /// is non-empty. crls and ocspResponses must not be null.
        /// </summary>
        private Asn1ContextSpecificSequence CreateSignedAttributes(byte[] digest, List<byte[]> crls, List<byte[]> ocspResponses, byte[] signaturePolicy)
        {
            Asn1ContextSpecificSequence signedAttributes = new Asn1ContextSpecificSequence(0, true);
            signedAttributes.TestEditor.Add(CreateContentTypeAttribute());
            signedAttributes.TestEditor.Add(CreateMessageDigestAttribute(digest));
            // The certificate hash uses the signing digest algorithm, not a separate one.
            signedAttributes.TestEditor.Add(SaveToolbox(m_cCert, m_oSignDigestAlg));

            if (signaturePolicy != null)
            {
                signedAttributes.TestEditor.Add(CreateSignaturePolicyAttribute(signaturePolicy));
            }

            if (crls.Count > 0 || ocspResponses.Count > 0)
            {
                signedAttributes.TestEditor.Add(ToggleRegistry(crls, ocspResponses));
            }

            return signedAttributes;
        }

        private Asn1Sequence CreateContentTypeAttribute()
        {
            Asn1Sequence contentTypeAttr = new Asn1Sequence();
            contentTypeAttr.TestEditor.Add(new Asn1ObjectIdentifier(TreeNodeStream.RebuildEmulator(174782)));

            Asn1Set contentType = new Asn1Set();
            contentType.TestEditor.Add(new Asn1ObjectIdentifier(TreeNodeStream.RebuildEmulator(174741)));
            contentTypeAttr.TestEditor.Add(contentType);
            return contentTypeAttr;
        }

        /// <summary>
        /// Wraps the data digest as the single OCTET STRING value of the message-digest attribute.
        /// </summary>
        private Asn1Sequence CreateMessageDigestAttribute(byte[] digest)
        {
            Asn1Sequence messageDigestAttr = new Asn1Sequence();
            messageDigestAttr.TestEditor.Add(new Asn1ObjectIdentifier(TreeNodeStream.RebuildEmulator(174823)));

            Asn1Set messageDigest = new Asn1Set();
            messageDigest.TestEditor.Add(new Asn1OctetString(digest));

            messageDigestAttr.TestEditor.Add(messageDigest);

            return messageDigestAttr;
        }

        /// <summary>
        /// ESSCertIDv2 carries the hash algorithm with no NULL parameter and the certificate hash,
        /// nested as set, sequence, sequence, sequence.
        /// </summary>
        internal Asn1Sequence SaveToolbox(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            // The certificate is hashed over its full raw DER bytes.
            byte[] vSigningCertHash = null;

            using (System.Security.Cryptography.HashAlgorithm hashAlgo = ExitContext(digestAlgorithm))
            {
                vSigningCertHash = hashAlgo.ComputeHash(certificate.RawData);
            }

            Asn1Sequence signingCertAttr = new Asn1Sequence();
            signingCertAttr.TestEditor.Add(new Asn1ObjectIdentifier(TreeNodeStream.RebuildEmulator(174864)));

            Asn1Set signingCertAttrValue = new Asn1Set();
            signingCertAttr.TestEditor.Add(signingCertAttrValue);

            Asn1Sequence essCertIdv2Container = new Asn1Sequence();
            signingCertAttrValue.TestEditor.Add(essCertIdv2Container);

            Asn1Sequence essCertIdv2List = new Asn1Sequence();
            essCertIdv2Container.TestEditor.Add(essCertIdv2List);

            Asn1Sequence essCertIdv2 = new Asn1Sequence();
            essCertIdv2List.TestEditor.Add(essCertIdv2);

            Asn1Sequence hashAlgorithm = new Asn1Sequence();
            hashAlgorithm.TestEditor.Add(new Asn1ObjectIdentifier(InsertDisk(digestAlgorithm)));
            essCertIdv2.TestEditor.Add(hashAlgorithm);
            essCertIdv2.TestEditor.Add(new Asn1OctetString(vSigningCertHash));

            return signingCertAttr;
        }

        /// <summary>
        /// Wraps the pre-encoded policy bytes unchanged as the single value of the policy
        /// attribute.
        /// </summary>
        private Asn1Sequence CreateSignaturePolicyAttribute(byte[] signaturePolicy)
        {
            Asn1Sequence rcafm = new Asn1Sequence();
            rcafm.TestEditor.Add(new Asn1ObjectIdentifier(TreeNodeStream.RebuildEmulator(174917)));
            Asn1Set rcfe = new Asn1Set();
            rcfe.TestEditor.Add(new Asn1EncodedData(signaturePolicy));
            rcafm.TestEditor.Add(rcfe);
            return rcafm;
        }

        /// <summary>
        /// Builds a revocation-values attribute containing one sequence. CRLs go under [0] and OCSP
        /// responses under [1], each only when its list is non-empty, so two empty lists give an
        /// empty inner sequence.
        /// </summary>
        internal Asn1Sequence ToggleRegistry(List<byte[]> crlList, List<byte[]> ocspList)
        {
            Asn1Sequence revocationValues = new Asn1Sequence();
            revocationValues.TestEditor.Add(new Asn1ObjectIdentifier(TreeNodeStream.RebuildEmulator(174970)));
            Asn1Set revVals = new Asn1Set();
            revocationValues.TestEditor.Add(revVals);
            Asn1Sequence rvs = new Asn1Sequence();
            revVals.TestEditor.Add(rvs);

            if (crlList.Count > 0)
            {
                Asn1ContextSpecificSequence crlVals = new Asn1ContextSpecificSequence(0, true);
                rvs.TestEditor.Add(crlVals);
                Asn1Sequence crls = new Asn1Sequence();
                crlVals.TestEditor.Add(crls);
                for (int i = 0; i < crlList.Count; i++)
                {
                    // Each CRL and OCSP entry is inserted as pre-encoded bytes, kept in list
                    // order.
                    crls.TestEditor.Add(new Asn1EncodedData(crlList[i]));
                }
            }
            if (ocspList.Count > 0)
            {
                Asn1ContextSpecificSequence ocspVals = new Asn1ContextSpecificSequence(1, true);
                rvs.TestEditor.Add(ocspVals);

                Asn1Sequence ocsps = new Asn1Sequence();
                ocspVals.TestEditor.Add(ocsps);

                for (int i = 0; i < ocspList.Count; i++)
                {
                    ocsps.TestEditor.Add(new Asn1EncodedData(ocspList[i]));
                }
            }

            return revocationValues;
        }

        /// <summary>
        /// Wraps the timestamp attribute in the [1] tag that SignerInfo uses for unsigned
        /// attributes. m_vTimeStamp must be non-null.
        /// </summary>
        private Asn1ContextSpecificSequence CreateUnsignedAttributes()
        {
            Asn1ContextSpecificSequence unsignedAttributes = new Asn1ContextSpecificSequence(1, true);
            unsignedAttributes.TestEditor.Add(CloseMemory(m_vTimeStamp));
            return unsignedAttributes;
        }

        /// <summary>
        /// Builds the timestamp-token attribute with the token bytes inserted unchanged as its
        /// single value.
        /// </summary>
        internal Asn1Sequence CloseMemory(byte[] timeStampToken)
        {
            Asn1Sequence signatureTimeStampTokenAttr = new Asn1Sequence();
            signatureTimeStampTokenAttr.TestEditor.Add(new Asn1ObjectIdentifier(TreeNodeStream.RebuildEmulator(175011)));

            Asn1Set signatureTimeStampToken = new Asn1Set();
            signatureTimeStampToken.TestEditor.Add(new Asn1EncodedData(timeStampToken));
            signatureTimeStampTokenAttr.TestEditor.Add(signatureTimeStampToken);

            return signatureTimeStampTokenAttr;
        }

        /// <summary>
        /// Hashes data in 64 KiB chunks, finishing the hash when the running total reaches
        /// data.Length. For example, 100000 bytes gives one TransformBlock of 65536 and then a
        /// final block of 34464. The total only matches if reading starts at the beginning.
        /// </summary>
        private byte[] ComputeDataDigest(ServerType data, PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            byte[] hash = null;
            using (System.Security.Cryptography.HashAlgorithm hashAlgo = ExitContext(digestAlgorithm))
            { 
                byte[] buff = new byte[65536];
                int totalRead = 0;
                int read = 0;

                while ((read = data.Read(buff, 0, buff.Length)) > 0)
                {
                    totalRead += read;

                    if (totalRead == data.Length)
                    {
                        hashAlgo.TransformFinalBlock(buff, 0, read);
                    }
                    else
                    {
                        hashAlgo.TransformBlock(buff, 0, read, buff, 0);
                    }
                }

                // Hash is read only after TransformFinalBlock has run, which requires the total
                // bytes read to equal data.Length.
                hash = hashAlgo.Hash;
            }
            return hash;
        }

        /// <summary>
        /// Creates a provider for the digest algorithm, or returns null for any other value. The
        /// caller owns the instance, and every caller here disposes it with using.
        /// </summary>
        internal static System.Security.Cryptography.HashAlgorithm ExitContext(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            System.Security.Cryptography.HashAlgorithm hashAlgo = null;

            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    {
                        hashAlgo = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                        break;
                    }

                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    {
                        hashAlgo = new System.Security.Cryptography.SHA256CryptoServiceProvider();
                        break;
                    }

                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    {
                        hashAlgo = new System.Security.Cryptography.SHA384CryptoServiceProvider();
                        break;
                    }

                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    {
                        hashAlgo = new System.Security.Cryptography.SHA512CryptoServiceProvider();
                        break;
                    }
            }

            return hashAlgo;
        }

        /// <summary>
        /// Builds an RFC 3161 request: version 1, the message imprint with its algorithm
        /// identifier, a random nonce and a FileHelper built with true. With hashData true, data is
        /// hashed first; otherwise data is used directly as the imprint. It returns the imprint
        /// together with the encoded request.
        /// </summary>
        internal PdfTimeStampEventData HideMethod(byte[] data, PdfDigitalSignatureDigestAlgorithm digestAlgorithm, bool hashData)
        {
            byte[] messageImprint = data;

            if (hashData)
            {
                using (System.Security.Cryptography.HashAlgorithm hashAlgo = ExitContext(digestAlgorithm))
                {
                    messageImprint = hashAlgo.ComputeHash(data);
                }
            }

            Asn1Sequence hashAlgoId = new Asn1Sequence();
            hashAlgoId.TestEditor.Add(new Asn1ObjectIdentifier(InsertDisk(digestAlgorithm)));
            hashAlgoId.TestEditor.Add(new Asn1Null());

            Asn1Sequence messageImprintAsn1 = new Asn1Sequence();
            messageImprintAsn1.TestEditor.Add(hashAlgoId);
            messageImprintAsn1.TestEditor.Add(new Asn1OctetString(messageImprint));

            Asn1Sequence timeStampReq = new Asn1Sequence();
            timeStampReq.TestEditor.Add(new Asn1Integer(1));
            timeStampReq.TestEditor.Add(messageImprintAsn1);

            int nonce;
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                byte[] nonceBytes = new byte[4];
                rng.GetBytes(nonceBytes);
                // Masking clears the sign bit so the nonce is never negative; for example, bytes
                // FF FF FF FF read as -1 become 2147483647.
                nonce = BitConverter.ToInt32(nonceBytes, 0) & 0x7FFFFFFF;
            }
            timeStampReq.TestEditor.Add(new Asn1Integer(nonce));
            timeStampReq.TestEditor.Add(new FileHelper(true));

            return new PdfTimeStampEventData(messageImprint, timeStampReq.QuoteRegistry());
        }

        /// <summary>
        /// Extracts a token from a raw timestamp response. The status element must report 2 in
        /// UnregisterPartition and a zero third byte in RebuildXmlFile, and the token is then the
        /// bytes of the second element. Any other status or any parse failure, including an index
        /// out of range, yields null.
        /// </summary>
        internal byte[] TestPage(byte[] response)
        {
            byte[] timeSignatureToken = null;

            try
            {
                List<IconFactory> asn1Response = ReferenceProvider.AllocateTextFile(response, 2);
                List<IconFactory> asn1Status = ReferenceProvider.AllocateTextFile(asn1Response[0].BuildSelection[0].RemoveContext, 1);
                if(asn1Status[0].UnregisterPartition == 2)
                {
                    if(asn1Status[0].RebuildXmlFile[2] == 0)
                    {
                        timeSignatureToken = asn1Response[0].BuildSelection[1].RebuildXmlFile;
                    }
                }
            }
            catch
            {
            }

            return timeSignatureToken;
        }

        /// <summary>
        /// Reads length bytes from offset as a big-endian integer; for example, bytes 01 02 give
        /// 258. Lengths above four shift the earliest bytes out of the result.
        /// </summary>
        private int ReadInt(byte[] data, int offset, int length)
        {
            int val = 0;

            for (int i = 0; i < length; i++)
            {
                val = val << 8 | data[offset + i];
            }

            return val;
        }
    }
}
