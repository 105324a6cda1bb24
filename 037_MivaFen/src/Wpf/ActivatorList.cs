/*
 * Builds a detached CMS SignedData structure in DER for a PdfCmsDigitalSignature, hashing the
 * bytes read from the wrapped XmlFile and encoding every node through the library's Asn1 types.
 * PrintDisk must run first. It copies the certificate, chain, digest and revocation data into
 * fields, hashes the stream and encodes the signed attributes. It then gets the signature from the
 * certificate's private key or from the OnComputeSignature callback, and may fetch a signature
 * timestamp. TestAssembly reads the same fields to assemble the ContentInfo, and DeployOutline
 * instead requests a timestamp over a fresh document hash through PrintDrive and ViewXmlFile.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.DigitalSignatures.Asn1;
using System.Security.Cryptography.X509Certificates;
using MivaFen.DigitalSignatures;
using System.Security.Cryptography;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Keeps state between calls: PrintDisk fills the fields, DeployOutline may replace the hash
    /// and token, and TestAssembly with its Build helpers reads them back, so one instance serves
    /// one signing operation.
    /// </summary>
    internal class ActivatorList
    {
        /// <summary>
        /// Source of the bytes that are hashed; ComputeDocumentHash reads it in PrintDisk and again
        /// in DeployOutline.
        /// </summary>
        private XmlFile dataStream;

        private X509Certificate2 certificate;
        private List<X509Certificate2> certificateChain;
        private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
        /// <summary>
        /// Digest of the stream content; it becomes the messageDigest signed attribute, or the
        /// imprint of a document timestamp request.
        /// </summary>
        private byte[] documentHash;
        private byte[] signaturePolicyIdentifier;
        /// <summary>
        /// Token from a timestamp callback; when it is non-null, BuildSignerInfo appends it as an
        /// unsigned attribute.
        /// </summary>
        private byte[] timeStampToken;
        private List<byte[]> ocspResponses;
        private List<byte[]> crls;
        /// <summary>
        /// Raw signature value; while it is null, TestAssembly returns null.
        /// </summary>
        private byte[] signature;

        internal ActivatorList(XmlFile dataStream)
        {
            this.dataStream = dataStream;
        }

        /// <summary>
        /// Captures the signer data, hashes the document and produces the signature, so it must
        /// precede TestAssembly. The signed attributes built here are rebuilt later from the same
        /// fields, so the embedded copy matches the signed bytes only if those fields stay
        /// unchanged in between.
        /// </summary>
        internal void PrintDisk(PdfCmsDigitalSignature cmsSignature)
        {
            certificate = cmsSignature.Certificate;
            certificateChain = cmsSignature.ShowCondition(false);
            digestAlgorithm = cmsSignature.SignatureDigestAlgorithm;
            signaturePolicyIdentifier = cmsSignature.SignaturePolicyIdentifier;
            ocspResponses = cmsSignature.OcspInformation;
            crls = cmsSignature.CrlInformation;

            // The hash is stored in a field because BuildSignerInfo needs it again to rebuild the
            // messageDigest attribute.
            documentHash = ComputeDocumentHash(dataStream, digestAlgorithm);

            Asn1ContextSpecificSequence firstNode = BuildSignedAttributes(documentHash, crls, ocspResponses, signaturePolicyIdentifier);

            // CMS hashes and signs the signed attributes under a SET tag but embeds them under the
            // implicit [0] tag, so the children of the [0] node are moved into a plain set before
            // encoding.
            Asn1Set set = new Asn1Set();
            for (int x = 0; x < firstNode.DeployOutline.Count; x++)
            {
                set.DeployOutline.Add(firstNode.DeployOutline[x]); //add contextspecific sequence content to signed attribute, (since it is a set)
            }
            byte[] signedAttributes = set.SelectControl();

            // With no callback the signature is made locally from the certificate's private key;
            // otherwise the callback supplies it, for example when the key lives elsewhere.
            if (cmsSignature.OnComputeSignature == null)
            {

                // The encoded attribute set is hashed with the chosen digest, and that hash is
                // what gets signed.
                using (HashAlgorithm signedAttributesHash = ReduceMenuItem(digestAlgorithm))
                {
                    byte[] dataHash = signedAttributesHash.ComputeHash(signedAttributes);


                    string sba = ListCondition(digestAlgorithm);

                    AsymmetricAlgorithm privateKey = certificate.PrivateKey;
                    RSACryptoServiceProvider rsaCsp = privateKey as RSACryptoServiceProvider;
                    DSACryptoServiceProvider dsaCsp = privateKey as DSACryptoServiceProvider;
                    // An exportable CSP key is copied into a fresh provider with PersistKeyInCsp
                    // false, so the temporary copy is not saved in a key container when it is
                    // disposed.
                    if (rsaCsp != null && rsaCsp.CspKeyContainerInfo.Exportable)
                    {
                        using (RSACryptoServiceProvider newRsaCsp = new RSACryptoServiceProvider())
                        {
                            newRsaCsp.PersistKeyInCsp = false;
                            newRsaCsp.ImportParameters(rsaCsp.ExportParameters(true));

                            // SignHash takes the digest OID from ListCondition to label the hash
                            // inside the signature.
                            signature = newRsaCsp.SignHash(dataHash, sba);

                        }
                    }
                    else if (dsaCsp != null && dsaCsp.CspKeyContainerInfo.Exportable)
                    {
                        using (DSACryptoServiceProvider newDsaCsp = new DSACryptoServiceProvider())
                        {
                            newDsaCsp.PersistKeyInCsp = false;
                            newDsaCsp.ImportParameters(dsaCsp.ExportParameters(true));

                            signature = newDsaCsp.SignHash(dataHash, sba);

                        }
                    }
                    else
                    {
                        // Non-exportable keys, and keys that are neither RSA nor DSA CSP
                        // providers, go through a PKCS#1 formatter whose hash algorithm is set to
                        // match the digest.
                        RSAPKCS1SignatureFormatter sf = new RSAPKCS1SignatureFormatter(privateKey);

                        switch (digestAlgorithm)
                        {
                            case PdfDigitalSignatureDigestAlgorithm.Sha1:
                                sf.SetHashAlgorithm(FunctionContext.SearchEditor(141314));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha256:
                                sf.SetHashAlgorithm(FunctionContext.SearchEditor(141323));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha384:
                                sf.SetHashAlgorithm(FunctionContext.SearchEditor(141336));
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha512:
                                sf.SetHashAlgorithm(FunctionContext.SearchEditor(141349));
                                break;
                        }
                        signature = sf.CreateSignature(dataHash);
                    }
                }
            }
            else
            {
                // The callback receives both the document hash and the encoded attribute set and
                // must put its result in Signature; if it leaves it null, no timestamp is
                // requested and TestAssembly returns null.
                PdfComputeSignatureEventData computeSignatureEventData = new PdfComputeSignatureEventData(documentHash, signedAttributes);
                cmsSignature.OnComputeSignature(cmsSignature, computeSignatureEventData);
                signature = computeSignatureEventData.Signature;
            }
            // A signature timestamp is requested only when a handler exists and a signature was
            // produced.
            if (cmsSignature.OnSignatureTimestampNeeded != null && signature != null)
            {
                // hashData is true because the imprint must be the hash of the signature bytes,
                // not the raw signature.
                PdfTimeStampEventData signatureTimeStampEventData = PrintDrive(signature, cmsSignature.TimestampDigestAlgorithm, true);
                cmsSignature.OnSignatureTimestampNeeded(signatureTimeStampEventData);
                timeStampToken = signatureTimeStampEventData.TimeStampToken;
                // A handler may return either a bare token or a full response; the token is then
                // taken from the response, and it stays null if that response is rejected or
                // cannot be parsed.
                if (timeStampToken == null && signatureTimeStampEventData.TimeStampResponse != null)
                {
                    timeStampToken = ViewXmlFile(signatureTimeStampEventData.TimeStampResponse);
                }
            }
        }

        /// <summary>
        /// Requests a timestamp over the document itself and returns its token. It overwrites
        /// documentHash and timeStampToken, which BuildSignerInfo also reads. Without a handler it
        /// just returns the current token, which is null unless PrintDisk stored one.
        /// </summary>
        internal byte[] DeployOutline(PdfDigitalSignatureDigestAlgorithm timestampDigestAlgorithm, SignatureTimestampNeeded timestampNeeded)
        {
            if (timestampNeeded != null)
            {
                // The stream is hashed again with the timestamp digest, which may differ from the
                // signing digest.
                documentHash = ComputeDocumentHash(dataStream, timestampDigestAlgorithm);
                // hashData is false because documentHash is already a digest.
                PdfTimeStampEventData signatureTimeStampEventData = PrintDrive(documentHash, timestampDigestAlgorithm, false);
                timestampNeeded(signatureTimeStampEventData);
                timeStampToken = signatureTimeStampEventData.TimeStampToken;
                if (timeStampToken == null && signatureTimeStampEventData.TimeStampResponse != null)
                {
                    timeStampToken = ViewXmlFile(signatureTimeStampEventData.TimeStampResponse);
                }
            }
            return timeStampToken;
        }

        /// <summary>
        /// Encodes ContentInfo { signedData OID, [0] SignedData } with version 1, one digest
        /// algorithm, content type only, the certificate chain and a single SignerInfo. It returns
        /// the DER bytes, or null before a signature exists.
        /// </summary>
        internal byte[] TestAssembly()
        {
            if (signature == null) return null;
            Asn1Sequence contentInfo = new Asn1Sequence();
            contentInfo.DeployOutline.Add(new Asn1ObjectIdentifier(FunctionContext.SearchEditor(141013))); //signedData

            Asn1ContextSpecificSequence contentSpecificSequence = new Asn1ContextSpecificSequence(0, true);
            contentInfo.DeployOutline.Add(contentSpecificSequence);

            Asn1Sequence signedData = new Asn1Sequence();
            contentSpecificSequence.DeployOutline.Add(signedData);

            signedData.DeployOutline.Add(new Asn1Integer(1));

            #region *** Add digest algorithm ***
            signedData.DeployOutline.Add(BuildDigestAlgorithms());
            #endregion

            // The content info holds no eContent, so the signature is detached and the verifier
            // supplies the hashed bytes itself.
            Asn1Sequence encapsulatedContentInfo = new Asn1Sequence();
            encapsulatedContentInfo.DeployOutline.Add(new Asn1ObjectIdentifier(FunctionContext.SearchEditor(141362))); //data (not specified, in this case)

            signedData.DeployOutline.Add(encapsulatedContentInfo);

            // Certificates go under an implicit [0] as their raw DER, in the order the chain list
            // gives them; no CRL field is written.
            Asn1ContextSpecificSequence certificates = new Asn1ContextSpecificSequence(0, true);
            signedData.DeployOutline.Add(certificates);

            for (int z = 0; z < certificateChain.Count; z++)
            {
                certificates.DeployOutline.Add(new Asn1EncodedData(certificateChain[z].RawData));
            }

            Asn1Set signerInfos = new Asn1Set();

            signedData.DeployOutline.Add(signerInfos);

            signerInfos.DeployOutline.Add(BuildSignerInfo());

            return contentInfo.SelectControl();
        }



        /// <summary>
        /// Wraps one AlgorithmIdentifier (digest OID and NULL parameters) in a set; BuildSignerInfo
        /// reuses its only element.
        /// </summary>
        private Asn1Set BuildDigestAlgorithms()
        {
            Asn1Set digestAlgorithms = new Asn1Set();

            Asn1Sequence algorithmIdentifier = new Asn1Sequence();
            string signedDataOid = ListCondition(digestAlgorithm);
            algorithmIdentifier.DeployOutline.Add(new Asn1ObjectIdentifier(signedDataOid));
            algorithmIdentifier.DeployOutline.Add(new Asn1Null());

            digestAlgorithms.DeployOutline.Add(algorithmIdentifier);
            return digestAlgorithms;
        }

        /// <summary>
        /// Maps the digest enum to the OID string used in algorithm identifiers, in SignHash and in
        /// timestamp imprints; the four cases match those in ReduceMenuItem.
        /// </summary>
        internal static string ListCondition(PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            string oid = "";
            switch (algorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    oid = FunctionContext.SearchEditor(141054);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    oid = FunctionContext.SearchEditor(141081);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    oid = FunctionContext.SearchEditor(141126);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    oid = FunctionContext.SearchEditor(141171);
                    break;
            }
            return oid;
        }


        /// <summary>
        /// Builds SignerInfo version 1, which pairs with the issuerAndSerialNumber signer
        /// identifier, followed by the digest algorithm, the [0] signed attributes, the signature
        /// algorithm, the signature and optional [1] unsigned attributes, in that fixed order.
        /// </summary>
        private Asn1Sequence BuildSignerInfo()
        {
            Asn1Sequence signerInfo = new Asn1Sequence();
            signerInfo.DeployOutline.Add(new Asn1Integer(1));

            Asn1Sequence issuerAndSerialNumber = new Asn1Sequence();

            signerInfo.DeployOutline.Add(issuerAndSerialNumber);

            // The issuer name goes in as its raw DER so it stays byte-identical to the name inside
            // the certificate.
            issuerAndSerialNumber.DeployOutline.Add(new Asn1EncodedData(certificate.IssuerName.RawData));
            issuerAndSerialNumber.DeployOutline.Add(new Asn1Integer(certificate.SerialNumber));

            #region *** Add Digest Algorithm Identifier ***
            Asn1Set digestAlgorithms = BuildDigestAlgorithms();
            signerInfo.DeployOutline.Add(digestAlgorithms.DeployOutline[0]);
            #endregion

            // The attributes are rebuilt from the fields rather than reused from PrintDisk, which
            // is why those fields must not change between the two calls.
            signerInfo.DeployOutline.Add(BuildSignedAttributes(documentHash, crls, ocspResponses, signaturePolicyIdentifier));

            Asn1Sequence digestEncryptionAlgorithm = new Asn1Sequence();
            // The signature algorithm is given as the public key's OID with NULL parameters.
            digestEncryptionAlgorithm.DeployOutline.Add(new Asn1ObjectIdentifier(certificate.PublicKey.Oid.Value));
            digestEncryptionAlgorithm.DeployOutline.Add(new Asn1Null());
            signerInfo.DeployOutline.Add(digestEncryptionAlgorithm);

            signerInfo.DeployOutline.Add(new Asn1OctetString(signature));

            if (timeStampToken != null)
            {
                signerInfo.DeployOutline.Add(BuildUnsignedAttributes());
            }

            return signerInfo;
        }

        /// <summary>
        /// Adds content type, message digest and signing certificate in that order, then the policy
        /// attribute only if a policy is given and revocation data only if either list has entries.
        /// Both lists must be non-null, since their Count is read.
        /// </summary>
        private Asn1ContextSpecificSequence BuildSignedAttributes(byte[] hash, List<byte[]> crlList, List<byte[]> ocspList, byte[] policyIdentifier)
        {
            Asn1ContextSpecificSequence contectSpecificSequence = new Asn1ContextSpecificSequence(0, true);

            contectSpecificSequence.DeployOutline.Add(BuildContentTypeAttribute());
            contectSpecificSequence.DeployOutline.Add(BuildMessageDigestAttribute(hash));
            contectSpecificSequence.DeployOutline.Add(OrderContext(this.certificate, this.digestAlgorithm));
            if (policyIdentifier != null)
            {
                contectSpecificSequence.DeployOutline.Add(BuildSignaturePolicyAttribute(policyIdentifier));
            }
            if (crlList.Count > 0 || ocspList.Count > 0)
            {
                contectSpecificSequence.DeployOutline.Add(BuildResource(crlList, ocspList));
            }
            return contectSpecificSequence;
        }

        /// <summary>
        /// Content type attribute whose single value is the same data OID used in the encapsulated
        /// content info.
        /// </summary>
        private Asn1Sequence BuildContentTypeAttribute()
        {
            Asn1Sequence contentTypeAttribute = new Asn1Sequence();
            contentTypeAttribute.DeployOutline.Add(new Asn1ObjectIdentifier(FunctionContext.SearchEditor(141403)));

            Asn1Set contentType = new Asn1Set();
            contentType.DeployOutline.Add(new Asn1ObjectIdentifier(FunctionContext.SearchEditor(141362))); //some id-data ooid

            contentTypeAttribute.DeployOutline.Add(contentType);

            return contentTypeAttribute;
        }

        /// <summary>
        /// Message digest attribute holding the hash as an octet string.
        /// </summary>
        private Asn1Sequence BuildMessageDigestAttribute(byte[] hash)
        {
            Asn1Sequence messageDigestAttribute = new Asn1Sequence();
            messageDigestAttribute.DeployOutline.Add(new Asn1ObjectIdentifier(FunctionContext.SearchEditor(141444)));

            Asn1Set digest = new Asn1Set();

            digest.DeployOutline.Add(new Asn1OctetString(hash));

            messageDigestAttribute.DeployOutline.Add(digest);

            return messageDigestAttribute;
        }

        /// <summary>
        /// Builds the signing certificate attribute: a SEQUENCE of certIds with one ESSCertID that
        /// holds the hash algorithm and the hash of the signing certificate's DER. No issuerSerial
        /// is added, so the certificate is identified by its hash alone.
        /// </summary>
        internal Asn1Sequence OrderContext(X509Certificate2 signingCertificate, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] hash = null;
            // The certificate is hashed with the same digest that signs the document, and
            // ListCondition names that digest in the ESSCertID.
            using (HashAlgorithm certHashAlgorithm = ReduceMenuItem(algorithm))
            {
                hash = certHashAlgorithm.ComputeHash(signingCertificate.RawData);
            }

            Asn1Sequence essCertIdAttribute = new Asn1Sequence();

            essCertIdAttribute.DeployOutline.Add(new Asn1ObjectIdentifier(FunctionContext.SearchEditor(141485))); //ess cert id attribute
            Asn1Set attributeValues = new Asn1Set();
            essCertIdAttribute.DeployOutline.Add(attributeValues);

            #region mandatory ASN1 according to rfc3126
            Asn1Sequence signingCertificateSequence = new Asn1Sequence();
            attributeValues.DeployOutline.Add(signingCertificateSequence);

            Asn1Sequence certIds = new Asn1Sequence();

            signingCertificateSequence.DeployOutline.Add(certIds);

            Asn1Sequence eSSCertId = new Asn1Sequence();

            certIds.DeployOutline.Add(eSSCertId);

            Asn1Sequence hashAlgorithm = new Asn1Sequence();

            eSSCertId.DeployOutline.Add(hashAlgorithm);

            string hashAlgOid = ListCondition(algorithm);

            hashAlgorithm.DeployOutline.Add(new Asn1ObjectIdentifier(hashAlgOid));

            eSSCertId.DeployOutline.Add(new Asn1OctetString(hash));
            #endregion

            return essCertIdAttribute;
        }

        /// <summary>
        /// Adds the policy identifier as already encoded DER inside the attribute's value set.
        /// </summary>
        private Asn1Sequence BuildSignaturePolicyAttribute(byte[] policyIdentifier)
        {
            Asn1Sequence attributeSecurityExtension = new Asn1Sequence();
            attributeSecurityExtension.DeployOutline.Add(new Asn1ObjectIdentifier(FunctionContext.SearchEditor(141538)));

            Asn1Set extSet = new Asn1Set();
            extSet.DeployOutline.Add(new Asn1EncodedData(policyIdentifier));

            attributeSecurityExtension.DeployOutline.Add(extSet);

            return attributeSecurityExtension;
        }

        /// <summary>
        /// Builds the revocation archive attribute: CRLs under [0] and OCSP responses under [1],
        /// each as a sequence of pre-encoded items, and an empty list omits its tagged part
        /// entirely.
        /// </summary>
        internal Asn1Sequence BuildResource(List<byte[]> crlList, List<byte[]> ocspList)
        {
            Asn1Sequence revocationInfo = new Asn1Sequence();
            revocationInfo.DeployOutline.Add(new Asn1ObjectIdentifier(FunctionContext.SearchEditor(141591))); //revocationInfoArchival

            Asn1Set attributeValues = new Asn1Set();
            revocationInfo.DeployOutline.Add(attributeValues);

            Asn1Sequence revArchivalSeq = new Asn1Sequence();

            attributeValues.DeployOutline.Add(revArchivalSeq);

            // For example, two CRLs and no OCSP responses produce only the [0] part holding two
            // entries.
            if (crlList.Count > 0)
            {

                Asn1ContextSpecificSequence crlOcspContextSpecificSequence = new Asn1ContextSpecificSequence(0, true);

                revArchivalSeq.DeployOutline.Add(crlOcspContextSpecificSequence);

                Asn1Sequence crlOcspSequence = new Asn1Sequence();

                crlOcspContextSpecificSequence.DeployOutline.Add(crlOcspSequence);

                for (int x = 0; x < crlList.Count; x++)
                {
                    crlOcspSequence.DeployOutline.Add(new Asn1EncodedData(crlList[x]));
                }
            }

            if (ocspList.Count > 0)
            {
                Asn1ContextSpecificSequence additionalCertificatesContextSpecificSequence = new Asn1ContextSpecificSequence(1, true);

                revArchivalSeq.DeployOutline.Add(additionalCertificatesContextSpecificSequence);

                Asn1Sequence additionalCertificatesSet = new Asn1Sequence();

                additionalCertificatesContextSpecificSequence.DeployOutline.Add(additionalCertificatesSet);

                for (int x = 0; x < ocspList.Count; x++)
                {
                    additionalCertificatesSet.DeployOutline.Add(new Asn1EncodedData(ocspList[x]));
                }
            }
            return revocationInfo;
        }

        /// <summary>
        /// Wraps the timestamp token attribute in an implicit [1] so it becomes the unsignedAttrs
        /// field of SignerInfo.
        /// </summary>
        private Asn1ContextSpecificSequence BuildUnsignedAttributes()
        {
            Asn1ContextSpecificSequence timeStampAttributeContextSpecificSequence = new Asn1ContextSpecificSequence(1, true);


            timeStampAttributeContextSpecificSequence.DeployOutline.Add(UncheckEditor(timeStampToken));

            return timeStampAttributeContextSpecificSequence;
        }

        /// <summary>
        /// The token is added as encoded DER inside the attribute's value set.
        /// </summary>
        internal Asn1Sequence UncheckEditor(byte[] token)
        {
            Asn1Sequence timeStampTokenAttribute = new Asn1Sequence();
            timeStampTokenAttribute.DeployOutline.Add(new Asn1ObjectIdentifier(FunctionContext.SearchEditor(141632))); //timestamp token id
            Asn1Set timeStampTokenSet = new Asn1Set();
            timeStampTokenSet.DeployOutline.Add(new Asn1EncodedData(token));
            timeStampTokenAttribute.DeployOutline.Add(timeStampTokenSet);

            return timeStampTokenAttribute;
        }

        /// <summary>
        /// Streams the content through the hash in 64 KiB chunks. The running total is compared
        /// with the whole Length, so the final block is only recognised when reading starts at
        /// position zero.
        /// </summary>
        private byte[] ComputeDocumentHash(XmlFile stream, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] cmsSignedHash = null;
            using (HashAlgorithm cmsSignedAlgorithm = ReduceMenuItem(algorithm))
            {
                byte[] buffer = new byte[65536];
                int actualRead = 0;
                int readSize;
                // For a 150000-byte stream the reads return 65536 and 65536 (total 131072), then
                // 18928, which brings the total to 150000 and calls TransformFinalBlock, after
                // which Hash can be read.
                while ((readSize = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    actualRead += readSize;

                    if (actualRead == stream.Length)
                    {
                        cmsSignedAlgorithm.TransformFinalBlock(buffer, 0, readSize);
                    }
                    else
                    {
                        cmsSignedAlgorithm.TransformBlock(buffer, 0, readSize, buffer, 0);
                    }
                }
                cmsSignedHash = cmsSignedAlgorithm.Hash;
            }
            return cmsSignedHash;
        }
        /// <summary>
        /// Creates a new CSP hash object for the enum value; callers dispose it with using. Any
        /// other value returns null.
        /// </summary>
        internal static HashAlgorithm ReduceMenuItem(PdfDigitalSignatureDigestAlgorithm algorithm)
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
        /// Builds an RFC 3161 TimeStampReq: version 1, messageImprint with the digest identifier
        /// and hash, a nonce and certReq true. It returns the imprint hash together with the
        /// encoded request for the handler to send.
        /// </summary>
        internal PdfTimeStampEventData PrintDrive(byte[] data, PdfDigitalSignatureDigestAlgorithm algorithm, bool hashData)
        {
            byte[] dataHash = data;

            if (hashData)
            {
                using (HashAlgorithm oHashAlgorithm = ReduceMenuItem(algorithm))
                {
                    dataHash = oHashAlgorithm.ComputeHash(data);
                }
            }

            Asn1Sequence messageImprint = new Asn1Sequence();

            string hashAlgOid = ListCondition(algorithm);

            Asn1Sequence hashAlg = new Asn1Sequence();

            hashAlg.DeployOutline.Add(new Asn1ObjectIdentifier(hashAlgOid));
            hashAlg.DeployOutline.Add(new Asn1Null());

            messageImprint.DeployOutline.Add(hashAlg);

            messageImprint.DeployOutline.Add(new Asn1OctetString(dataHash));


            Asn1Sequence timeRequest = new Asn1Sequence();

            timeRequest.DeployOutline.Add(new Asn1Integer(1));
            timeRequest.DeployOutline.Add(messageImprint);

            byte[] nonceBytes = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(nonceBytes);
            }
            // The mask clears the sign bit so the INTEGER is never negative; bytes FF FF FF FF
            // give -1, and -1 & 0x7FFFFFFF gives 2147483647.
            int nonce = BitConverter.ToInt32(nonceBytes, 0) & int.MaxValue;

            timeRequest.DeployOutline.Add(new Asn1Integer(nonce));
            timeRequest.DeployOutline.Add(new MenuItemInvoker(true)); // return cert = true

            return new PdfTimeStampEventData(dataHash, timeRequest.SelectControl());
        }

        /// <summary>
        /// Takes the token out of a timestamp response and returns null when the status check fails
        /// or the parsing throws, since the empty catch swallows every exception.
        /// </summary>
        internal byte[] ViewXmlFile(byte[] timeStampResponse)
        {
            byte[] timestampToken = null;
            try
            {
                List<PageDesigner> timestampResponse = DirectoryType.QuoteAction(timeStampResponse, 2);

                List<PageDesigner> timestampReplyPki = DirectoryType.QuoteAction(timestampResponse[0].BatchBuildPage[0].PublishComponent, 1);

                // The first part of the response is parsed again and its first item tested; only
                // when both conditions hold is the raw content of the second part returned as the
                // token.
                if (timestampReplyPki[0].ShowCondition == 2 && timestampReplyPki[0].ProcessAssistant[2] == 0)
                {
                    timestampToken = timestampResponse[0].BatchBuildPage[1].ProcessAssistant;
                }
            }
            catch
            {
            }
            return timestampToken;
        }

        private int ReadInteger(byte[] data, int offset, int length)
        {
            int retValue = 0;
            for (int x = 0; x < length; x++)
            {
                retValue = (retValue << 8) | data[offset + x];
            }
            return retValue;
        }
    }
}
