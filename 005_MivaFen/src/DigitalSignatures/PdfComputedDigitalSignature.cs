/*
 * Reads back an existing PDF signature from its signature dictionary, which is wrapped in
 * BuildPage. The Contents entry is turned into bytes, decoded into ASN.1 objects, and walked as
 * signed data to find the signer's certificate and digest algorithm; both results are cached in
 * properties that decode on first read. The ByteRange entry is validated into offset/length pairs,
 * and those pairs drive the copying of signed bytes out of the original file stream. Nothing is
 * verified here; the class only extracts data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Xamarin.iOS;

namespace MivaFen.DigitalSignatures {

    /// <summary>
    ///   ‭Represents PDF digital signature.‬
    /// </summary>
    public class PdfComputedDigitalSignature : PdfBaseDigitalSignature {

        #region ' Constructors '

        /// <summary>
        ///   ‭Initializes a new instance of the PdfComputedDigitalSignature class.‬
        /// </summary>
        /// <param name="dictionary">Instance of PdfCosDictionary.</param>
        internal PdfComputedDigitalSignature(PdfCosDictionary dictionary) {
            // All later lookups read entries such as Contents and ByteRange through BuildPage, so
            // it must be set before any other member is used.
            BuildPage = new SolutionToken(dictionary);
            BuildPage.SplitCommand = false;
        }

        #endregion

        #region ' Properties '

        /// <summary>
        ///   ‭Gets X509Certificate associated with the digital signature.‬
        /// </summary>
        public override X509Certificate2 Certificate {
            get { 
                // Decoding runs only while the cached value is null, so a signature with no
                // matching certificate is decoded again on every read.
                if (certificate == null) {
                    var asn1 = DecodeSignature();
                    certificate = ExtractCertificate(asn1);
                }

                return certificate; 
            }
        }

        /// <summary>
        ///   ‭Gets PdfDigitalSignatureDigestAlgorithm used to create signature hash.‬
        /// </summary>
        public override PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm {
            get { 
                // Unknown acts as the "not yet computed" marker, so an unrecognised algorithm is
                // also re-extracted on each read.
                if (digestAlgorithm == PdfDigitalSignatureDigestAlgorithm.Unknown) {
                    var asn1 = DecodeSignature();                                
                    digestAlgorithm = ExtractDigestAlgorithm(asn1);
                }

                return digestAlgorithm; 
            }
        }

        #endregion

        #region ' Methods '

        /// <summary>
        ///   ‭Returns the signature associated with PDF document as PdfString.‬
        /// </summary>
        /// <returns>PdfString containing the raw signature data.</returns>
        public string GetRawSignatureData() {
            string result = null;
            // If Contents is missing or is not a GroupInfo, the result stays null and every caller
            // downstream returns null too.
            var signatureValue = this.BuildPage[PdfNames.Contents] as GroupInfo;
            if (signatureValue != null) {
                result = signatureValue.PublishQueue;
            }

            return result;
        }

        /// <summary>
        ///   ‭Returns the signature associated with PDF document as byte array.‬
        /// </summary>
        /// <returns>Byte representation of PdfString containing raw signature data.</returns>
        public byte[] GetSignatureData() {
            byte[] result = null;
            var data = GetRawSignatureData();
            if (data != null) {
                // The string must begin and end with the resource hex delimiters; otherwise null
                // is returned rather than a partial array.
                if (data.StartsWith(Localization.GetString(StringResources.StartHexChar))) {
                    if (data.EndsWith(Localization.GetString(StringResources.EndHexChar))) {
                        // Dropping the first and last characters leaves only hex digits; an inner
                        // "0A1F" gives a 4/2 = 2-byte array holding 0x0A and 0x1F, and an odd
                        // trailing digit is dropped by the integer division.
                        data = data.Substring(1, data.Length - 2);
                        result = new byte[data.Length / 2];
                        byte value = 0;
                        for (int i = 0; i < result.Length; i++) {
                            // Each byte takes two characters starting at 2*i; if a pair does not
                            // parse, TryParse sets value to 0, so that byte becomes 0.
                            byte.TryParse(data.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
                            result[i] = value;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///   ‭Saves a copy of the signed file minus the signature data.‬
        /// </summary>
        /// <param name="signedFile">Original signed file.</param>
        /// <param name="output">Stream to write copy to.</param>
        public void SaveSignedCopy(Stream signedFile, Stream output) {
            // The byte range is read before any write, so a missing, empty or odd-length range
            // throws with the output untouched.
            var gap = GetByteRange();
            var buffer = new byte[65536];
            // With the usual two ranges, the raw Contents string is passed to
            // NodeEditor.NavigateProcess with the output between the two copies; with any other
            // even count, the pairs are copied back to back with nothing between them.
            if (gap.Length == 4) {
                CopyRange(signedFile, gap[0], gap[1], output, buffer);
                var signatureValue = GetRawSignatureData();
                if (signatureValue != null) {
                    NodeEditor.NavigateProcess(output, signatureValue);
                }

                CopyRange(signedFile, gap[2], gap[3], output, buffer);
            } else {
                // Entries are offset/length pairs: a range of [0, 100, 300, 50] copies bytes 0–99
                // and then bytes 300–349.
                for (int i = 0; i < gap.Length; i += 2) {
                    CopyRange(signedFile, gap[i], gap[i + 1], output, buffer);
                }
            }
        }

        /// <summary>
        ///   ‭Returns the bytes that were signed, minus the signature.‬
        /// </summary>
        /// <param name="signedFile">The original signed file.</param>
        /// <returns>Bytes that were signed minus the signature data.</returns>
        public byte[] GetSignedBytes(Stream signedFile) {
            var gap = GetByteRange();
            // PaneSettings receives the stream and the validated pairs and produces the signed
            // bytes through EditAspect.
            var pane = new PaneSettings(signedFile, gap);
            return pane.EditAspect();
        }

        /// <summary>
        ///   ‭Decodes signature created by CreateSignatureDigestHash implementation.‬
        /// </summary>
        /// <returns>Decoded signature as Asn1Object.‬</returns>
        public Asn1Object[] DecodeSignature() {
            Asn1Object[] result = null;
            var signatureData = GetSignatureData();
            if (signatureData != null) {
                // The decoded blocks are flattened into a list by ResolveServer; callers use only
                // the first element as the ContentInfo sequence.
                var blocks = ConfigDesigner.BatchBuildLine(signatureData, 999);
                var asn1 = new List<Asn1Object>();
                ConfigDesigner.ResolveServer(blocks, asn1);
                result = asn1.ToArray();
            }

            return result;
        }

        #endregion

        #region ' Private, internal methods & functions '

        /// <summary>
        /// Reads the content in 64 KB chunks and feeds the chunk that brings the running total to
        /// content.Length to TransformFinalBlock, because Hash can only be read after the final
        /// block.
        /// </summary>
        private byte[] ComputeHash(PaneSettings content, HashAlgorithm hashAlgorithm) {
            var buffer = new byte[65536];
            var position = 0;
            int nextRead;
            while ((nextRead = content.Read(buffer, 0, buffer.Length)) > 0) {
                position += nextRead;
                if (position == content.Length) {
                    hashAlgorithm.TransformFinalBlock(buffer, 0, nextRead);
                } else {
                    // The same buffer is passed as input and output, so no separate copy of the
                    // data is kept.
                    var bytesProcessed = hashAlgorithm.TransformBlock(buffer, 0, nextRead, buffer, 0);
                }
            }

            return hashAlgorithm.Hash;
        }

        private long[] GetByteRange() {
            var byteRange = this.BuildPage[PdfNames.ByteRange] as PdfCosArray;
            if (byteRange == null) {
                throw new InvalidOperationException(Localization.GetString(StringResources.ByteRangeNotFoundException));
            }

            // CheckFunction gives the array's numbers; the checks below reject an empty array and
            // an odd count, since every offset needs a length.
            var gap = byteRange.CheckFunction();
            if (gap.Length == 0) {
                throw new InvalidOperationException(Localization.GetString(StringResources.ByteRangeEmptyException));
            }

            if (gap.Length % 2 == 1) {
                throw new InvalidOperationException(Localization.GetString(StringResources.ByteRangeInvalidSizeException));
            }

            // The values are copied into a new Int64 array so that CopyRange and PaneSettings get
            // plain offsets and lengths.
            var result = new Int64[gap.Length];
            for (int index = 0; index < result.Length; index++) {
                result[index] = gap[index];
            }

            return result;
        }

        private void CopyRange(Stream source, Int64 offset, Int64 length, Stream destination, byte[] buffer) {
            // Seeking requires a seekable source; each call repositions it, so the pairs can be
            // copied in any order.
            source.Position = offset;
            // Each read is capped by the remaining length; for a length of 100000 the reads ask
            // for 65536 and then 34464, and once the length reaches 0 the request is 0 bytes,
            // which ends the loop.
            var bytesRead = source.Read(buffer, 0, Math.Min((int)length, buffer.Length));
            while (bytesRead > 0) {
                destination.Write(buffer, 0, bytesRead);
                length -= bytesRead;
                bytesRead = source.Read(buffer, 0, Math.Min((int)length, buffer.Length));
            }
        }

        /// <summary>
        /// Only the first decoded object is inspected as the ContentInfo sequence.
        /// </summary>
        private X509Certificate2 ExtractCertificate(Asn1Object[] signature) {
            if (signature == null || signature.Length == 0) {
                return null;
            }

            return FindSignerCertificate(signature[0] as Asn1Sequence);
        }

        /// <summary>
        /// Walks ContentInfo → signed data → signer infos and returns the single signer info, or
        /// null at the first structural mismatch. signedData may already be set when null is
        /// returned, so callers use it only when the result is non-null.
        /// </summary>
        private Asn1Sequence GetSignerInfo(Asn1Sequence contentInfo, out Asn1Sequence signedData) {
            signedData = null;
            if (contentInfo == null || contentInfo.Count == 0) {
                return null;
            }

            var objectDentifier = contentInfo[0] as Asn1ObjectIdentifier;
            if (objectDentifier == null) {
                return null;
            }

            // The first element must equal the signed-data identifier from the resources; any
            // other content type is rejected.
            if (objectDentifier.Value != Localization.GetString(StringResources.OidSignedData)) {
                return null;
            }

            var content = contentInfo[1] as Asn1ContextSpecificSequence;
            if (content == null || content.SplitBookmark != 0) {
                return null;
            }

            signedData = content[0] as Asn1Sequence;
            if (signedData == null || signedData.Count < 4) {
                return null;
            }

            // Signer infos are taken from the last element of signed data and must hold exactly
            // one entry, so documents with several signers give null.
            var singerInfos = signedData[signedData.Count - 1] as Asn1Set;
            if (singerInfos == null || singerInfos.Count != 1) {
                return null;
            }

            var singerInfo = singerInfos[0] as Asn1Sequence;
            // A signer info is accepted only with 5 to 7 elements.
            if (singerInfo == null || singerInfo.Count < 5 || singerInfo.Count > 7) {
                return null;
            }

            return singerInfo;
        }

        private X509Certificate2 FindSignerCertificate(Asn1Sequence contentInfo) {
            X509Certificate2 result = null;
            Asn1Sequence signedData;
            var signerInfo = GetSignerInfo(contentInfo, out signedData);
            if (signerInfo == null) {
                return null;
            }

            // The signer is identified by element 1; when it is a context-specific sequence, no
            // certificate search is done and the result is null.
            var identifierAndSerial = signerInfo[1] as Asn1ContextSpecificSequence;
            if (identifierAndSerial != null) {
                if (identifierAndSerial.SplitBookmark != 0) {
                    return null;
                }
            } else {
                var serialIdentifier = signerInfo[1] as Asn1Sequence;
                if (serialIdentifier == null || serialIdentifier.Count != 2) {
                    return null;
                }

                var sid = serialIdentifier[1] as Asn1Integer;
                if (sid == null) {
                    return null;
                }

                // Element 3 of signed data must be a context-specific sequence reporting
                // SplitBookmark 0, and it holds the embedded certificates.
                var certificates = signedData[3] as Asn1ContextSpecificSequence;
                if (certificates == null || certificates.SplitBookmark != 0) {
                    return null;
                }

                for (int i = 0; i < certificates.Count; i++) {
                    var certificate = certificates[i] as Asn1Sequence;
                    if (certificate == null || certificate.Count <= 0) {
                        continue;
                    }

                    var tbsCertificate = certificate[0] as Asn1Sequence;
                    if (tbsCertificate == null) {
                        continue;
                    }

                    var serialNumber = tbsCertificate[1] as Asn1Integer;
                    if (serialNumber == null) {
                        continue;
                    }

                    // The first certificate whose TBS element 1 equals the signer's integer wins;
                    // its re-encoded bytes from BatchBuildTreeNode build the X509Certificate2.
                    if (sid.Equals(serialNumber)) {
                        result = new X509Certificate2(certificate.BatchBuildTreeNode());
                        break;
                    }
                }
            }

            return result;
        }

        private PdfDigitalSignatureDigestAlgorithm ExtractDigestAlgorithm(Asn1Object[] signature) {
            if (signature == null || signature.Length == 0) {
                return PdfDigitalSignatureDigestAlgorithm.Unknown;
            }

            return GetDigestAlgorithm(signature[0] as Asn1Sequence); 
        }

        private PdfDigitalSignatureDigestAlgorithm GetDigestAlgorithm(Asn1Sequence contentInfo) {
            var result = PdfDigitalSignatureDigestAlgorithm.Unknown;
            Asn1Sequence signedData;
            var signerInfo = GetSignerInfo(contentInfo, out signedData);
            if (signerInfo == null) {
                return result;
            }

            // Element 2 of the signer info is the digest AlgorithmIdentifier: one identifier,
            // optionally followed by parameters, hence 1 or 2 elements.
            var digestAlgorithmId = signerInfo[2] as Asn1Sequence;
            if (digestAlgorithmId == null || digestAlgorithmId.Count < 1 || digestAlgorithmId.Count > 2) {
                return result;
            }

            var digestAlgorithmIdentifier = digestAlgorithmId[0] as Asn1ObjectIdentifier;
            if (digestAlgorithmIdentifier == null) {
                return result;
            }

            // Four object identifiers are mapped to enum values; any other identifier leaves the
            // result Unknown.
            switch (digestAlgorithmIdentifier.Value) {
                case "1.3.14.3.2.26":
                    result = PdfDigitalSignatureDigestAlgorithm.Sha1;
                    break;
                case "2.16.840.1.101.3.4.2.1":
                    result = PdfDigitalSignatureDigestAlgorithm.Sha256;
                    break;
                case "2.16.840.1.101.3.4.2.2":
                    result = PdfDigitalSignatureDigestAlgorithm.Sha384;
                    break;
                case "2.16.840.1.101.3.4.2.3":
                    result = PdfDigitalSignatureDigestAlgorithm.Sha512;
                    break;
            }

            return result;
        }

        #endregion
    }
}
