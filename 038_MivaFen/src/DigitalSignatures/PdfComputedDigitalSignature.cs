/*
 * Reads an existing PDF signature from its signature dictionary and gives access to what it holds.
 * It turns the hex Contents string into bytes, decodes them as ASN.1 with DerDecoder, and walks
 * the result to find the signer's certificate and digest algorithm; the Certificate and
 * SignatureDigestAlgorithm properties cache what these walks return. The ByteRange array of
 * (offset, length) pairs drives how the signed bytes are read back from the original file stream,
 * or copied out with the Contents gap filled in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Xamarin.Mac;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represents computed digital signature in PDF document.
    /// </summary>
    public class PdfComputedDigitalSignature : PdfBaseDigitalSignature
    {
        /// <summary>
        /// Wraps the parsed dictionary and clears IsModified, so the wrapper itself does not mark
        /// the signature as changed.
        /// </summary>
        internal PdfComputedDigitalSignature(PdfCosDictionary dictionary)
        {
            this.dictionary = new SignatureDictionary(dictionary);
            this.dictionary.IsModified = false;
        }

        /// <summary>
        /// Gets X509 certificate using which the signature was created.
        /// </summary>
        public override X509Certificate2 Certificate
        {
            get
            {
                // The cache test is on null, so when no certificate can be found the signature is
                // decoded again on every access.
                if (certificate == null)
                {
                    var decodedSignature = DecodeSignature();
                    certificate = GetCertificate(decodedSignature);
                }
                return certificate;
            }
        }

        /// <summary>
        /// Gets digest algorithm that was used signing.
        /// </summary>
        public override PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
        {
            get
            {
                // Unknown is both the unset marker and a possible result, so an unrecognised
                // algorithm causes a fresh decode on each read.
                if (digestAlgorithm == PdfDigitalSignatureDigestAlgorithm.Unknown)
                {
                    var decodedSignature = DecodeSignature();
                    digestAlgorithm = GetDigestAlgorithm(decodedSignature);
                }
                return digestAlgorithm;
            }
        }

        /// <summary>
        /// Returns signature data as stored in PDF file, called Contents.
        /// </summary>
        /// <returns>Returns signature data as stored in PDF file, called Contents.</returns>
        public string GetRawSignatureData()
        {
            string signatureData = null;
            // Only a raw string counts; any other object type under Contents gives null, just as a
            // missing entry does.
            var contents = dictionary[PdfNames.Contents] as PdfCosRawString;
            if (contents != null)
            {
                signatureData = contents.Content;
            }
            return signatureData;
        }

        /// <summary>
        /// Returns raw signature bytes as stored in PDF file.
        /// </summary>
        /// <returns>Returns raw signature bytes as stored in PDF file.</returns>
        public byte[] GetSignatureData()
        {
            byte[] signatureData = null;
            var rawString = GetRawSignatureData();
            // Only the hex form "<...>" is converted; other forms, or a missing Contents, give
            // null.
            if ((rawString != null) && rawString.StartsWith("<"))
            {
                if (rawString.EndsWith(">"))
                {
                    // The brackets are dropped and each pair of characters becomes one byte:
                    // "<0A1B>" becomes "0A1B" and then the bytes 0x0A and 0x1B. With an odd count
                    // of characters, the last one is ignored.
                    rawString = rawString.Substring(1, rawString.Length - 2);
                    signatureData = new byte[rawString.Length / 2];
                    byte res = 0;
                    for (int i = 0; i < signatureData.Length; i++)
                    {
                        // A pair that does not parse gives 0 through TryParse's out value, so the
                        // array keeps its full length either way.
                        byte.TryParse(rawString.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out res);
                        signatureData[i] = res;
                    }
                }
            }
            return signatureData;
        }

        /// <summary>
        /// Saves fully signed document copy in provided output.
        /// </summary>
        /// <param name="signedFile">Original document stream with signature.</param>
        /// <param name="output">Output stream.</param>
        public void SaveSignedCopy(Stream signedFile, Stream output)
        {
            // GetByteRange throws if ByteRange is missing, empty or odd in length.
            var byteRange = GetByteRange();
            byte[] buffer = new byte[65536];
            // Four entries mean the usual layout: the bytes before Contents, then the bytes after
            // it. The raw Contents text, brackets included, is written between the two blocks to
            // rebuild the signed file.
            if (byteRange.Length == 4)
            {
                WriteBlock(signedFile, byteRange[0], byteRange[1], output, buffer);
                var rawSignatureData = GetRawSignatureData();
                if (rawSignatureData != null)
                {
                    StreamHelper.WriteString(output, rawSignatureData);
                }
                WriteBlock(signedFile, byteRange[2], byteRange[3], output, buffer);
                return;
            }

            // Other even counts are copied pair by pair as (start, length) blocks, with nothing
            // written between them.
            for (int i = 0; i < byteRange.Length; i += 2)
            {
                WriteBlock(signedFile, byteRange[i], byteRange[i + 1], output, buffer);
            }
        }

        /// <summary>
        /// Gets all bytes signed and returns them in byte array.
        /// </summary>
        /// <param name="signedFile">Original document stream with signature.</param>
        public byte[] GetSignedBytes(Stream signedFile)
        {
            // Each pair in the range is an offset and a length into signedFile; ByteRangeStream
            // reads them back to back.
            long[] byteRange = GetByteRange();
            ByteRangeStream memoryStream = new ByteRangeStream(signedFile, byteRange);
            return memoryStream.ReadAllBytes();
        }

        /// <summary>
        /// Decodes raw signature data into ASN.1 structure.
        /// </summary>
        /// <returns>Decodes raw signature data into ASN.1 structure.</returns>
        public Asn1Object[] DecodeSignature()
        {
            Asn1Object[] result = null;
            var signatureData = GetSignatureData();
            if (signatureData != null)
            {
                // The whole Contents byte array, zero padding included, goes to the decoder, and
                // the flattened structures are returned in the order RetrieveStructuresFromAsn1
                // adds them.
                var list = DerDecoder.DecodeToList(signatureData, 999);
                var values = new List<Asn1Object>();
                DerDecoder.RetrieveStructuresFromAsn1(list, values);
                result = values.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Feeds the byte-range stream through hashAlgorithm in 64 KB chunks and returns the
        /// finished hash.
        /// </summary>
        private byte[] ComputedHash(ByteRangeStream stream, HashAlgorithm hashAlgorithm)
        {
            byte[] buffer = new byte[65536];
            int read;
            int bytesReadSoFar = 0;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                bytesReadSoFar += read;
                // The chunk that brings the running total to stream.Length is passed to
                // TransformFinalBlock, and every earlier chunk goes to TransformBlock, so the Hash
                // property is set after the last read.
                if (bytesReadSoFar == stream.Length)
                {
                    hashAlgorithm.TransformFinalBlock(buffer, 0, read);
                }
                else
                {
                    hashAlgorithm.TransformBlock(buffer, 0, read, buffer, 0);
                }
            }
            return hashAlgorithm.Hash;
        }

        private long[] GetByteRange()
        {
            // Throws instead of returning an empty range, so every caller may index the pairs
            // without further checks.
            var byteRagneDic = dictionary[PdfNames.ByteRange] as PdfCosArray;
            if (byteRagneDic == null)
            {
                throw new InvalidOperationException("ByteRange does not exist.");
            }
            var byteRange = byteRagneDic.ToIntegerArray();
            if (byteRange.Length == 0)
            {
                throw new InvalidOperationException("ByteRange does not exist.");
            }
            // Entries come as (offset, length) pairs, so an odd count cannot be split into blocks.
            if ((byteRange.Length % 2) == 1)
            {
                throw new InvalidOperationException("Invalid ByteRange.");
            }

            // The integers are widened to long to match stream positions and lengths.
            var result = new long[byteRange.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = byteRange[i];
            }
            return result;
        }

        /// <summary>
        /// Copies length bytes from start in sourceStream into destinationStream, reusing the
        /// caller's buffer.
        /// </summary>
        private void WriteBlock(Stream sourceStream, long start, long length, Stream destinationStream, byte[] buffer)
        {
            sourceStream.Position = start;

            // Each read asks for no more than the bytes still left. The cast to int assumes a
            // block fits in an int.
            var read = sourceStream.Read(buffer, 0, Math.Min((int)length, buffer.Length));

            while (read > 0)
            {
                destinationStream.Write(buffer, 0, read);
                
                length = length - read;
                // Once length reaches 0 the count asked for is 0, Read returns 0, and the loop
                // ends; an earlier end of stream also stops it.
                read = sourceStream.Read(buffer, 0, Math.Min((int)length, buffer.Length));
            }
        }

        /// <summary>
        /// Only the first decoded top-level structure is checked for signer data.
        /// </summary>
        private X509Certificate2 GetCertificate(Asn1Object[] decodedSignature)
        {
            if ((decodedSignature == null) || (decodedSignature.Length == 0))
            {
                return null;
            }
            else
            {
                return GetCertificate(decodedSignature[0] as Asn1Sequence);
            }
        }

        /// <summary>
        /// Despite its name, returns the single SignerInfo sequence and hands back the enclosing
        /// content sequence through oids, so callers can reach its certificate list. Any mismatch
        /// gives null.
        /// </summary>
        private Asn1Sequence GetSignedData(Asn1Sequence sequence, out Asn1Sequence oids)
        {
            oids = null;
            if ((sequence == null) || (sequence.Count == 0))
            {
                return null;
            }
            var oidItem = sequence[0] as Asn1ObjectIdentifier;
            if (oidItem == null)
            {
                return null;
            }
            // Only this one content-type identifier is accepted; any other top-level type gives
            // null.
            if (oidItem.Value != "1.2.840.113549.1.7.2")
            {
                return null;
            }
            var context = sequence[1] as Asn1ContextSpecificSequence;
            if ((context == null) || (context.TagNumber != 0))
            {
                return null;
            }

            // The content inside the [0] wrapper needs at least four items, since oids[3] is later
            // read for certificates.
            oids = context[0] as Asn1Sequence;
            if ((oids == null) || (oids.Count < 4))
            {
                return null;
            }

            // The signer set is taken as the last item of the content, and exactly one signer is
            // required.
            var signerInos = oids[oids.Count - 1] as Asn1Set;
            if ((signerInos == null) || (signerInos.Count != 1))
            {
                return null;
            }

            var signerInfo = signerInos[0] as Asn1Sequence;
            // A SignerInfo with fewer than 5 or more than 7 items is rejected before its fields
            // are indexed.
            if ((signerInfo == null) || (signerInfo.Count < 5) || (signerInfo.Count > 7))
            {
                return null;
            }

            return signerInfo;
        }

        /// <summary>
        /// Finds the certificate whose serial number matches the signer's identifier in the
        /// embedded certificate list.
        /// </summary>
        private X509Certificate2 GetCertificate(Asn1Sequence sequence)
        {
            X509Certificate2 certificate = null;
            Asn1Sequence oids = null;
            var signedData = GetSignedData(sequence, out oids);
            if (signedData == null)
            {
                return null;
            }

            // When the signer identifier is context-specific with tag 0, no lookup is done and the
            // result stays null; any other tag returns null at once.
            var sequenceNumbers = signedData[1] as Asn1ContextSpecificSequence;
            if (sequenceNumbers != null)
            {
                if (sequenceNumbers.TagNumber != 0)
                {
                    return null;
                }
            }
            else
            {
                // Otherwise the identifier must be a two-item sequence whose second item is the
                // serial number.
                var s1 = signedData[1] as Asn1Sequence;
                if ((s1 == null) || (s1.Count != 2))
                {
                    return null;
                }
                var serialNumber = s1[1] as Asn1Integer;
                if (serialNumber == null)
                {
                    return null;
                }

                // oids[3] must be the [0] certificate set; its items are scanned in order.
                var signedCertificates = oids[3] as Asn1ContextSpecificSequence;
                if ((signedCertificates == null) || (signedCertificates.TagNumber != 0))
                {
                    return null;
                }

                for (int i = 0; i < signedCertificates.Count; i++)
                {
                    var currentItem = signedCertificates[i] as Asn1Sequence;
                    if (currentItem == null)
                    {
                        continue;
                    }
                    if (currentItem.Count <= 0)
                    {
                        continue;
                    }
                    var currentItemSequence = currentItem[0] as Asn1Sequence;
                    if (currentItemSequence == null)
                    {
                        continue;
                    }
                    // Inside each certificate the serial is taken as item 1 of its first inner
                    // sequence. Items with any other shape are skipped.
                    var serial = currentItemSequence[1] as Asn1Integer;
                    if (serial == null)
                    {
                        continue;
                    }
                    if (serialNumber.Equals(serial))
                    {
                        // The first match wins. The whole certificate sequence is encoded back to
                        // DER to build the X509Certificate2.
                        certificate = new X509Certificate2(currentItem.Encode());
                        break;
                    }
                }
            }

            return certificate;
        }

        /// <summary>
        /// As with the certificate, only the first decoded structure is checked.
        /// </summary>
        private PdfDigitalSignatureDigestAlgorithm GetDigestAlgorithm(Asn1Object[] decodedSignature)
        {
            if ((decodedSignature == null) || (decodedSignature.Length == 0))
            {
                return PdfDigitalSignatureDigestAlgorithm.Unknown;
            }
            else
            {
                return GetDigestAlgorithm(decodedSignature[0] as Asn1Sequence);
            }
        }

        private PdfDigitalSignatureDigestAlgorithm GetDigestAlgorithm(Asn1Sequence sequence)
        {
            var result = PdfDigitalSignatureDigestAlgorithm.Unknown;
            Asn1Sequence oids = null;
            var signedData = GetSignedData(sequence, out oids);
            if (signedData == null)
            {
                return result;
            }

            // Index 2 of SignerInfo is the digest AlgorithmIdentifier: an OID optionally followed
            // by parameters.
            var set = signedData[2] as Asn1Sequence;
            // One or two items are allowed; an algorithm identifier with parameters, such as a
            // NULL, has two.
            if ((set == null) || (set.Count < 1) || (set.Count > 2))
            {
                return result;
            }
            var oidItem = set[0] as Asn1ObjectIdentifier;
            if (oidItem == null)
            {
                return result;
            }
            // Only these four identifiers are recognised. Any other value leaves the result as
            // Unknown.
            switch (oidItem.Value)
            {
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
    }
}
