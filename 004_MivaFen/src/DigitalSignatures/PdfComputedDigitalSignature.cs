/*
 * Reads an existing PDF signature from its signature dictionary. The hex Contents value is turned
 * into bytes, parsed into ASN.1 objects, and walked as a PKCS #7 / CMS SignedData structure to
 * find the signer's certificate and digest algorithm, each cached on first access. The ByteRange
 * array, read as offset/length pairs, drives the stream work. With four entries, SaveSignedCopy
 * writes the raw signature text between the two copied ranges; GetSignedBytes hands the stream and
 * ranges to a range-backed reader. GetSignerInfo is the navigation step shared by the certificate
 * and digest lookups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Xamarin.Android;
namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represents PDF digital signature that will be computed using X509Certificate.
    /// </summary>
    public class PdfComputedDigitalSignature : PdfBaseDigitalSignature
    {
        /// <summary>
        /// Initializes an <see cref="PdfComputedDigitalSignature"/> instance associated with the specified signature dictionary.
        /// </summary>
        /// <param name="signatureDictionary"></param>
        internal PdfComputedDigitalSignature(PdfCosDictionary signatureDictionary)
        {
            EnableMenu = new FunctionScope(signatureDictionary);
            EnableMenu.DeleteLine = false;
        }

        /// <summary>
        /// Gets the certificate used to sign a document.
        /// </summary>
        public override X509Certificate2 Certificate
        {
            get
            {
                // Null means not yet computed. ExtractCertificate can itself return null, for
                // example when there is no signature data or the structure does not match, and in
                // that case the signature is decoded again on every access.
                if (certificate == null)
                {
                    Asn1Object[] signature = DecodeSignature();
                    certificate = ExtractCertificate(signature);
                }
                return certificate;
            }
        }

        /// <summary>
        /// Gets the digest algorithm used in signing.
        /// </summary>
        /// <remarks>Only SHA-1, SHA-256, SHA-384 and SHA-512 are supported.</remarks>
        public override PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
        {
            get
            {
                // Unknown doubles as the "not computed" marker, so an unrecognised or unparsable
                // digest algorithm is looked up again on each access.
                if (digestAlgorithm == PdfDigitalSignatureDigestAlgorithm.Unknown)
                {
                    Asn1Object[] signature = DecodeSignature();
                    digestAlgorithm = ExtractDigestAlgorithm(signature);
                }
                return digestAlgorithm;
            }
        }

        /// <summary>
        /// Returns raw data hex string of an signature.
        /// </summary>
        /// <returns></returns>
        public string GetRawSignatureData()
        {
            string data = null;
            // A missing Contents entry, or one that is not an OptionsToken, makes this return
            // null.
            OptionsToken token = EnableMenu[PdfNames.Contents] as OptionsToken;
            if (token != null)
            {
                data = token.ConnectPartition;
            }
            return data;
        }

        /// <summary>
        /// Returns the digital signature as bytes.
        /// </summary>
        /// <returns></returns>
        public byte[] GetSignatureData()
        {
            byte[] result = null;
            string hex = GetRawSignatureData();
            if (hex != null)
            {
                // Only text wrapped in both expected delimiters is converted; any other form
                // yields null rather than an exception.
                if (hex.StartsWith(FunctionResolver.OpenNode(25674)))
                {
                    if (hex.EndsWith(FunctionResolver.OpenNode(25677)))
                    {
                        hex = hex.Substring(1, hex.Length - 2); // Remove the leading and trailing delimiters.
                        // Two hex digits make one byte, and an odd digit count drops the last
                        // digit. Example: 6 digits inside the delimiters give 3 bytes, read from
                        // the pairs at 0, 2 and 4.
                        result = new byte[hex.Length / 2];
                        byte b = 0;
                        for (int i = 0; i < result.Length; i++)
                        {
                            // When TryParse fails it sets b to 0, so that byte is stored as 0 and
                            // conversion continues with the next pair.
                            bool parsed = byte.TryParse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b);
                            result[i] = b;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Saves signed copy of a document to the destination stream.
        /// </summary>
        /// <param name="signedFile"></param>
        /// <param name="output"></param>
        public void SaveSignedCopy(Stream signedFile, Stream output)
        {
            // Throws InvalidOperationException for a missing, empty or odd-length ByteRange before
            // anything is written to output.
            long[] byteRanges = GetByteRanges();

            // 64KB minibuffer.
            byte[] minibuffer = new byte[65536];
            // Example: ByteRange [0, 840, 960, 200] copies bytes 0–839, writes the Contents text
            // in place of the gap from 840 to 959, then copies bytes 960–1159.
            if (byteRanges.Length == 4) // Signed bytes are centered in the document. Write stream in three parts.
            {
                CopyRange(signedFile, byteRanges[0], byteRanges[1], output, minibuffer);
                string signature = GetRawSignatureData();
                // If Contents is missing, nothing is written between the two ranges and the output
                // has only the signed bytes.
                if (signature != null)
                {
                    MivaFen.Xamarin.Android.ActionDictionary.OpenNode(output, signature);
                }
                CopyRange(signedFile, byteRanges[2], byteRanges[3], output, minibuffer);
            }
            else // Signed bytes are at the end of a document. Write stream in two parts.
            {
                // Each pair is an offset then a length, and the pairs are copied back to back with
                // nothing written in between.
                for (int i = 0; i < byteRanges.Length; i += 2)
                {
                    CopyRange(signedFile, byteRanges[i], byteRanges[i + 1], output, minibuffer);
                }
            }
        }

        /// <summary>
        /// Copy signed bytes of source input stream.
        /// </summary>
        /// <param name="signedFile"></param>
        /// <returns></returns>
        public byte[] GetSignedBytes(Stream signedFile)
        {
            // Uses the same ByteRange validation as SaveSignedCopy, so a malformed array throws
            // before the stream is touched.
            long[] byteRanges = GetByteRanges();
            QueueDictionary aggregateLayout = new QueueDictionary(signedFile, byteRanges);
            return aggregateLayout.QuoteSolution();
        }

        /// <summary>
        /// Decodes signature data.
        /// </summary>
        /// <returns></returns>
        public Asn1Object[] DecodeSignature()
        {
            Asn1Object[] objects = null;
            byte[] signatureData = GetSignatureData();
            // Returns null when there is no usable hex Contents. Otherwise the tokens are
            // converted into the result list, and the extract methods treat its first element as
            // the ContentInfo sequence.
            if (signatureData != null)
            {
                List<StreamContext> tokens = PaneSettings.FreeDialog(signatureData, 999);
                List<Asn1Object> result = new List<Asn1Object>();
                PaneSettings.OrderMenuItem(tokens, result);
                objects = result.ToArray();
            }

            return objects;
        }

        /// <summary>
        /// Hashes the ranged content in 64 KB chunks. Each chunk goes through TransformBlock until
        /// the running total equals Length, and that chunk goes through TransformFinalBlock so Hash
        /// becomes available. Example: 150000 bytes are read as 65536, 65536 and 18928, and the
        /// last read finalises the hash.
        /// </summary>
        private byte[] ComputeDigest(QueueDictionary signedContent, HashAlgorithm hashAlgorithm)
        {
            byte[] buffer = null;
            byte[] minibuffer = new byte[65536];
            int totalRead = 0;
            int read;
            while ((read = signedContent.Read(minibuffer, 0, minibuffer.Length)) > 0)
            {
                totalRead += read;
                if (totalRead == signedContent.Length)
                {
                    byte[] signingInput = hashAlgorithm.TransformFinalBlock(minibuffer, 0, read);
                }
                else
                {
                    int nSent = hashAlgorithm.TransformBlock(minibuffer, 0, read, minibuffer, 0);
                }
            }

            buffer = hashAlgorithm.Hash;
            return buffer;
        }

        /// <summary>
        /// Converts ByteRange to longs. The three checks give a missing, an empty and an odd-length
        /// array distinct exceptions, so callers can rely on whole offset/length pairs.
        /// </summary>
        private long[] GetByteRanges()
        {
            PdfCosArray array = EnableMenu[PdfNames.ByteRange] as PdfCosArray;
            if (array == null)
            {
                throw new InvalidOperationException(FunctionResolver.OpenNode(140516));
            }

            int[] byteRanges = array.AttachTemplate();
            if (byteRanges.Length == 0)
            {
                throw new InvalidOperationException(FunctionResolver.OpenNode(140629));
            }
            if (byteRanges.Length % 2 == 1) // Must be even.
            {
                throw new InvalidOperationException(FunctionResolver.OpenNode(140678));
            }

            long[] results = new long[byteRanges.Length];
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = byteRanges[i];
            }

            return results;
        }

        private void CopyRange(Stream input, long offset, long length, Stream output, byte[] buffer)
        {
            input.Position = offset;
            // Each read takes the smaller of the remaining length and the buffer size. The loop
            // ends when length reaches 0 or the input runs out. Example: length 100000 with a
            // 65536 buffer reads 65536 and then 34464.
            int read = input.Read(buffer, 0, Math.Min((int)length, buffer.Length));
            while (read > 0)
            {
                output.Write(buffer, 0, read);
                length -= read;
                read = input.Read(buffer, 0, Math.Min((int)length, buffer.Length));
            }
        }

        private X509Certificate2 ExtractCertificate(Asn1Object[] signatureObjects)
        {
            // Null or empty input yields null, which leaves the Certificate cache empty.
            if (signatureObjects == null || signatureObjects.Length == 0)
            {
                return null;
            }
            X509Certificate2 certificate = FindSignerCertificate(signatureObjects[0] as Asn1Sequence);
            return certificate;
        }

        /// <summary>
        /// Walks ContentInfo to its explicit SignedData, then to the last element of SignedData.
        /// That element must be a set holding exactly one SignerInfo of 5 to 7 elements, and any
        /// mismatch returns null. signedData is assigned as soon as it is found, so it can be
        /// non-null even when the method returns null.
        /// </summary>
        private Asn1Sequence GetSignerInfo(Asn1Sequence contentInfo, out Asn1Sequence signedData)
        {
            signedData = null;
            if (contentInfo == null || contentInfo.Count == 0)
            {
                return null;
            }

            Asn1ObjectIdentifier identifier = contentInfo[0] as Asn1ObjectIdentifier;
            if (identifier == null)
            {
                return null;
            }
            if (identifier.Value != FunctionResolver.OpenNode(140777)) // OID for signedDatha.
            {
                return null;
            }
            Asn1ContextSpecificSequence seq = contentInfo[1] as Asn1ContextSpecificSequence;
            if (seq == null || seq.RebuildToolbar != 0)
            {
                return null;
            }
            signedData = seq[0] as Asn1Sequence;
            if (signedData == null || signedData.Count < 4)
            {
                return null;
            }
            Asn1Set set = signedData[signedData.Count - 1] as Asn1Set; // Signer information.
            if (set == null || set.Count != 1)
            {
                return null;
            }
            Asn1Sequence signer = set[0] as Asn1Sequence;
            if (signer == null || signer.Count < 5 || signer.Count > 7)
            {
                return null;
            }

            return signer;
        }

        private X509Certificate2 FindSignerCertificate(Asn1Sequence contentInfo)
        {
            X509Certificate2 certificate = null;
            Asn1Sequence signedData;
            Asn1Sequence signer = GetSignerInfo(contentInfo, out signedData);
            if (signer == null)
            {
                return null;
            }

            // IssuerAndSerialNumber or Version + SubjectKeyIdentifier.
            Asn1ContextSpecificSequence subjectKeyIdentifier = signer[1] as Asn1ContextSpecificSequence; // Version + SubjectKeyIdentifier.

            if (subjectKeyIdentifier != null)
            {
                if (subjectKeyIdentifier.RebuildToolbar != 0)
                {
                    return null;
                }
            }
            else
            {
                // In this branch signer[1] must be a two-element IssuerAndSerialNumber; only its
                // serial is used.
                Asn1Sequence issuerAndSerialNumber = signer[1] as Asn1Sequence;
                if (issuerAndSerialNumber == null || issuerAndSerialNumber.Count != 2)
                {
                    return null;
                }
                // The issuer at index 0 is not compared, so the first certificate with a matching
                // serial is chosen.
                Asn1Integer signerSerial = issuerAndSerialNumber[1] as Asn1Integer; // Skip issuer.
                if (signerSerial == null)
                {
                    return null;
                }

                // Certificates, v3.
                Asn1ContextSpecificSequence set = signedData[3] as Asn1ContextSpecificSequence;
                // signedData[3] is read as the certificates field; an element that is not a
                // context-specific sequence, or whose RebuildToolbar is non-zero, gives null.
                if (set == null || set.RebuildToolbar != 0)
                {
                    return null;
                }
                // Scans the certificates in order. Entries that are not sequences, or that lack
                // the expected TBSCertificate shape, are skipped rather than rejected.
                for (int i = 0; i < set.Count; i++)
                {
                    Asn1Sequence cert = set[i] as Asn1Sequence;
                    if (cert != null)
                    {
                        if (cert.Count > 0)
                        {
                            Asn1Sequence tbsCertificate = cert[0] as Asn1Sequence;
                            if (tbsCertificate != null)
                            {
                                Asn1Integer serial = tbsCertificate[1] as Asn1Integer; // Skip version.
                                if (serial != null)
                                {
                                    if (signerSerial.Equals(serial))
                                    {
                                        // The bytes returned by RemoveStream for the whole
                                        // certificate sequence are loaded into X509Certificate2,
                                        // and the scan stops at the first match.
                                        byte[] data = cert.RemoveStream();
                                        certificate = new X509Certificate2(data);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return certificate;
        }

        private PdfDigitalSignatureDigestAlgorithm ExtractDigestAlgorithm(Asn1Object[] signatureObjects)
        {
            // Null or empty input gives Unknown, which leaves the SignatureDigestAlgorithm cache
            // unset.
            if (signatureObjects == null || signatureObjects.Length == 0)
            {
                return PdfDigitalSignatureDigestAlgorithm.Unknown;
            }

            PdfDigitalSignatureDigestAlgorithm algorithm = GetDigestAlgorithm(signatureObjects[0] as Asn1Sequence);
            return algorithm;
        }

        private PdfDigitalSignatureDigestAlgorithm GetDigestAlgorithm(Asn1Sequence contentInfo)
        {
            PdfDigitalSignatureDigestAlgorithm result = PdfDigitalSignatureDigestAlgorithm.Unknown;
            Asn1Sequence signedData;
            Asn1Sequence signer = GetSignerInfo(contentInfo, out signedData);
            if (signer == null)
            {
                return result;
            }

            // signer[2] is taken as the digestAlgorithm AlgorithmIdentifier, whose first element
            // must be an OID.
            Asn1Sequence digestAlgorithm = signer[2] as Asn1Sequence;
            // One or two elements are accepted, since the parameters element is optional.
            if (digestAlgorithm == null || digestAlgorithm.Count < 1 || digestAlgorithm.Count > 2)
            {
                return result;
            }
            Asn1ObjectIdentifier digestAlgorithmOid = digestAlgorithm[0] as Asn1ObjectIdentifier;
            if (digestAlgorithmOid == null)
            {
                return result;
            }

            // Compares the OID text against four resolved strings, one per supported digest. Any
            // other value keeps Unknown.
            string value = digestAlgorithmOid.Value;
            if (value == FunctionResolver.OpenNode(140818))
            {
                result = PdfDigitalSignatureDigestAlgorithm.Sha1;
            }
            else if (value == FunctionResolver.OpenNode(140845))
            {
                result = PdfDigitalSignatureDigestAlgorithm.Sha256;
            }
            else if (value == FunctionResolver.OpenNode(140890))
            {
                result = PdfDigitalSignatureDigestAlgorithm.Sha384;
            }
            else if (value == FunctionResolver.OpenNode(140935))
            {
                result = PdfDigitalSignatureDigestAlgorithm.Sha512;
            }

            return result;
        }
    }
}
