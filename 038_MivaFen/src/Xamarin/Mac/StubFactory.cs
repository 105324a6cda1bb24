/*
 * Builds a DER-encoded signed-data structure over the bytes of a QueueHelper stream by nesting the
 * Asn1 sequence, set and context-tagged classes. DisconnectCommand must run first: it copies the
 * certificate, chain, digest algorithm, policy and revocation data from a PdfCmsDigitalSignature
 * into fields, hashes the stream and signs the encoded signed attributes. The signing is done
 * either locally with the certificate's private key or by the OnComputeSignature callback, and a
 * timestamp token over the signature value is fetched if a callback asks for one. ListDatabase
 * then reads the same fields to assemble the final container. DisconnectPlugin separately hashes
 * the stream for a document timestamp and returns the token its callback supplies.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.Mac
{
    internal class StubFactory
    {
        /// <summary>
        /// Source of the bytes to sign; it is read to its end on each digest, both in
        /// DisconnectCommand and in DisconnectPlugin.
        /// </summary>
        private QueueHelper stream;

        private X509Certificate2 certificate;

        private List<X509Certificate2> certificateChain;

        private PdfDigitalSignatureDigestAlgorithm digestAlgorithm;

        /// <summary>
        /// Digest of the whole stream. It is written by DisconnectCommand and again by
        /// DisconnectPlugin, and ListDatabase reads whichever value was stored last.
        /// </summary>
        private byte[] documentDigest;

        /// <summary>
        /// Raw signature bytes; stays null until DisconnectCommand produces them, and while null
        /// ListDatabase returns null.
        /// </summary>
        private byte[] signatureValue;

        private byte[] signaturePolicyIdentifier;

        private List<byte[]> ocspResponses;

        private List<byte[]> crls;

        /// <summary>
        /// Token bytes; added as an unsigned attribute only when non-null. It is overwritten by
        /// each timestamp request that yields a token.
        /// </summary>
        private byte[] timeStampToken;

        internal StubFactory(QueueHelper stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Captures all signing inputs into fields, then computes the signature value and an
        /// optional signature timestamp. The fields set here are the ones ListDatabase later reads,
        /// so this method must run before ListDatabase.
        /// </summary>
        internal void DisconnectCommand(PdfCmsDigitalSignature signature)
        {
            certificate = signature.Certificate;
            certificateChain = signature.ChangeNode(false);
            digestAlgorithm = signature.SignatureDigestAlgorithm;
            signaturePolicyIdentifier = signature.SignaturePolicyIdentifier;
            ocspResponses = signature.OcspInformation;
            crls = signature.CrlInformation;
            documentDigest = ComputeStreamDigest(stream, digestAlgorithm);
            // The signed attributes are built under a [0] context tag, which is the form stored in
            // the signer info. The same elements are copied into a plain set below, and the
            // signature is computed over that set-tagged encoding rather than over the [0]-tagged
            // one.
            Asn1ContextSpecificSequence asn1ContextSpecificSequence = BuildSignedAttributes(documentDigest, crls, ocspResponses, signaturePolicyIdentifier);
            Asn1Set asn1Set = new Asn1Set();
            for (int i = 0; i < asn1ContextSpecificSequence.DisconnectPlugin.Count; i++)
            {
                asn1Set.DisconnectPlugin.Add(asn1ContextSpecificSequence.DisconnectPlugin[i]);
            }
            byte[] array = asn1Set.BuildActivity();
            // With no external signer callback, the signature is made locally from the
            // certificate's private key.
            if (signature.OnComputeSignature == null)
            {
                using (HashAlgorithm hashAlgorithm = ReplaceMenuItem(digestAlgorithm))
                {
                    // Only the attribute bytes are hashed here. The document digest reaches the
                    // signature through the message digest attribute inside those bytes.
                    byte[] rgbHash = hashAlgorithm.ComputeHash(array);
                    string rgbOID = TestStub(digestAlgorithm);
                    AsymmetricAlgorithm privateKey = certificate.PrivateKey;
                    RSACryptoServiceProvider rSACryptoServiceProvider = privateKey as RSACryptoServiceProvider;
                    // An exportable RSA key is copied into a temporary provider. PersistKeyInCsp
                    // is set to false so the copy is not kept in a key container after disposal,
                    // and SignHash is then given the digest OID from TestStub.
                    if (rSACryptoServiceProvider != null && rSACryptoServiceProvider.CspKeyContainerInfo.Exportable)
                    {
                        using (RSACryptoServiceProvider rSACryptoServiceProvider2 = new RSACryptoServiceProvider())
                        {
                            rSACryptoServiceProvider2.PersistKeyInCsp = false;
                            rSACryptoServiceProvider2.ImportParameters(rSACryptoServiceProvider.ExportParameters(true));
                            signatureValue = rSACryptoServiceProvider2.SignHash(rgbHash, rgbOID);
                        }
                    }
                    else
                    {
                        // Same approach for an exportable DSA key, with its parameters imported
                        // into a temporary non-persisted provider.
                        DSACryptoServiceProvider dSACryptoServiceProvider = privateKey as DSACryptoServiceProvider;
                        if (dSACryptoServiceProvider != null && dSACryptoServiceProvider.CspKeyContainerInfo.Exportable)
                        {
                            using (DSACryptoServiceProvider dSACryptoServiceProvider2 = new DSACryptoServiceProvider())
                            {
                                dSACryptoServiceProvider2.PersistKeyInCsp = false;
                                dSACryptoServiceProvider2.ImportParameters(dSACryptoServiceProvider.ExportParameters(true));
                                signatureValue = dSACryptoServiceProvider2.SignHash(rgbHash, rgbOID);
                            }
                        }
                        else
                        {
                            // Any other key, or a key that cannot be exported, is signed through a
                            // PKCS#1 formatter. The formatter is told the hash algorithm name
                            // matching the selected digest.
                            RSAPKCS1SignatureFormatter rSAPKCS1SignatureFormatter = new RSAPKCS1SignatureFormatter(privateKey);
                            switch (digestAlgorithm)
                            {
                                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                                    rSAPKCS1SignatureFormatter.SetHashAlgorithm(FileCollection.DetachQueue(141078));
                                    break;
                                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                                    rSAPKCS1SignatureFormatter.SetHashAlgorithm(FileCollection.DetachQueue(141087));
                                    break;
                                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                                    rSAPKCS1SignatureFormatter.SetHashAlgorithm(FileCollection.DetachQueue(141100));
                                    break;
                                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                                    rSAPKCS1SignatureFormatter.SetHashAlgorithm(FileCollection.DetachQueue(141113));
                                    break;
                            }
                            signatureValue = rSAPKCS1SignatureFormatter.CreateSignature(rgbHash);
                        }
                    }
                }
            }
            else
            {
                // The external signer receives both the document digest and the encoded attribute
                // set. Whatever it puts into Signature becomes the signature value, and a null
                // there makes ListDatabase return null.
                PdfComputeSignatureEventData pdfComputeSignatureEventData = new PdfComputeSignatureEventData(documentDigest, array);
                signature.OnComputeSignature(signature, pdfComputeSignatureEventData);
                signatureValue = pdfComputeSignatureEventData.Signature;
            }
            // A signature timestamp is requested only when a callback is registered and a
            // signature exists. LoadImage hashes the signature value with
            // TimestampDigestAlgorithm, because createDigest is true.
            if (signature.OnSignatureTimestampNeeded != null && signatureValue != null)
            {
                PdfTimeStampEventData pdfTimeStampEventData = LoadImage(signatureValue, signature.TimestampDigestAlgorithm, createDigest: true);
                signature.OnSignatureTimestampNeeded(pdfTimeStampEventData);
                timeStampToken = pdfTimeStampEventData.TimeStampToken;
                // The callback may supply the token directly or a full response. If it only
                // supplies a response, the token is extracted from it, and an extraction failure
                // leaves the token null.
                if (timeStampToken == null && pdfTimeStampEventData.TimeStampResponse != null)
                {
                    timeStampToken = CheckDatabase(pdfTimeStampEventData.TimeStampResponse);
                }
            }
        }

        /// <summary>
        /// Requests a document timestamp over the stream digest, which is passed to LoadImage
        /// unhashed (createDigest false). With a null callback nothing is computed, and the method
        /// returns whatever token an earlier call left in the field, or null.
        /// </summary>
        internal byte[] DisconnectPlugin(PdfDigitalSignatureDigestAlgorithm algorithm, SignatureTimestampNeeded timestampNeeded)
        {
            if (timestampNeeded != null)
            {
                // This overwrites documentDigest. If the call comes between DisconnectCommand and
                // ListDatabase, the message digest attribute rebuilt later holds this digest
                // rather than the one that was signed.
                documentDigest = ComputeStreamDigest(stream, algorithm);
                PdfTimeStampEventData pdfTimeStampEventData = LoadImage(documentDigest, algorithm, createDigest: false);
                timestampNeeded(pdfTimeStampEventData);
                timeStampToken = pdfTimeStampEventData.TimeStampToken;
                if (timeStampToken == null && pdfTimeStampEventData.TimeStampResponse != null)
                {
                    timeStampToken = CheckDatabase(pdfTimeStampEventData.TimeStampResponse);
                }
            }
            return timeStampToken;
        }

        /// <summary>
        /// Assembles the final encoding. It needs certificate, certificateChain and the other
        /// fields from DisconnectCommand. The layout is an outer sequence holding an identifier and
        /// a [0] wrapper around an inner sequence of version 1, a digest algorithm set, a content
        /// info with only an identifier and no content, the certificates and the signer set.
        /// </summary>
        internal byte[] ListDatabase()
        {
            if (signatureValue == null)
            {
                return null;
            }
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            asn1Sequence.DisconnectPlugin.Add(new Asn1ObjectIdentifier(FileCollection.DetachQueue(140777)));
            Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(0, true);
            asn1Sequence.DisconnectPlugin.Add(asn1ContextSpecificSequence);
            Asn1Sequence asn1Sequence2 = new Asn1Sequence();
            asn1ContextSpecificSequence.DisconnectPlugin.Add(asn1Sequence2);
            asn1Sequence2.DisconnectPlugin.Add(new Asn1Integer(1));
            asn1Sequence2.DisconnectPlugin.Add(BuildDigestAlgorithmSet());
            Asn1Sequence asn1Sequence3 = new Asn1Sequence();
            asn1Sequence3.DisconnectPlugin.Add(new Asn1ObjectIdentifier(FileCollection.DetachQueue(141126)));
            asn1Sequence2.DisconnectPlugin.Add(asn1Sequence3);
            Asn1ContextSpecificSequence asn1ContextSpecificSequence2 = new Asn1ContextSpecificSequence(0, true);
            asn1Sequence2.DisconnectPlugin.Add(asn1ContextSpecificSequence2);
            // Each chain certificate is inserted as already-encoded raw DER, kept in the order
            // returned by ChangeNode(false).
            for (int i = 0; i < certificateChain.Count; i++)
            {
                asn1ContextSpecificSequence2.DisconnectPlugin.Add(new Asn1EncodedData(certificateChain[i].RawData));
            }
            Asn1Set asn1Set = new Asn1Set();
            asn1Sequence2.DisconnectPlugin.Add(asn1Set);
            asn1Set.DisconnectPlugin.Add(BuildSignerInfo());
            return asn1Sequence.BuildActivity();
        }

        /// <summary>
        /// Wraps the digest algorithm identifier, made of an OID plus a null parameter, in a
        /// one-element set. The signer info reuses only that single element.
        /// </summary>
        private Asn1Set BuildDigestAlgorithmSet()
        {
            Asn1Set asn1Set = new Asn1Set();
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            string rgbOID = TestStub(digestAlgorithm);
            asn1Sequence.DisconnectPlugin.Add(new Asn1ObjectIdentifier(rgbOID));
            asn1Sequence.DisconnectPlugin.Add(new Asn1Null());
            asn1Set.DisconnectPlugin.Add(asn1Sequence);
            return asn1Set;
        }

        /// <summary>
        /// Maps the four supported digest algorithms to their OID strings. Any other value yields
        /// an empty string.
        /// </summary>
        internal static string TestStub(PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            string result = "";
            switch (algorithm)
            {
                case PdfDigitalSignatureDigestAlgorithm.Sha1:
                    result = FileCollection.DetachQueue(140818);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha256:
                    result = FileCollection.DetachQueue(140845);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha384:
                    result = FileCollection.DetachQueue(140890);
                    break;
                case PdfDigitalSignatureDigestAlgorithm.Sha512:
                    result = FileCollection.DetachQueue(140935);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds the signer entry in this order: version 1, issuer name plus serial number, digest
        /// algorithm, signed attributes, signature algorithm and signature octets, then the
        /// unsigned attributes only if a timestamp token exists.
        /// </summary>
        private Asn1Sequence BuildSignerInfo()
        {
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            asn1Sequence.DisconnectPlugin.Add(new Asn1Integer(1));
            Asn1Sequence asn1Sequence2 = new Asn1Sequence();
            asn1Sequence.DisconnectPlugin.Add(asn1Sequence2);
            asn1Sequence2.DisconnectPlugin.Add(new Asn1EncodedData(certificate.IssuerName.RawData));
            asn1Sequence2.DisconnectPlugin.Add(new Asn1Integer(certificate.SerialNumber));
            Asn1Set asn1Set = BuildDigestAlgorithmSet();
            // The signer entry holds one algorithm identifier rather than a set, so only the first
            // element of the helper's set is taken.
            asn1Sequence.DisconnectPlugin.Add(asn1Set.DisconnectPlugin[0]);
            // The signed attributes are rebuilt from the fields instead of being stored. The
            // encoding matches what was signed only while documentDigest, crls, ocspResponses and
            // the policy identifier are unchanged since DisconnectCommand.
            asn1Sequence.DisconnectPlugin.Add(BuildSignedAttributes(documentDigest, crls, ocspResponses, signaturePolicyIdentifier));
            Asn1Sequence asn1Sequence3 = new Asn1Sequence();
            // The signature algorithm is given as the certificate's public key OID with null
            // parameters, regardless of the digest that was chosen.
            asn1Sequence3.DisconnectPlugin.Add(new Asn1ObjectIdentifier(certificate.PublicKey.Oid.Value));
            asn1Sequence3.DisconnectPlugin.Add(new Asn1Null());
            asn1Sequence.DisconnectPlugin.Add(asn1Sequence3);
            asn1Sequence.DisconnectPlugin.Add(new Asn1OctetString(signatureValue));
            if (timeStampToken != null)
            {
                asn1Sequence.DisconnectPlugin.Add(BuildUnsignedAttributes());
            }
            return asn1Sequence;
        }

        /// <summary>
        /// Builds the signed attributes in a fixed order: the content type attribute, the message
        /// digest, the signer certificate reference, the policy when present and revocation data
        /// when either list has entries. Both lists must be non-null, since their Count is read.
        /// </summary>
        private Asn1ContextSpecificSequence BuildSignedAttributes(byte[] digest, List<byte[]> crlList, List<byte[]> ocspList, byte[] policyIdentifier)
        {
            Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(0, true);
            asn1ContextSpecificSequence.DisconnectPlugin.Add(BuildContentTypeAttribute());
            asn1ContextSpecificSequence.DisconnectPlugin.Add(BuildMessageDigestAttribute(digest));
            asn1ContextSpecificSequence.DisconnectPlugin.Add(BatchBuildTemplate(certificate, digestAlgorithm));
            if (policyIdentifier != null)
            {
                asn1ContextSpecificSequence.DisconnectPlugin.Add(BuildSignaturePolicyAttribute(policyIdentifier));
            }
            if (crlList.Count > 0 || ocspList.Count > 0)
            {
                asn1ContextSpecificSequence.DisconnectPlugin.Add(CloseResource(crlList, ocspList));
            }
            return asn1ContextSpecificSequence;
        }

        /// <summary>
        /// Attribute made of an identifier followed by a set that holds one object identifier, the
        /// same identifier used as the content type in ListDatabase.
        /// </summary>
        private Asn1Sequence BuildContentTypeAttribute()
        {
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            asn1Sequence.DisconnectPlugin.Add(new Asn1ObjectIdentifier(FileCollection.DetachQueue(141167)));
            Asn1Set asn1Set = new Asn1Set();
            asn1Set.DisconnectPlugin.Add(new Asn1ObjectIdentifier(FileCollection.DetachQueue(141126)));
            asn1Sequence.DisconnectPlugin.Add(asn1Set);
            return asn1Sequence;
        }

        /// <summary>
        /// Attribute whose single value is the stream digest as an octet string. Its value is the
        /// link between the signature and the document bytes.
        /// </summary>
        private Asn1Sequence BuildMessageDigestAttribute(byte[] digest)
        {
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            asn1Sequence.DisconnectPlugin.Add(new Asn1ObjectIdentifier(FileCollection.DetachQueue(141208)));
            Asn1Set asn1Set = new Asn1Set();
            asn1Set.DisconnectPlugin.Add(new Asn1OctetString(digest));
            asn1Sequence.DisconnectPlugin.Add(asn1Set);
            return asn1Sequence;
        }

        /// <summary>
        /// Builds an attribute that binds the signer certificate. The DER bytes of the certificate
        /// are hashed with the chosen algorithm and placed four levels deep, after an algorithm
        /// identifier that has no null parameter.
        /// </summary>
        internal Asn1Sequence BatchBuildTemplate(X509Certificate2 signerCertificate, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] array = null;
            using (HashAlgorithm hashAlgorithm = ReplaceMenuItem(algorithm))
            {
                array = hashAlgorithm.ComputeHash(signerCertificate.RawData);
            }
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            asn1Sequence.DisconnectPlugin.Add(new Asn1ObjectIdentifier(FileCollection.DetachQueue(141249)));
            Asn1Set asn1Set = new Asn1Set();
            asn1Sequence.DisconnectPlugin.Add(asn1Set);
            Asn1Sequence asn1Sequence2 = new Asn1Sequence();
            asn1Set.DisconnectPlugin.Add(asn1Sequence2);
            Asn1Sequence asn1Sequence3 = new Asn1Sequence();
            asn1Sequence2.DisconnectPlugin.Add(asn1Sequence3);
            Asn1Sequence asn1Sequence4 = new Asn1Sequence();
            asn1Sequence3.DisconnectPlugin.Add(asn1Sequence4);
            Asn1Sequence asn1Sequence5 = new Asn1Sequence();
            asn1Sequence5.DisconnectPlugin.Add(new Asn1ObjectIdentifier(TestStub(algorithm)));
            asn1Sequence4.DisconnectPlugin.Add(asn1Sequence5);
            asn1Sequence4.DisconnectPlugin.Add(new Asn1OctetString(array));
            return asn1Sequence;
        }

        /// <summary>
        /// The policy identifier bytes are inserted as a pre-encoded value, so they must already be
        /// valid DER.
        /// </summary>
        private Asn1Sequence BuildSignaturePolicyAttribute(byte[] policyIdentifier)
        {
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            asn1Sequence.DisconnectPlugin.Add(new Asn1ObjectIdentifier(FileCollection.DetachQueue(141302)));
            Asn1Set asn1Set = new Asn1Set();
            asn1Set.DisconnectPlugin.Add(new Asn1EncodedData(policyIdentifier));
            asn1Sequence.DisconnectPlugin.Add(asn1Set);
            return asn1Sequence;
        }

        /// <summary>
        /// Builds the revocation attribute. Its inner sequence holds an optional [0] sequence of
        /// CRLs and an optional [1] sequence of OCSP responses, each entry inserted pre-encoded.
        /// With both lists empty the inner sequence would be empty, which is why
        /// BuildSignedAttributes skips the call in that case.
        /// </summary>
        internal Asn1Sequence CloseResource(List<byte[]> crlList, List<byte[]> ocspList)
        {
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            asn1Sequence.DisconnectPlugin.Add(new Asn1ObjectIdentifier(FileCollection.DetachQueue(141355)));
            Asn1Set asn1Set = new Asn1Set();
            asn1Sequence.DisconnectPlugin.Add(asn1Set);
            Asn1Sequence asn1Sequence2 = new Asn1Sequence();
            asn1Set.DisconnectPlugin.Add(asn1Sequence2);
            if (crlList.Count > 0)
            {
                Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(0, true);
                asn1Sequence2.DisconnectPlugin.Add(asn1ContextSpecificSequence);
                Asn1Sequence asn1Sequence3 = new Asn1Sequence();
                asn1ContextSpecificSequence.DisconnectPlugin.Add(asn1Sequence3);
                for (int i = 0; i < crlList.Count; i++)
                {
                    asn1Sequence3.DisconnectPlugin.Add(new Asn1EncodedData(crlList[i]));
                }
            }
            if (ocspList.Count > 0)
            {
                Asn1ContextSpecificSequence asn1ContextSpecificSequence2 = new Asn1ContextSpecificSequence(1, true);
                asn1Sequence2.DisconnectPlugin.Add(asn1ContextSpecificSequence2);
                Asn1Sequence asn1Sequence4 = new Asn1Sequence();
                asn1ContextSpecificSequence2.DisconnectPlugin.Add(asn1Sequence4);
                for (int i = 0; i < ocspList.Count; i++)
                {
                    asn1Sequence4.DisconnectPlugin.Add(new Asn1EncodedData(ocspList[i]));
                }
            }
            return asn1Sequence;
        }

        /// <summary>
        /// Unsigned attributes use context tag [1], as opposed to the [0] tag of the signed
        /// attributes, and carry only the timestamp token attribute.
        /// </summary>
        private Asn1ContextSpecificSequence BuildUnsignedAttributes()
        {
            Asn1ContextSpecificSequence asn1ContextSpecificSequence = new Asn1ContextSpecificSequence(1, true);
            asn1ContextSpecificSequence.DisconnectPlugin.Add(BuildConnection(timeStampToken));
            return asn1ContextSpecificSequence;
        }

        /// <summary>
        /// Attribute wrapping the token as a single pre-encoded value. It does not parse or check
        /// the token.
        /// </summary>
        internal Asn1Sequence BuildConnection(byte[] token)
        {
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            asn1Sequence.DisconnectPlugin.Add(new Asn1ObjectIdentifier(FileCollection.DetachQueue(141396)));
            Asn1Set asn1Set = new Asn1Set();
            asn1Set.DisconnectPlugin.Add(new Asn1EncodedData(token));
            asn1Sequence.DisconnectPlugin.Add(asn1Set);
            return asn1Sequence;
        }

        /// <summary>
        /// Hashes the stream in 64 KiB chunks. Because the last chunk is recognised by the running
        /// byte count, reading starts from the stream's current position and the count must reach
        /// source.Length.
        /// </summary>
        private byte[] ComputeStreamDigest(QueueHelper source, PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            byte[] result = null;
            using (HashAlgorithm hashAlgorithm = ReplaceMenuItem(algorithm))
            {
                byte[] array = new byte[65536];
                int num = 0;
                int num2;
                while ((num2 = source.Read(array, 0, array.Length)) > 0)
                {
                    num += num2;
                    // Example: with a Length of 100000, the first read of 65536 bytes goes to
                    // TransformBlock. The second read of 34464 brings the total to 100000, so
                    // TransformFinalBlock finishes the hash, and the next read returns 0 and ends
                    // the loop.
                    if (num == source.Length)
                    {
                        hashAlgorithm.TransformFinalBlock(array, 0, num2);
                    }
                    else
                    {
                        hashAlgorithm.TransformBlock(array, 0, num2, array, 0);
                    }
                }
                result = hashAlgorithm.Hash;
            }
            return result;
        }

        /// <summary>
        /// Creates a new hash instance for the given algorithm, and callers dispose it. Values
        /// other than the four listed return null.
        /// </summary>
        internal static HashAlgorithm ReplaceMenuItem(PdfDigitalSignatureDigestAlgorithm algorithm)
        {
            HashAlgorithm result = null;
            switch (algorithm)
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
        /// Builds a timestamp request: version 1, a message imprint of algorithm identifier plus
        /// hash, a random non-negative integer from Random.Next, and an OptionsSerializer built
        /// with true. When createDigest is true the input is hashed first, and the value that was
        /// imprinted is returned alongside the encoded request.
        /// </summary>
        internal PdfTimeStampEventData LoadImage(byte[] data, PdfDigitalSignatureDigestAlgorithm algorithm, bool createDigest)
        {
            byte[] array = data;
            if (createDigest)
            {
                using (HashAlgorithm hashAlgorithm = ReplaceMenuItem(algorithm))
                {
                    array = hashAlgorithm.ComputeHash(data);
                }
            }
            Asn1Sequence asn1Sequence = new Asn1Sequence();
            asn1Sequence.DisconnectPlugin.Add(new Asn1ObjectIdentifier(TestStub(algorithm)));
            asn1Sequence.DisconnectPlugin.Add(new Asn1Null());
            Asn1Sequence asn1Sequence2 = new Asn1Sequence();
            asn1Sequence2.DisconnectPlugin.Add(asn1Sequence);
            asn1Sequence2.DisconnectPlugin.Add(new Asn1OctetString(array));
            Asn1Sequence asn1Sequence3 = new Asn1Sequence();
            asn1Sequence3.DisconnectPlugin.Add(new Asn1Integer(1));
            asn1Sequence3.DisconnectPlugin.Add(asn1Sequence2);
            Random random = new Random();
            asn1Sequence3.DisconnectPlugin.Add(new Asn1Integer(random.Next()));
            asn1Sequence3.DisconnectPlugin.Add(new OptionsSerializer(true));
            return new PdfTimeStampEventData(array, asn1Sequence3.BuildActivity());
        }

        /// <summary>
        /// Pulls the token out of a response. It parses the response, reads the first child of the
        /// first element, and checks that child's value: it must parse to an element whose
        /// ChangeNode is 2 and whose third PrintServer byte is 0. Only then are the second child's
        /// PrintServer bytes returned. Any exception, such as a short list or index, is swallowed
        /// and yields null.
        /// </summary>
        internal byte[] CheckDatabase(byte[] response)
        {
            byte[] result = null;
            try
            {
                List<DockingPaneInvoker> list = ActivatorService.GeneratePlugin(response, 2);
                List<DockingPaneInvoker> list2 = ActivatorService.GeneratePlugin(list[0].ProcessLine[0].ConnectActivity, 1);
                if (list2[0].ChangeNode == 2)
                {
                    if (list2[0].PrintServer[2] == 0)
                    {
                        result = list[0].ProcessLine[1].PrintServer;
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Folds count bytes starting at offset into an int, most significant byte first. For
        /// example, bytes 0x01 0x02 give 0x0102, which is 258.
        /// </summary>
        private int ReadInteger(byte[] data, int offset, int count)
        {
            int num = 0;
            for (int i = 0; i < count; i++)
            {
                num = (num << 8) | data[offset + i];
            }
            return num;
        }
    }
}
