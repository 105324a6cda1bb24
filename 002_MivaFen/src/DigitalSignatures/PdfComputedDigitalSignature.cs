/*
 * Reads back a signature whose dictionary already exists. The hex text in its Contents entry is
 * turned into bytes, parsed as ASN.1, and walked as a PKCS#7 SignedData structure to get the
 * signer's certificate and digest algorithm. The ByteRange entry, checked in GetByteRange, drives
 * both SaveSignedCopy, which copies the listed regions of a signed file to another stream, and
 * GetSignedBytes, which hands them to SignedRangeStream. Certificate and SignatureDigestAlgorithm
 * decode lazily and cache their results in the certificate and digestAlgorithm fields, while
 * DecodeSignature keeps no state and reparses on every call.
 */
using System;
using MivaFen.DigitalSignatures.Asn1;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Core.Cos;
using MivaFen.NetCore;
using MivaFen.Core;
using System.IO;

namespace MivaFen.DigitalSignatures
{
    public class PdfComputedDigitalSignature : PdfBaseDigitalSignature
    {
        /// <summary>
        /// Wraps the given dictionary. Every other member reads the signature entries through
        /// InternalSignatureDictionary, so this must be the dictionary that holds Contents and
        /// ByteRange.
        /// </summary>
        internal PdfComputedDigitalSignature(PdfCosDictionary cosDictionary)
        {
            this.InternalSignatureDictionary = new PdfSignatureDictionary(cosDictionary);
            this.InternalSignatureDictionary.MayContainReferences = false;
        }

        public PdfCosDictionary CosDictionary
        {
            get
            {
                return this.InternalSignatureDictionary;
            }
        }

        public override X509Certificate2 Certificate
        {
            get
            {
                // The cache test is on null, so if the signature cannot be decoded or no
                // certificate matches, each later read decodes Contents again.
                if (this.certificate == null)
                {
                    var data = this.DecodeSignature();
                    this.certificate = this.GetSigningCertificate(data);
                }

                return this.certificate;
            }
        }

        public override PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
        {
            get
            {
                // Unknown doubles as the not-yet-computed marker, so an unrecognised or
                // undecodable algorithm causes a fresh decode on every read.
                if (this.digestAlgorithm == PdfDigitalSignatureDigestAlgorithm.Unknown)
                {
                    Asn1Object[] asn = this.DecodeSignature();
                    this.digestAlgorithm = this.GetDigestAlgorithm(asn);
                }

                return this.digestAlgorithm;
            }
        }

        public string GetRawSignatureData()
        {
            string rawData = null;

            // Only a raw string counts; a missing entry or any other Contents type yields null.
            // The raw value keeps its angle-bracket delimiters, which GetSignatureData depends on.
            PdfCosRawString data = this.InternalSignatureDictionary[PdfNames.Contents] as PdfCosRawString;
            if (data != null)
            {
                rawData = data.Value;
            }

            return rawData;
        }

