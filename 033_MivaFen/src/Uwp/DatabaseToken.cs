/*
 * Builds a detached CMS/PKCS#7 signature over the bytes of an EmulatorSerializer stream, with an
 * optional RFC 3161 timestamp. CleanStub runs first: it hashes the stream, builds the signed
 * attributes, signs them and may fetch a timestamp token, and it stores everything in fields.
 * ResolvePage then reads those fields and encodes the ContentInfo → SignedData → SignerInfo tree
 * with the Asn1 classes. QuoteStream is a separate path that only timestamps the stream hash.
 * SelectVector and ShowDeployment map the digest enum to a hash object and its OID for every other
 * method.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Holds state between signing and encoding. ResolvePage depends on the fields that CleanStub
    /// sets, so CleanStub must be called first.
    /// </summary>
    internal class DatabaseToken
    {
        /// <summary>
        /// Source bytes that are hashed. SelectAssistant reads it to the end, once in CleanStub and
        /// again in QuoteStream.
        /// </summary>
        private EmulatorSerializer emulatorStream;
        private X509Certificate2 certificate;
        /// <summary>
        /// Certificates from ListAspect(false). ResolvePage writes their raw DER into the
        /// SignedData certificates field.
        /// </summary>
        private List<X509Certificate2> roots;
        private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;
        /// <summary>
        /// Stream digest. It is the messageDigest attribute value, and QuoteStream sends it as the
        /// timestamp imprint.
        /// </summary>
        private byte[] contentHash;
        /// <summary>
        /// Raw signature bytes. They stay null until a signature is produced, and ResolvePage
        /// returns null while they are null.
        /// </summary>
        private byte[] signature;
        /// <summary>
        /// Holds the signer's SignaturePolicyIdentifier bytes. When they are non-null, they are
        /// added as an extra signed attribute.
        /// </summary>
        private byte[] ocspBuffer;
        private List<byte[]> ocspInformation;
        private List<byte[]> crlInformation;        
        /// <summary>
        /// Either a token taken directly from a timestamp callback or one extracted from a response
        /// by FreeProcess. When it is set, InsertDialog adds it as an unsigned attribute.
        /// </summary>
        private byte[] timeStampToken;
        
        internal DatabaseToken(EmulatorSerializer emulatorStream)
        {
            this.emulatorStream = emulatorStream;
        }

        //sign
        internal void CleanStub(PdfCmsDigitalSignature signature)
        {
            // The captured values are reused later by ResolvePage through InsertDialog, so they
            // must not change between the two calls.
            certificate = signature.Certificate;
            roots = signature.ListAspect(false);
            digestAlgorithm = signature.SignatureDigestAlgorithm;
            ocspBuffer = signature.SignaturePolicyIdentifier;
            ocspInformation = signature.OcspInformation;
            crlInformation = signature.CrlInformation;
            // The stream is hashed before the attributes are built, because the messageDigest
            // attribute holds this value.
            contentHash = SelectAssistant(emulatorStream, digestAlgorithm);
            Asn1ContextSpecificSequence temp = SelectCommand(contentHash, crlInformation, ocspInformation, ocspBuffer);
            // CMS signs the signed attributes encoded as a SET OF, but stores them in SignerInfo
            // as a [0] context-specific element. The children are copied into an Asn1Set so that
            // the bytes hashed here carry the SET tag.
            Asn1Set temp2 = new Asn1Set();
            for (int i = 0; i < temp.QuoteStream.Count; i++)
            {
                temp2.QuoteStream.Add(temp.QuoteStream[i]);
            }
            byte[] result = temp2.ProcessXmlFile();
            // With no callback, the key on the certificate signs locally. Otherwise the callback
            // gets the content hash and the encoded attributes and must put its result in
            // e.Signature.
            if (signature.OnComputeSignature == null)
            {
                using (var hashAlgorithm = SelectVector(digestAlgorithm))
                {
                    byte[] hash = hashAlgorithm.ComputeHash(result);
                    // This is the digest OID string. RSACryptoServiceProvider.SignHash and
                    // DSACryptoServiceProvider.SignHash both accept an OID string to name the hash
                    // algorithm.
                    string digestAlg = ShowDeployment(digestAlgorithm);
                    var privateKey = certificate.PrivateKey;
                    var rsa = privateKey as RSACryptoServiceProvider;
                    DSACryptoServiceProvider dsa = privateKey as DSACryptoServiceProvider;
                    // For an exportable CSP key, the private parameters go into a new provider
                    // with PersistKeyInCsp false, so the temporary container is not kept after
                    // disposal.
                    if (rsa != null && rsa.CspKeyContainerInfo.Exportable)
                    {
                        using (RSACryptoServiceProvider pk = new RSACryptoServiceProvider())
                        {
                            pk.PersistKeyInCsp = false;
                            pk.ImportParameters(rsa.ExportParameters(true));
                            this.signature = pk.SignHash(hash, digestAlg);
                        }
                    }
                    else if (dsa != null && dsa.CspKeyContainerInfo.Exportable)
                    {
                        using (DSACryptoServiceProvider pk = new DSACryptoServiceProvider())
                        {
                            pk.PersistKeyInCsp = false;
                            pk.ImportParameters(dsa.ExportParameters(true));
                            this.signature = pk.SignHash(hash, digestAlg);
                        }
                    }
                    else
                    {
                        // This fallback covers keys that are neither exportable RSA nor exportable
                        // DSA CSP keys. The formatter is given the hash name that matches the
                        // digest enum before it signs the precomputed hash.
                        RSAPKCS1SignatureFormatter pkcs1Formatter = new RSAPKCS1SignatureFormatter(privateKey);
                        switch (digestAlgorithm)
                        {
                            case PdfDigitalSignatureDigestAlgorithm.Sha1:
                                pkcs1Formatter.SetHashAlgorithm("SHA1");
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha256:
                                pkcs1Formatter.SetHashAlgorithm("SHA256");
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha384:
                                pkcs1Formatter.SetHashAlgorithm("SHA384");
                                break;
                            case PdfDigitalSignatureDigestAlgorithm.Sha512:
                                pkcs1Formatter.SetHashAlgorithm("SHA512");
                                break;
                        }
                       
                        this.signature = pkcs1Formatter.CreateSignature(hash);
                    }
                }
            }
            else
            {
                PdfComputeSignatureEventData e = new PdfComputeSignatureEventData(contentHash, result);
                signature.OnComputeSignature(signature, e);
                // Whatever the callback leaves in e.Signature is used as it stands. If it is null,
                // ResolvePage later returns null.
                this.signature = e.Signature;
            }
            
            if (signature.OnSignatureTimestampNeeded != null)
            {
                // A signature timestamp needs signature bytes. DisconnectAspect is told to hash
                // them (createMessageHash true), so the imprint is the digest of the signature
                // value.
                if (this.signature != null)
                {
                    PdfTimeStampEventData e = DisconnectAspect(this.signature, signature.TimestampDigestAlgorithm, true);
                    signature.OnSignatureTimestampNeeded(e);
                    timeStampToken = e.TimeStampToken;
                    // The callback can return the token directly or return a whole timestamp
                    // response. The token is taken from the response only when no token was given.
                    if (timeStampToken == null)
                    {
                        if (e.TimeStampResponse != null)
                        {
                            timeStampToken = FreeProcess(e.TimeStampResponse);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Timestamps the stream contents themselves and not a signature. The freshly computed
        /// stream digest is sent as it is (createMessageHash false). With a null callback, nothing
        /// is recomputed and the token left by an earlier call, or null, is returned.
        /// </summary>
        internal byte[] QuoteStream(PdfDigitalSignatureDigestAlgorithm digestAlgorithm, SignatureTimestampNeeded onSignatureTimestampNeeded)
        {
            if (onSignatureTimestampNeeded != null)
            {
                contentHash = SelectAssistant(emulatorStream, digestAlgorithm);
                PdfTimeStampEventData e = DisconnectAspect(contentHash, digestAlgorithm, false);
                onSignatureTimestampNeeded(e);
                timeStampToken = e.TimeStampToken;
                if (timeStampToken == null)
                {
                    if (e.TimeStampResponse != null)
                    {
                        timeStampToken = FreeProcess(e.TimeStampResponse);
                    }
                }
            }
            return timeStampToken;
        }

        /// <summary>
        /// Encodes ContentInfo { signedData OID, [0] SignedData }. SignedData holds version 1, the
        /// digest algorithm set, encapContentInfo with only the data OID and no content (so the
        /// signature is detached), the [0] certificates and a SET holding one SignerInfo. The order
        /// of the children follows the CMS field order.
        /// </summary>
        internal byte[] ResolvePage()
        {
            if (signature == null)
            {
                return null;
            }
            Asn1Sequence signedData = new Asn1Sequence();
            signedData.QuoteStream.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.7.2"));
            Asn1ContextSpecificSequence content = new Asn1ContextSpecificSequence(0, true);
            signedData.QuoteStream.Add(content);
            Asn1Sequence pkcs7Data = new Asn1Sequence();
            content.QuoteStream.Add(pkcs7Data);
            pkcs7Data.QuoteStream.Add(new Asn1Integer(1));
            pkcs7Data.QuoteStream.Add(DisposeTextFile());
            Asn1Sequence algoIdentifier = new Asn1Sequence();
            algoIdentifier.QuoteStream.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.7.1"));
            pkcs7Data.QuoteStream.Add(algoIdentifier);
            Asn1ContextSpecificSequence certs = new Asn1ContextSpecificSequence(0, true);
            pkcs7Data.QuoteStream.Add(certs);
            for (int i = 0; i < roots.Count; i++)
            {
                certs.QuoteStream.Add(new Asn1EncodedData(roots[i].RawData));
            }
            Asn1Set signerSet = new Asn1Set();
            pkcs7Data.QuoteStream.Add(signerSet);
            signerSet.QuoteStream.Add(InsertDialog());
            return signedData.ProcessXmlFile();
        }

        /// <summary>
        /// Returns a SET holding one AlgorithmIdentifier made of the digest OID and a NULL
        /// parameter. SignedData uses the whole set, and InsertDialog uses only element 0.
        /// </summary>
        private Asn1Set DisposeTextFile()
        {
            Asn1Set temp = new Asn1Set();
            Asn1Sequence algoIdentifier = new Asn1Sequence();
            string digestAlgId = ShowDeployment(digestAlgorithm);
            algoIdentifier.QuoteStream.Add(new Asn1ObjectIdentifier(digestAlgId));
            algoIdentifier.QuoteStream.Add(new Asn1Null());
            temp.QuoteStream.Add(algoIdentifier);
            return temp;
        }

        /// <summary>
        /// Maps the digest enum to the OID strings for SHA-1, SHA-256, SHA-384 and SHA-512. The
        /// same string is used in DER AlgorithmIdentifiers and as the SignHash algorithm name.
        /// </summary>
        internal static string ShowDeployment(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            string digestAlgId = "";
            switch (digestAlgorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    digestAlgId = "1.3.14.3.2.26";
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    digestAlgId = "2.16.840.1.101.3.4.2.1";
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    digestAlgId = "2.16.840.1.101.3.4.2.2";
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    digestAlgId = "2.16.840.1.101.3.4.2.3";
                    break;
            }
            return digestAlgId;
        }

        /// <summary>
        /// Builds SignerInfo version 1: issuerAndSerialNumber, the digest algorithm, the [0] signed
        /// attributes, the public-key algorithm with NULL parameters, the signature OCTET STRING,
        /// and an optional [1] unsigned attribute set.
        /// </summary>
        private Asn1Sequence InsertDialog()
        {
            Asn1Sequence SignerInfo = new Asn1Sequence();
            SignerInfo.QuoteStream.Add(new Asn1Integer(1));

            Asn1Sequence issuerAndSerialNumber = new Asn1Sequence();
            SignerInfo.QuoteStream.Add(issuerAndSerialNumber);    
            // The issuer is the certificate's already encoded DER name, so it is inserted as raw
            // bytes and not re-encoded.
            issuerAndSerialNumber.QuoteStream.Add(new Asn1EncodedData(certificate.IssuerName.RawData));
            issuerAndSerialNumber.QuoteStream.Add(new Asn1Integer(certificate.SerialNumber));
            Asn1Set temp = DisposeTextFile();
            SignerInfo.QuoteStream.Add(temp.QuoteStream[0]);
            // The attributes are rebuilt from the same fields that CleanStub signed. The signature
            // only verifies if this encoding matches those bytes, apart from the outer tag.
            SignerInfo.QuoteStream.Add(SelectCommand(contentHash, crlInformation, ocspInformation, ocspBuffer));            
            Asn1Sequence signerPublicKeyAlgo = new Asn1Sequence();
            signerPublicKeyAlgo.QuoteStream.Add(new Asn1ObjectIdentifier(certificate.PublicKey.Oid.Value));
            signerPublicKeyAlgo.QuoteStream.Add(new Asn1Null());
            SignerInfo.QuoteStream.Add(signerPublicKeyAlgo);
            SignerInfo.QuoteStream.Add(new Asn1OctetString(signature));
            // The unsigned attributes element is left out completely when no token was obtained.
            if (timeStampToken != null)
            {
                SignerInfo.QuoteStream.Add(ChangeContext());
            }
            return SignerInfo;
        }

        /// <summary>
        /// The attribute order is contentType, messageDigest and signingCertificateV2, then the
        /// policy bytes when present, then the revocation attribute when either list is non-empty.
        /// Both lists must be non-null, because their Count is read.
        /// </summary>
        private Asn1ContextSpecificSequence SelectCommand(byte[] contentHash, List<byte[]> crlInformation, List<byte[]> ocspInformation, byte[] ocspBuffer)
        {
            //temp SignedAttributes
            Asn1ContextSpecificSequence SignedAttributes = new Asn1ContextSpecificSequence(0, true);
            SignedAttributes.QuoteStream.Add(AddTeltanex());
            SignedAttributes.QuoteStream.Add(ShowDrive(contentHash));
            SignedAttributes.QuoteStream.Add(OpenDockingPane(certificate, digestAlgorithm));
            if (ocspBuffer != null)
            {
                SignedAttributes.QuoteStream.Add(ResolveNetwork(ocspBuffer));
            }
            if (ocspInformation.Count > 0 || crlInformation.Count > 0)
            {
                SignedAttributes.QuoteStream.Add(DisconnectFunction(crlInformation, ocspInformation));
            }
            return SignedAttributes;
        }

        /// <summary>
        /// contentType attribute whose single value is the data OID. It matches the
        /// encapContentInfo type in ResolvePage.
        /// </summary>
        private Asn1Sequence AddTeltanex()
        {
            Asn1Sequence contentTypeAttribute = new Asn1Sequence();
            contentTypeAttribute.QuoteStream.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.3"));
            Asn1Set contentTypeValue = new Asn1Set();
            contentTypeValue.QuoteStream.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.7.1"));
            contentTypeAttribute.QuoteStream.Add(contentTypeValue);
            return contentTypeAttribute;
        }

        /// <summary>
        /// messageDigest attribute: the digest of the stream, wrapped as one OCTET STRING inside a
        /// SET.
        /// </summary>
        private Asn1Sequence ShowDrive(byte[] hash)
        {
            Asn1Sequence messageDigestAttribute = new Asn1Sequence();
            messageDigestAttribute.QuoteStream.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.4"));
            Asn1Set messageDigestValue = new Asn1Set();
            messageDigestValue.QuoteStream.Add(new Asn1OctetString(hash));
            messageDigestAttribute.QuoteStream.Add(messageDigestValue);
            return messageDigestAttribute;
        }

        /// <summary>
        /// Hashes the signer certificate's raw DER with the signing digest. It nests the result as
        /// attribute → SET → SigningCertificateV2 → certs SEQUENCE → ESSCertIDv2. This
        /// AlgorithmIdentifier holds only the OID and no NULL parameter, unlike the others in this
        /// class.
        /// </summary>
        internal Asn1Sequence OpenDockingPane(X509Certificate2 certificate, PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            byte[] certHash = null;
            using (var hashAlgorithm = SelectVector(digestAlgorithm))
            {
                certHash = hashAlgorithm.ComputeHash(certificate.RawData);
            }
            Asn1Sequence signCertAttribute = new Asn1Sequence();
            signCertAttribute.QuoteStream.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.16.2.47"));
            Asn1Set value = new Asn1Set();
            signCertAttribute.QuoteStream.Add(value);
            Asn1Sequence signingCertificateV2 = new Asn1Sequence();
            value.QuoteStream.Add(signingCertificateV2);
            Asn1Sequence certs = new Asn1Sequence();
            signingCertificateV2.QuoteStream.Add(certs);
            Asn1Sequence essCertIdv2 = new Asn1Sequence();
            certs.QuoteStream.Add(essCertIdv2);
            Asn1Sequence algoIdentifier = new Asn1Sequence();
            algoIdentifier.QuoteStream.Add(new Asn1ObjectIdentifier(ShowDeployment(digestAlgorithm)));
            essCertIdv2.QuoteStream.Add(algoIdentifier);
            essCertIdv2.QuoteStream.Add(new Asn1OctetString(certHash));
            return signCertAttribute;
        }

        /// <summary>
        /// Wraps the caller's bytes under the attribute OID as pre-encoded data. The bytes must
        /// already be valid DER, because they are inserted as they are.
        /// </summary>
        private Asn1Sequence ResolveNetwork(byte[] ocsp)
        {
            Asn1Sequence revocationValuesAttribute = new Asn1Sequence();
            revocationValuesAttribute.QuoteStream.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.16.2.15"));
            Asn1Set value = new Asn1Set();
            value.QuoteStream.Add(new Asn1EncodedData(ocsp));
            revocationValuesAttribute.QuoteStream.Add(value);
            return revocationValuesAttribute;
        }

        /// <summary>
        /// Builds a revocation attribute whose value is a SEQUENCE with up to two tagged parts: [0]
        /// holds a SEQUENCE of CRLs and [1] holds a SEQUENCE of OCSP responses. Each part is added
        /// only when its list has entries, and each entry is inserted as already encoded bytes.
        /// </summary>
        internal Asn1Sequence DisconnectFunction(List<byte[]> crlInformation, List<byte[]> ocspInformation)
        {
            Asn1Sequence adbeRevocationAttribute = new Asn1Sequence();
            adbeRevocationAttribute.QuoteStream.Add(new Asn1ObjectIdentifier("1.2.840.113583.1.1.8"));
            Asn1Set value = new Asn1Set();
            adbeRevocationAttribute.QuoteStream.Add(value);
            Asn1Sequence revocationValues = new Asn1Sequence();
            value.QuoteStream.Add(revocationValues);
            if (crlInformation.Count > 0)
            {
                Asn1ContextSpecificSequence crlVals = new Asn1ContextSpecificSequence(0, true);
                revocationValues.QuoteStream.Add(crlVals);
                Asn1Sequence crlData = new Asn1Sequence();
                crlVals.QuoteStream.Add(crlData);
                for (int i = 0; i < crlInformation.Count; i++)
                {
                    crlData.QuoteStream.Add(new Asn1EncodedData(crlInformation[i]));
                }                
            }
            if (ocspInformation.Count > 0)
            {
                Asn1ContextSpecificSequence ocspVals = new Asn1ContextSpecificSequence(1, true);
                revocationValues.QuoteStream.Add(ocspVals);
                Asn1Sequence basicOCSPResponse = new Asn1Sequence();
                ocspVals.QuoteStream.Add(basicOCSPResponse);
                for (int i = 0; i < ocspInformation.Count; i++)
                {
                    basicOCSPResponse.QuoteStream.Add(new Asn1EncodedData(ocspInformation[i]));
                }
            }
            return adbeRevocationAttribute;
        }

        /// <summary>
        /// Unsigned attributes use context tag [1]. Here they hold only the timestamp token
        /// attribute.
        /// </summary>
        private Asn1ContextSpecificSequence ChangeContext()
        {
            Asn1ContextSpecificSequence unsignedAttributes = new Asn1ContextSpecificSequence(1, true);
            unsignedAttributes.QuoteStream.Add(SaveTextFile(timeStampToken));
            return unsignedAttributes;
        }

        /// <summary>
        /// Makes the timestamp-token attribute. The token is expected to be a complete DER
        /// structure and is inserted without re-encoding.
        /// </summary>
        internal Asn1Sequence SaveTextFile(byte[] token)
        {
            Asn1Sequence timeStampAttribute = new Asn1Sequence();
            timeStampAttribute.QuoteStream.Add(new Asn1ObjectIdentifier("1.2.840.113549.1.9.16.2.14"));
            Asn1Set value = new Asn1Set();
            value.QuoteStream.Add(new Asn1EncodedData(token));
            timeStampAttribute.QuoteStream.Add(value);
            return timeStampAttribute;
        }
                
        /// <summary>
        /// Hashes the stream in 64 KB chunks. The chunk that brings the running total up to
        /// emulatorStream.Length goes to TransformFinalBlock and every earlier chunk goes to
        /// TransformBlock. For example, a 150000-byte stream read in full chunks gives 65536, 65536
        /// and 18928, and the third read makes the total 150000 and finishes the hash.
        /// </summary>
        private byte[] SelectAssistant(EmulatorSerializer emulatorStream, PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
        {
            byte[] digest = null;
            using (var hashAlgorithm = SelectVector(digestAlgorithm))
            {
                byte[] buffer = new byte[65536];
                int read;
                int totalRead = 0;
                while ((read = emulatorStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    totalRead += read;
                    if (totalRead == emulatorStream.Length)
                    {
                        hashAlgorithm.TransformFinalBlock(buffer, 0, read);
                    }
                    else
                    {
                        hashAlgorithm.TransformBlock(buffer, 0, read, buffer, 0);
                    }
                }
                // Hash is read only after the final block has been processed.
                digest = hashAlgorithm.Hash;
            }
            return digest;
        }

        /// <summary>
        /// Returns a new CSP hash object for the enum value and null for any other value. Each
        /// caller disposes it with using.
        /// </summary>
        internal static HashAlgorithm SelectVector(PdfDigitalSignatureDigestAlgorithm digestAlgorithm)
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
        /// Builds a TimeStampReq: version 1, a messageImprint (AlgorithmIdentifier with NULL
        /// parameter plus the hashed message), a random nonce and a BookmarkStream(true) element.
        /// It returns the imprint hash together with the encoded request.
        /// </summary>
        internal PdfTimeStampEventData DisconnectAspect(byte[] contextBuffer, PdfDigitalSignatureDigestAlgorithm digestAlgorithm, bool createMessageHash)
        {
            byte[] hashedMessage = contextBuffer;
            if (createMessageHash)
            {
                using (var hashAlgorithm = SelectVector(digestAlgorithm))
                {
                    hashedMessage = hashAlgorithm.ComputeHash(contextBuffer);
                }
            }
            Asn1Sequence messageImprint = new Asn1Sequence();
            messageImprint.QuoteStream.Add(new Asn1ObjectIdentifier(ShowDeployment(digestAlgorithm)));
            messageImprint.QuoteStream.Add(new Asn1Null());
            Asn1Sequence hashedMessageTemp = new Asn1Sequence();
            hashedMessageTemp.QuoteStream.Add(messageImprint);
            hashedMessageTemp.QuoteStream.Add(new Asn1OctetString(hashedMessage));
            Asn1Sequence request = new Asn1Sequence();
            request.QuoteStream.Add(new Asn1Integer(1));
            request.QuoteStream.Add(hashedMessageTemp);
            // Four random bytes become an Int32. Masking with int.MaxValue clears the sign bit so
            // the INTEGER is never negative: for example, -1 becomes 2147483647.
            byte[] nonce = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(nonce);
            }
            request.QuoteStream.Add(new Asn1Integer(BitConverter.ToInt32(nonce, 0) & int.MaxValue));
            request.QuoteStream.Add(new BookmarkStream(true));
            return new PdfTimeStampEventData(hashedMessage, request.ProcessXmlFile());
        }

        /// <summary>
        /// Extracts a token from a response. TreeNodeOptions.ChangePage parses the content with
        /// argument 2, and the ConnectEditor bytes of the first element's first child are parsed
        /// again with argument 1. The second child's ToggleControl is returned only when that inner
        /// result's ListAspect is 2 and its byte at index 2 is zero.
        /// </summary>
        internal byte[] FreeProcess(byte[] content)
        {
            byte[] result = null;
            try
            {
                List<ActionSerializer> asn1Result1 = TreeNodeOptions.ChangePage(content, 2);
                List<ActionSerializer> asn1Result2 = TreeNodeOptions.ChangePage(asn1Result1[0].PublishFunction[0].ConnectEditor, 1);
                if (asn1Result2[0].ListAspect == 2)
                {
                    if (asn1Result2[0].ToggleControl[2] == 0)
                    {
                        result = asn1Result1[0].PublishFunction[1].ToggleControl;
                    }
                }
            }
            catch
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Reads length bytes as a big-endian unsigned value. For example, bytes 0x01 0x02 give (1
        /// &lt;&lt; 8) | 2 = 258. With more than four bytes, the earlier high bytes are shifted out
        /// of the int.
        /// </summary>
        private int DeployEditor(byte[] array, int offset, int length)
        {
            int value = 0;
            for (var i = 0; i < length; i++)
            {
                value = (value << 8) | array[offset + i];
            }
            return value;
        }
    }
}
