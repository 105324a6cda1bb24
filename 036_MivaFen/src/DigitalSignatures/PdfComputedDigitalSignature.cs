/*
 * Reads an existing PDF signature dictionary and exposes what it holds: the /ByteRange offsets,
 * the hex /Contents text, the decoded ASN.1 objects, the signer certificate and the digest
 * algorithm. The Certificate and SignatureDigestAlgorithm getters both run the same chain:
 * GetRawSignatureData, then GetSignatureData turning hex into bytes, then DecodeSignature parsing
 * those bytes, then GetSignerInfo walking the first parsed object to the signer entry. Each getter
 * caches its result in a field. SaveSignedCopy and GetSignedBytes instead use the validated
 * /ByteRange pairs to pull the signed parts out of the original file stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Security.Cryptography.X509Certificates;
using System.IO;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.Core.Cos;
using MivaFen;
using MivaFen.Core;
using MivaFen.Win;

namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// Represent PDF digital signature which was computed by underlying security provider.
    /// </summary>
    public class PdfComputedDigitalSignature : PdfBaseDigitalSignature
    {
        /// <summary>
        /// Chunk size, 64 KiB, shared by the hashing and range-copy loops so each read is bounded
        /// regardless of stream size.
        /// </summary>
        private const int IoBufferSize = 65536;

        /// <summary>
        /// Every other member reads the dictionary through the GenerateToolbar wrapper created
        /// here, so it must be set before any getter or method is used.
        /// </summary>
        internal PdfComputedDigitalSignature(PdfCosDictionary dictionary)
        {
            GenerateToolbar = new BitmapEditor(dictionary);
            GenerateToolbar.QuoteDeployment = false;
        }

        /// <summary>
        /// Gets signing certificate.
        /// </summary>
        /// <value>Signing certificate.</value>
        public override X509Certificate2 Certificate
        {
            get
            {
                // A null field means the value has not been found yet. If decoding yields no
                // certificate, the field stays null and the whole decode is repeated on the next
                // access.
                if ((object)certificate == null)
                {
                    var objects = DecodeSignature();

                    certificate = this.GetCertificate(objects);
                }

                return certificate;
            }
        }

        /// <summary>
        /// Gets digest algorithm that was used to sign the document.
        /// </summary>
        /// <value>Digest algorithm that was used to sign the document.</value>
        public override PdfDigitalSignatureDigestAlgorithm SignatureDigestAlgorithm
        {
            get
            {
                // Unknown serves both as "not computed" and as the result for an unrecognised
                // algorithm, so in the second case every access decodes the signature again.
                if (digestAlgorithm == PdfDigitalSignatureDigestAlgorithm.Unknown)
                {
                    var objects = DecodeSignature();

                    digestAlgorithm = this.GetDigestAlgorithm(objects);
                }

                return digestAlgorithm;
            }
        }

        /// <summary>
        /// The running total is compared with stream.Length so that the last chunk goes to
        /// TransformFinalBlock, which completes the hash. For example, with a length of 100000, the
        /// first read of 65536 goes to TransformBlock and the second read of 34464 reaches 100000
        /// and is finalised.
        /// </summary>
        private byte[] ComputeHash(TeltanexDesigner stream, System.Security.Cryptography.HashAlgorithm hashAlgorithm)
        {
            var buffer = new byte[IoBufferSize];

            var totalBytesSignedDocument = 0;

            int bytesRead;

            while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                totalBytesSignedDocument += bytesRead;

                if (totalBytesSignedDocument == stream.Length)
                {
                    hashAlgorithm.TransformFinalBlock(buffer, 0, bytesRead);
                }

                else
                {
                    hashAlgorithm.TransformBlock(buffer, 0, bytesRead, buffer, 0);
                }
            }

            return hashAlgorithm.Hash;
        }

        /// <summary>
        /// Gets raw signature data.
        /// </summary>
        /// <returns>Raw signature data.</returns>
        public string GetRawSignatureData()
        {
            string value = null;

            // Null is returned when /Contents is missing or is not a PathStack. Otherwise its
            // ConnectTextFile text is returned as stored, without hex decoding.
            var contents = (GenerateToolbar[PdfNames.Contents] as PathStack);

            if ((object)contents != null)
            {
                value = contents.ConnectTextFile;
            }

            return value;
        }

        private long[] GetByteRange()
        {
            // Throws instead of returning null, because both callers need the ranges in order to
            // read the file.
            var byteRange = (GenerateToolbar[PdfNames.ByteRange] as PdfCosArray);

            if ((object)byteRange == null)
            {
                throw new InvalidOperationException(ActivatorEditor.ConnectActivity(174131));
            }

            var data = byteRange.FormatCondition();

            // Entries pair up as offset then length, so an empty array or an odd count cannot
            // describe whole ranges and is rejected.
            if (data.Length == 0)
            {
                throw new InvalidOperationException(ActivatorEditor.ConnectActivity(174244));
            }

            else if (data.Length % 2 == 1)
            {
                throw new InvalidOperationException(ActivatorEditor.ConnectActivity(174293));
            }

            // The values are widened into a long array so that offsets and lengths can address
            // streams beyond int range.
            var result = new long[data.Length];

            for (int i = 0; i < result.Length; i++)
            {
                result[i] = data[i];
            }

            return result;
        }

        /// <summary>
        /// Seeks first, so the ranges may be copied in any order. Copying stops when count reaches
        /// zero, because a zero-length Read returns 0, or when the source runs out. For example, a
        /// count of 70000 reads 65536, then 4464, then stops.
        /// </summary>
        private void CopyRange(Stream source, long offset, long count, Stream destination, byte[] buffer)
        {
            source.Position = offset;

            var bytesRead = source.Read(buffer, 0, Math.Min((int)count, buffer.Length));
            
            while (bytesRead > 0)
            {
                destination.Write(buffer, 0, bytesRead);

                count -= bytesRead;

                bytesRead = source.Read(buffer, 0, Math.Min((int)count, buffer.Length));
            }
        }

        /// <summary>
        /// Saves signed copy of the file.
        /// </summary>
        /// <param name="signedFile">Signed file.</param>
        /// <param name="output">Output stream.</param>
        public void SaveSignedCopy(Stream signedFile, Stream output)
        {
            var data = this.GetByteRange();

            var buffer = new byte[IoBufferSize];

            // With exactly four entries, the gap between the two ranges is refilled with the raw
            // /Contents text. For example, [0, 1000, 5000, 2000] writes bytes 0–999, then the
            // contents text, then bytes 5000–6999. Any other even count only joins the ranges and
            // leaves the gaps out.
            if (data.Length == 4)
            {
                this.CopyRange(signedFile, data[0], data[1], output, buffer);

                var rawSignatureData = GetRawSignatureData();

                if ((object)rawSignatureData != null)
                {
                    // Skipped when /Contents is absent, in which case the two ranges are written
                    // back to back.
                    DirectoryInvoker.ConnectActivity(output, rawSignatureData);
                }

                this.CopyRange(signedFile, data[2], data[3], output, buffer);
            }

            else
            {
                for (int i = 0; i < data.Length; i += 2)
                {
                    this.CopyRange(signedFile, data[i], data[i + 1], output, buffer);
                }
            }
        }

        /// <summary>
        /// Reads bytes that were signed.
        /// </summary>
        /// <param name="signedFile">Signed file.</param>
        /// <returns>Bytes that were signed.</returns>
        public byte[] GetSignedBytes(Stream signedFile)
        {
            // Uses the same validated ranges as SaveSignedCopy, so a missing or malformed
            // /ByteRange throws here too.
            var data = this.GetByteRange();

            var partition = new TeltanexDesigner(signedFile, data);

            return partition.SelectSolution();
        }

        /// <summary>
        /// Gets signature data.
        /// </summary>
        /// <returns>Signature data.</returns>
        public byte[] GetSignatureData()
        {
            byte[] result = null;

            var rawContents = GetRawSignatureData();

            // Decoding happens only when the text starts and ends with the two delimiter strings.
            // The Substring that follows removes one character from each end. Otherwise the result
            // stays null.
            if ((object)rawContents != null && rawContents.StartsWith(ActivatorEditor.ConnectActivity(24442)) && rawContents.EndsWith(ActivatorEditor.ConnectActivity(24445)))
            {
                rawContents = rawContents.Substring(1, rawContents.Length - 2);

                // Each byte comes from two hex digits, and integer division drops an odd trailing
                // digit. For example, "0A1F" has four characters and gives two bytes, 10 and 31.
                result = new byte[rawContents.Length / 2];

                byte b = 0;

                for (int i = 0; i < result.Length; i++)
                {
                    // When a pair fails to parse, TryParse sets b to 0, so that byte becomes zero
                    // and no exception is raised.
                    bool r = byte.TryParse(rawContents.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out b);

                    result[i] = b;
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes signature.
        /// </summary>
        /// <returns>Decoded signature.</returns>
        public Asn1Object[] DecodeSignature()
        {
            Asn1Object[] result = null;

            var signatureData = GetSignatureData();

            // Null signature data, meaning no /Contents or an undelimited one, gives a null
            // result. The callers treat that as "nothing found".
            if ((object)signatureData != null)
            {
                var tempResult = SolutionFactory.InsertMethod(signatureData, 999);

                var objects = new List<Asn1Object>();

                // The tree returned by InsertMethod is flattened by OrderDockingPane into the
                // list, whose first element the extractors use as the outer structure.
                SolutionFactory.OrderDockingPane(tempResult, objects);

                result = objects.ToArray();
            }

            return result;
        }

        private X509Certificate2 GetCertificate(Asn1Object[] objects)
        {
            if (objects == null || objects.Length == 0)
            {
                return null;
            }

            // Only the first decoded object is examined, and a non-sequence becomes null, which
            // GetSignerInfo rejects.
            return this.ExtractCertificate(objects[0] as Asn1Sequence);
        }

        /// <summary>
        /// Returns the single signer entry, or null at the first shape mismatch. Element 0 must be
        /// an identifier equal to one expected value. Element 1 must be a context wrapper with
        /// FindTemplate 0, holding a sequence of at least four items. The last of those items must
        /// be a set of exactly one sequence of 5 to 7 items. The out parameter exposes the
        /// enclosing sequence so callers can reach its certificate list.
        /// </summary>
        private Asn1Sequence GetSignerInfo(Asn1Sequence encapsulatedSequence, out Asn1Sequence signerSequence)
        {
            signerSequence = null;

            if (encapsulatedSequence == null || encapsulatedSequence.Count == 0)
            {
                return null;
            }

            var contentType = encapsulatedSequence[0] as Asn1ObjectIdentifier;

            if ((object)contentType == null)
            {
                return null;
            }

            else if (contentType.Value != ActivatorEditor.ConnectActivity(174392))
            {
                return null;
            }

            var wrapper = encapsulatedSequence[1] as Asn1ContextSpecificSequence;

            if ((object)wrapper == null || wrapper.FindTemplate != 0)
            {
                return null;
            }

            signerSequence = wrapper[0] as Asn1Sequence;

            if ((object)signerSequence == null || signerSequence.Count < 4)
            {
                return null;
            }

            // The signer set is taken from the last position, so the check for at least four items
            // also ensures that index 3 exists for the certificate lookup.
            var set = signerSequence[signerSequence.Count - 1] as Asn1Set;

            if ((object)set == null || set.Count != 1)
            {
                return null;
            }

            var seq = set[0] as Asn1Sequence;

            if ((object)seq == null || seq.Count < 5 || seq.Count > 7)
            {
                return null;
            }

            return seq;
        }

        private X509Certificate2 ExtractCertificate(Asn1Sequence encapsulatedSequence)
        {
            X509Certificate2 result = null;

            Asn1Sequence signerSequence;

            var signedDataEntry = this.GetSignerInfo(encapsulatedSequence, out signerSequence);

            if ((object)signedDataEntry == null)
            {
                return null;
            }

            // Element 1 identifies the signer. In the context-wrapper form, FindTemplate 0 skips
            // the else branch and null is returned; any other FindTemplate value also returns
            // null. Only the sequence form can produce a certificate.
            var certificateIdentifier = signedDataEntry[1] as Asn1ContextSpecificSequence;

            if ((object)certificateIdentifier != null)
            {
                if (certificateIdentifier.FindTemplate != 0)
                {
                    return null;
                }
            }

            else
            {
                // signer is identified by issuer and serial number. Find the matching certificate in the signed data.

                var issuerAndSerialNumberSequence = signedDataEntry[1] as Asn1Sequence;

                if ((object)issuerAndSerialNumberSequence == null || issuerAndSerialNumberSequence.Count != 2)
                {
                    return null;
                }

                var serialNumber = issuerAndSerialNumberSequence[1] as Asn1Integer;

                if ((object)serialNumber == null)
                {
                    return null;
                }

                // Candidate certificates are read from position 3 of the enclosing sequence, which
                // is the sequence returned through the out parameter of GetSignerInfo.
                var certificatesWrapper = signerSequence[3] as Asn1ContextSpecificSequence;

                if ((object)certificatesWrapper == null || certificatesWrapper.FindTemplate != 0)
                {
                    return null;
                }

                // Returns the first certificate whose header element 1 equals the signer's serial
                // number. The issuer element of the identifier is not compared, and entries of the
                // wrong shape are skipped.
                for (int i = 0; i < certificatesWrapper.Count; i++)
                {
                    var certificate = certificatesWrapper[i] as Asn1Sequence;

                    if ((object)certificate != null)
                    {
                        if (certificate.Count > 0)
                        {
                            var certificateHeader = certificate[0] as Asn1Sequence;

                            if ((object)certificateHeader != null)
                            {
                                var serialNumberFromCertificate = certificateHeader[1] as Asn1Integer;

                                if ((object)serialNumberFromCertificate != null)
                                {
                                    if (serialNumber.Equals(serialNumberFromCertificate))
                                    {
                                        // The certificate is built from the bytes that
                                        // FindComponent returns for the matched sequence.
                                        result = new X509Certificate2(certificate.FindComponent());

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// An empty or null decode gives Unknown, which the getter treats as "try again later".
        /// </summary>
        private PdfDigitalSignatureDigestAlgorithm GetDigestAlgorithm(Asn1Object[] objects)
        {
            if (objects == null || objects.Length == 0)
            {
                return PdfDigitalSignatureDigestAlgorithm.Unknown;
            }

            return this.ExtractDigestAlgorithm(objects[0] as Asn1Sequence);
        }

        private PdfDigitalSignatureDigestAlgorithm ExtractDigestAlgorithm(Asn1Sequence encapsulatedSequence)
        {
            var digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Unknown;

            Asn1Sequence signerSeq;

            var signedDataEntry = this.GetSignerInfo(encapsulatedSequence, out signerSeq);

            if ((object)signedDataEntry == null)
            {
                return digestAlgorithm;
            }

            // Position 2 of the signer entry must be a two-item sequence starting with an
            // identifier. Otherwise the result stays Unknown.
            var algorithmIdentifier = signedDataEntry[2] as Asn1Sequence;

            if ((object)algorithmIdentifier == null || algorithmIdentifier.Count != 2)
            {
                return digestAlgorithm;
            }

            var objectIdentifier = algorithmIdentifier[0] as Asn1ObjectIdentifier;

            if ((object)objectIdentifier == null)
            {
                return digestAlgorithm;
            }

            var algorithmOid = objectIdentifier.Value;

            // The identifier text is matched against four fixed values, each mapped to one
            // algorithm. Any other value leaves the result as Unknown.
            if (algorithmOid == ActivatorEditor.ConnectActivity(174433))
            {
                digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha1;
            }

            else if (algorithmOid == ActivatorEditor.ConnectActivity(174460))
            {
                digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha256;
            }

            else if (algorithmOid == ActivatorEditor.ConnectActivity(174505))
            {
                digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha384;
            }

            else if (algorithmOid == ActivatorEditor.ConnectActivity(174550))
            {
                digestAlgorithm = PdfDigitalSignatureDigestAlgorithm.Sha512;
            }

            return digestAlgorithm;
        }
    }
}