        public byte[] GetSignatureData()
        {
            byte[] signatureData = null;
            string rawData = this.GetRawSignatureData();
            if (rawData != null)
            {
                // Contents must be a bracketed hex string; anything else leaves the result null.
                // For example, "<0A1B>" becomes "0A1B", which gives the two bytes 0x0A and 0x1B.
                // With an odd digit count, integer division drops the last digit.
                if (rawData.StartsWith("<"))
                {
                    if (rawData.EndsWith(">"))
                    {
                        rawData = rawData.Substring(1, rawData.Length - 2);
                        signatureData = new byte[rawData.Length / 2];
                        byte b = 0;
                        for (int i = 0; i < signatureData.Length; i++)
                        {
                            // If a pair is not valid hex, TryParse sets b to 0, so that byte is
                            // stored as zero and no exception is thrown.
                            byte.TryParse(rawData.Substring(2 * i, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out b);
                            signatureData[i] = b;
                        }
                    }
                }
            }
            return signatureData;
        }

        public void SaveSignedCopy(System.IO.Stream signedFile, System.IO.Stream output)
        {
            // GetByteRange throws InvalidOperationException when ByteRange is missing, empty or
            // has an odd count.
            long[] byteRange = this.GetByteRange();

            byte[] buffer = new byte[0x10000];
            // The four-entry form has one gap between its two regions, and that gap is filled with
            // the raw Contents text. For example, [0, 100, 200, 50] copies bytes 0 to 99, writes
            // Contents, then copies 50 bytes starting at offset 200. Any other even length copies
            // each (offset, length) pair back to back with nothing written between them.
            if (byteRange.Length == 4)
            {
                //Read part 1
                this.CopyRange(signedFile, byteRange[0], byteRange[1], output, buffer);

                string data = this.GetRawSignatureData();
                if (data != null)
                {
                    ContentStreamWriter.WriteText(output, data);
                }

                this.CopyRange(signedFile, byteRange[2], byteRange[3], output, buffer);
            }
            else
            {
                for (int i = 0; i < byteRange.Length; i = i + 2)
                {
                    this.CopyRange(signedFile, byteRange[i], byteRange[i + 1], output, buffer);
                }
            }
        }

        public byte[] GetSignedBytes(Stream signedFile)
        {
            long[] byteRange = this.GetByteRange();
            // SignedRangeStream receives the full offset/length list and returns the signed
            // regions joined together.
            SignedRangeStream reader = new SignedRangeStream(signedFile, byteRange);

            return reader.GetSignedBytes();
        }

        public Asn1Object[] DecodeSignature()
        {
            Asn1Object[] asn1Objects = null;
            byte[] data = this.GetSignatureData();
            if (data != null)
            {
                // The DER bytes are first parsed into a node tree and then turned into typed
                // objects. Callers treat the first top-level object as the ContentInfo sequence.
                List<Asn1TreeNode> buffer = Asn1TreeParser.ParseNodes(data, 999);
                List<Asn1Object> objects = new List<Asn1Object>();
                Asn1TreeParser.CreateObjects(buffer, objects);
                asn1Objects = objects.ToArray();
            }
            return asn1Objects;
        }

        private byte[] ComputeHash(SignedRangeStream manager, System.Security.Cryptography.HashAlgorithm algorithm)
        {
            byte[] buffer = new byte[0x10000];
            int total = 0;
            int read = 0;
            // Each chunk goes to TransformBlock, except the chunk that brings the running total to
            // manager.Length. That chunk goes to TransformFinalBlock, so algorithm.Hash is set
            // when the loop ends.
            while ((read = manager.Read(buffer, 0, buffer.Length)) > 0)
            {
                total += read;
                if (total == manager.Length)
                {
                    algorithm.TransformFinalBlock(buffer, 0, read);
                }
                else
                {
                    algorithm.TransformBlock(buffer, 0, read, buffer, 0);
                }
            }
            return algorithm.Hash;
        }

        private long[] GetByteRange()
        {
            PdfCosArray byteRangeArray = this.InternalSignatureDictionary[PdfNames.ByteRange] as PdfCosArray;
            if (byteRangeArray == null)
            {
                throw new InvalidOperationException("ByteRange entry is missing from the signature dictionary");
            }

            // Entries are read as ints and widened to long below.
            int[] rangeTemp = byteRangeArray.ToIntArray();
            if (rangeTemp.Length == 0)
            {
                throw new InvalidOperationException("ByteRange entry is empty");
            }

            // Entries must come in (offset, length) pairs.
            if (rangeTemp.Length % 2 == 1)
            {
                throw new InvalidOperationException("ByteRange entry has an invalid number of elements");
            }

            long[] byteRange = new long[rangeTemp.Length];
            for (int i = 0; i < byteRange.Length; i++)
            {
                byteRange[i] = rangeTemp[i];
            }
            return byteRange;
        }

        private void CopyRange(Stream signedFile, long start, long count, Stream output, byte[] buffer)
        {
            // Seeks to start, then reads at most count bytes in chunks of up to buffer.Length. It
            // stops when count reaches zero or the stream returns no data.
            signedFile.Position = start;
            {
                int read = signedFile.Read(buffer, 0, Math.Min((int)count, buffer.Length));
                while (read > 0)
                {
                    output.Write(buffer, 0, read);
                    count -= read;
                    read = signedFile.Read(buffer, 0, Math.Min((int)count, buffer.Length));
                }
            }
        }

        #region Signature Parsing

        private X509Certificate2 GetSigningCertificate(Asn1Object[] asn1)
        {
            if (asn1 == null || asn1.Length == 0)
            {
                return null;
            }

            // Only the first top-level object is examined. If it is not a sequence, the cast gives
            // null and GetSignerInfo returns null.
            return this.FindSigningCertificate(asn1[0] as Asn1Sequence);
        }

        /// <summary>
        /// Walks a PKCS#7 ContentInfo down to its single SignerInfo. Element 0 must be the
        /// signedData OID, and element 1 must be a [0]-tagged wrapper whose first child is the
        /// SignedData sequence. Any mismatch returns null. signedData is also passed out because
        /// the certificate list lives there.
        /// </summary>
        private Asn1Sequence GetSignerInfo(Asn1Sequence sequence, out Asn1Sequence signedData)
        {
            signedData = null;

            if (sequence == null || sequence.Count == 0)
            {
                return null;
            }

            //signedData OID
            Asn1ObjectIdentifier signedDataOid = sequence[0] as Asn1ObjectIdentifier;
            if (signedDataOid == null)
            {
                return null;
            }

            if (signedDataOid.Value != "1.2.840.113549.1.7.2")
            {
                return null;
            }

            //signedData
            Asn1ContextSpecificSequence optionalSignedData = sequence[1] as Asn1ContextSpecificSequence;
            if (optionalSignedData == null || optionalSignedData.TagNumber != 0)
            {
                return null;
            }

            signedData = optionalSignedData[0] as Asn1Sequence;
            if (signedData == null || signedData.Count < 4)
            {
                return null;
            }

            //signerInfo
            Asn1Set signerInfos = signedData[signedData.Count - 1] as Asn1Set;
            if (signerInfos == null || signerInfos.Count != 1)
            {
                return null;
            }

            Asn1Sequence signerInfo = signerInfos[0] as Asn1Sequence;
            // A SignerInfo has five required fields and up to two optional tagged ones, which
            // gives 5 to 7 elements.
            if (signerInfo == null || signerInfo.Count < 5 || signerInfo.Count > 7)
            {
                return null;
            }

            return signerInfo;
        }

        private X509Certificate2 FindSigningCertificate(Asn1Sequence sequence)
        {
            X509Certificate2 signingCertificate = null;

            Asn1Sequence signedData;
            Asn1Sequence signerInfo = this.GetSignerInfo(sequence, out signedData);
            if (signerInfo == null)
            {
                return null;
            }

            // signerInfo[1] is the signer identifier. The [0]-tagged key-identifier form passes
            // this check, but nothing searches by it, so the result stays null. Only the
            // issuer-and-serial form leads to a certificate.
            Asn1ContextSpecificSequence subjectKeyIdentifier = signerInfo[1] as Asn1ContextSpecificSequence;
            if (subjectKeyIdentifier != null)
            {
                if (subjectKeyIdentifier.TagNumber != 0)
                {
                    return null;
                }
            }
            else
            {
                //signerIdentifier
                Asn1Sequence signerIdentifier = signerInfo[1] as Asn1Sequence;
                if (signerIdentifier == null || signerIdentifier.Count != 2)
                {
                    return null;
                }

                Asn1Integer serialNumber = signerIdentifier[1] as Asn1Integer;
                if (serialNumber == null)
                {
                    return null;
                }

                //certificates
                Asn1ContextSpecificSequence optionalCertificates = signedData[3] as Asn1ContextSpecificSequence;
                if (optionalCertificates == null || optionalCertificates.TagNumber != 0)
                {
                    return null;
                }

                for (int i = 0; i < optionalCertificates.Count; i++)
                {
                    Asn1Sequence cert = optionalCertificates[i] as Asn1Sequence;
                    if (cert == null)
                    {
                        continue;
                    }

                    if (cert.Count == 0)
                    {
                        continue;
                    }

                    Asn1Sequence tbsCertificate = cert[0] as Asn1Sequence;
                    if (tbsCertificate == null)
                    {
                        continue;
                    }

                    // Index 1 of the TBSCertificate is the serial number when the explicit version
                    // field occupies index 0. The match compares only serial numbers; the issuer
                    // is not checked.
                    Asn1Integer serialNumber2 = tbsCertificate[1] as Asn1Integer;
                    if (serialNumber2 == null)
                    {
                        continue;
                    }

                    if (serialNumber.Equals(serialNumber2))
                    {
                        // The matched certificate sequence is re-encoded to DER to build the
                        // X509Certificate2.
                        signingCertificate = new X509Certificate2(cert.GetDerEncoded());
                        break;
                    }
                }
            }
            return signingCertificate;
        }

        #endregion

        #region Digest Parsing

        private PdfDigitalSignatureDigestAlgorithm GetDigestAlgorithm(Asn1Object[] asn1)
        {
            if (asn1 == null || asn1.Length == 0)
            {
                return PdfDigitalSignatureDigestAlgorithm.Unknown;
            }

            return this.FindDigestAlgorithm(asn1[0] as Asn1Sequence);
        }

        private PdfDigitalSignatureDigestAlgorithm FindDigestAlgorithm(Asn1Sequence sequence)
        {
            PdfDigitalSignatureDigestAlgorithm digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Unknown;

            Asn1Sequence signedData;
            Asn1Sequence signerInfo = this.GetSignerInfo(sequence, out signedData);
            if (signerInfo == null)
            {
                return digestAlgorithm;
            }

            // signerInfo[2] is the digest AlgorithmIdentifier: an OID plus optional parameters,
            // which gives one or two elements.
            Asn1Sequence algorithmIdentifier = signerInfo[2] as Asn1Sequence;
            if (algorithmIdentifier == null || algorithmIdentifier.Count < 1 || algorithmIdentifier.Count > 2)
            {
                return digestAlgorithm;
            }

            //Algorithm OID
            Asn1ObjectIdentifier algorithmOid = algorithmIdentifier[0] as Asn1ObjectIdentifier;
            if (algorithmOid == null)
            {
                return digestAlgorithm;
            }

            // Only the SHA-1 OID and the SHA-2 OIDs for 256, 384 and 512 bits are recognised; any
            // other OID leaves Unknown.
            switch (algorithmOid.Value)
            {
                case "1.3.14.3.2.26":
                    {
                        digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha1;
                        break;
                    }
                case "2.16.840.1.101.3.4.2.1":
                    {
                        digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
                        break;
                    }
                case "2.16.840.1.101.3.4.2.2":
                    {
                        digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha384;
                        break;
                    }
                case "2.16.840.1.101.3.4.2.3":
                    {
                        digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha512;
                        break;
                    }
            }

            return digestAlgorithm;
        }
        #endregion
    }
}
