using System;
using System.Formats.Asn1;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using MivaFen;
using MivaFen.DigitalSignatures;
using MivaFen.Forms;
using MivaFen.Graphics;
using Xunit;

namespace MivaFen.Tests
{
    public class SignaturesTests
    {
        // Self-signed when issuer is null; extensions is where the test adds CA, CRL and OCSP entries.
        static X509Certificate2 MakeCertificate(string name, X509Certificate2 issuer = null, params X509Extension[] extensions)
        {
            using RSA key = RSA.Create(2048);
            CertificateRequest request = new CertificateRequest("CN=" + name, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            foreach (X509Extension extension in extensions) request.CertificateExtensions.Add(extension);
            DateTimeOffset from = DateTimeOffset.UtcNow.AddDays(-1), to = DateTimeOffset.UtcNow.AddYears(1);
            if (issuer == null) return request.CreateSelfSigned(from, to.AddDays(1));
            using X509Certificate2 signed = request.Create(issuer, from, to, RandomNumberGenerator.GetBytes(8));
            return signed.CopyWithPrivateKey(key);
        }

        static readonly X509Certificate2 Certificate = MakeCertificate("MivaFen Test Signer");
        static readonly X509Certificate2 Authority = MakeCertificate("MivaFen Test CA", null, new X509BasicConstraintsExtension(true, false, 0, true));
        static readonly X509Certificate2 TimeStampAuthority = MakeCertificate("MivaFen Test TSA", Authority,
            new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.8") }, true));

        static byte[] Sign(PdfDigitalSignature signature, bool certify = false, X509Certificate2 certificate = null)
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            PdfSignatureField field = new PdfSignatureField("signature");
            field.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 50, 200, 50);
            page.Fields.Add(field);
            signature.Certificate = certificate ?? Certificate;
            signature.Reason = "Approved";
            field.Signature = signature;
            if (certify) doc.CertifyDocument(field, PdfDigitalSignatureAllowedChanges.AllowFormFilling);
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            return ms.ToArray();
        }

        // The bytes /ByteRange names, and the signature in /Contents.
        static (byte[] Signed, byte[] Contents) SignedParts(byte[] pdf)
        {
            string text = Encoding.Latin1.GetString(pdf);
            Match range = Regex.Match(text, @"/ByteRange\s*\[\s*(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s*\]");
            Assert.True(range.Success);
            int[] r = new int[4];
            for (int i = 0; i < 4; i++) r[i] = int.Parse(range.Groups[i + 1].Value);
            Assert.Equal(0, r[0]);
            Assert.Equal(pdf.Length, r[2] + r[3]);

            byte[] signed = new byte[r[1] + r[3]];
            Array.Copy(pdf, r[0], signed, 0, r[1]);
            Array.Copy(pdf, r[2], signed, r[1], r[3]);
            return (signed, Convert.FromHexString(text.Substring(r[1] + 1, r[2] - r[1] - 2)));
        }

        // The CMS in /Contents, checked over the signed bytes.
        static SignedCms VerifiedCms(byte[] pdf, X509Certificate2 certificate = null)
        {
            (byte[] signed, byte[] contents) = SignedParts(pdf);
            SignedCms cms = new SignedCms(new ContentInfo(signed), detached: true);
            cms.Decode(contents);
            cms.CheckSignature(verifySignatureOnly: true);
            Assert.Equal((certificate ?? Certificate).Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
            return cms;
        }

        [Fact]
        public void CmsSignatureVerifiesOverTheByteRange()
        {
            byte[] pdf = Sign(new PdfCmsDigitalSignature());
            VerifiedCms(pdf);
            Assert.Contains("/adbe.pkcs7.detached", Encoding.Latin1.GetString(pdf));

            PdfSignatureField loaded = (PdfSignatureField)new PdfFixedDocument(new MemoryStream(pdf)).Form.Fields["signature"];
            Assert.Equal("Approved", loaded.Signature.Reason);
        }

        [Fact]
        public void LoadedSignatureSetOnItsFieldAgainSaves()
        {
            PdfFixedDocument doc = new PdfFixedDocument(new MemoryStream(Sign(new PdfCmsDigitalSignature())));
            PdfSignatureField field = (PdfSignatureField)doc.Form.Fields["signature"];
            field.Signature = field.Signature;

            Assert.Equal("Approved", ((PdfSignatureField)ExtractionTests.Reload(doc).Form.Fields["signature"]).Signature.Reason);
        }

        [Fact]
        public void PadesSignatureCertifiesTheDocument()
        {
            byte[] pdf = Sign(new PdfPadesDigitalSignature(), certify: true);
            SignedCms cms = VerifiedCms(pdf);
            string text = Encoding.Latin1.GetString(pdf);
            Assert.Contains("/ETSI.CAdES.detached", text);
            Assert.Contains("/DocMDP", text);
            // PAdES signs the signer certificate's hash (signing-certificate-v2) instead of a signing time.
            Assert.Contains(cms.SignerInfos[0].SignedAttributes.Cast<CryptographicAttributeObject>(), a => a.Oid.Value == "1.2.840.113549.1.9.16.2.47");
        }
    
        // Local time-stamp authority: answers the library's RFC 3161 request with a signed TSTInfo.
        static byte[] TimeStampResponse(byte[] requestBytes)
        {
            Assert.True(Rfc3161TimestampRequest.TryDecode(requestBytes, out Rfc3161TimestampRequest request, out _));
            AsnWriter info = new AsnWriter(AsnEncodingRules.DER);
            using (info.PushSequence())
            {
                info.WriteInteger(1);
                info.WriteObjectIdentifier("1.3.6.1.4.1.99999.1");
                using (info.PushSequence())
                {
                    using (info.PushSequence()) info.WriteObjectIdentifier(request.HashAlgorithmId.Value);
                    info.WriteOctetString(request.GetMessageHash().Span);
                }
                info.WriteInteger(7);
                info.WriteGeneralizedTime(DateTimeOffset.UtcNow, omitFractionalSeconds: true);
                if (request.GetNonce() is ReadOnlyMemory<byte> nonce) info.WriteInteger(nonce.Span);
            }
            SignedCms token = new SignedCms(new ContentInfo(new Oid("1.2.840.113549.1.9.16.1.4"), info.Encode()));
            CmsSigner signer = new CmsSigner(TimeStampAuthority);
            AsnWriter essCertId = new AsnWriter(AsnEncodingRules.DER);
            using (essCertId.PushSequence())
            using (essCertId.PushSequence())
            using (essCertId.PushSequence())
                essCertId.WriteOctetString(SHA256.HashData(TimeStampAuthority.RawData));
            signer.SignedAttributes.Add(new AsnEncodedData("1.2.840.113549.1.9.16.2.47", essCertId.Encode()));
            token.ComputeSignature(signer);

            AsnWriter response = new AsnWriter(AsnEncodingRules.DER);
            using (response.PushSequence())
            {
                using (response.PushSequence()) response.WriteInteger(0);
                response.WriteEncodedValue(token.Encode());
            }
            return response.Encode();
        }

        // Local OCSP responder: "good" for the CertID of the first request, signed by the CA.
        static byte[] OcspResponse(byte[] requestBytes)
        {
            AsnReader tbsRequest = new AsnReader(requestBytes, AsnEncodingRules.DER).ReadSequence().ReadSequence();
            while (tbsRequest.PeekTag().TagClass != TagClass.Universal) tbsRequest.ReadEncodedValue();
            ReadOnlyMemory<byte> certId = tbsRequest.ReadSequence().ReadSequence().ReadEncodedValue();

            AsnWriter data = new AsnWriter(AsnEncodingRules.DER);
            using (data.PushSequence())
            {
                using (data.PushSequence(new Asn1Tag(TagClass.ContextSpecific, 1, true))) data.WriteEncodedValue(Authority.SubjectName.RawData);
                data.WriteGeneralizedTime(DateTimeOffset.UtcNow, true);
                using (data.PushSequence())
                using (data.PushSequence())
                {
                    data.WriteEncodedValue(certId.Span);
                    data.WriteNull(new Asn1Tag(TagClass.ContextSpecific, 0));
                    data.WriteGeneralizedTime(DateTimeOffset.UtcNow, true);
                }
            }
            byte[] tbs = data.Encode();
            AsnWriter response = new AsnWriter(AsnEncodingRules.DER);
            using (response.PushSequence())
            {
                response.WriteEncodedValue(new byte[] { 0x0A, 0x01, 0x00 });
                using (response.PushSequence(new Asn1Tag(TagClass.ContextSpecific, 0, true)))
                using (response.PushSequence())
                {
                    response.WriteObjectIdentifier("1.3.6.1.5.5.7.48.1.1");
                    AsnWriter basic = new AsnWriter(AsnEncodingRules.DER);
                    using (basic.PushSequence())
                    {
                        basic.WriteEncodedValue(tbs);
                        using (basic.PushSequence()) { basic.WriteObjectIdentifier("1.2.840.113549.1.1.11"); basic.WriteNull(); }
                        basic.WriteBitString(Authority.GetRSAPrivateKey().SignData(tbs, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
                    }
                    response.WriteOctetString(basic.Encode());
                }
            }
            return response.Encode();
        }

        // The signer carries a time-stamp token whose imprint is the hash of its signature value.
        static void AssertTimeStamped(SignerInfo signer)
        {
            CryptographicAttributeObject stamp = signer.UnsignedAttributes.Cast<CryptographicAttributeObject>().Single(a => a.Oid.Value == "1.2.840.113549.1.9.16.2.14");
            Assert.True(Rfc3161TimestampToken.TryDecode(stamp.Values[0].RawData, out Rfc3161TimestampToken token, out _));
            Assert.True(token.VerifySignatureForSignerInfo(signer, out _));
        }

        [Fact]
        public void TimeStampAndRevocationDataComeFromTheEvents()
        {
            X509Certificate2 signerCertificate = MakeCertificate("MivaFen Chained Signer", Authority,
                CertificateRevocationListBuilder.BuildCrlDistributionPointExtension(new[] { "http://127.0.0.1/ca.crl" }),
                new X509AuthorityInformationAccessExtension(new[] { "http://127.0.0.1/ocsp" }, null));
            byte[] crl = new CertificateRevocationListBuilder().Build(Authority, 1, DateTimeOffset.UtcNow.AddDays(7), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            string crlUrl = null, ocspUrl = null;
            byte[] ocsp = null;

            PdfCmsDigitalSignature signature = new PdfCmsDigitalSignature { CertificateChain = new[] { Authority } };
            signature.OnSignatureTimestampNeeded = e => e.TimeStampResponse = TimeStampResponse(e.TimeStampRequest);
            signature.OnCrlInformationNeeded = e => { crlUrl = e.CrlUrl; e.CrlResponse = crl; };
            signature.OnOcspInformationNeeded = e => { ocspUrl = e.OcspUrl; e.OcspResponse = ocsp = OcspResponse(e.OcspRequest); };
            SignedCms cms = VerifiedCms(Sign(signature, certificate: signerCertificate), signerCertificate);

            Assert.Equal("http://127.0.0.1/ca.crl", crlUrl);
            Assert.Equal("http://127.0.0.1/ocsp", ocspUrl);
            SignerInfo signer = cms.SignerInfos[0];
            AssertTimeStamped(signer);

            string revocation = Convert.ToHexString(signer.SignedAttributes.Cast<CryptographicAttributeObject>().Single(a => a.Oid.Value == "1.2.840.113583.1.1.8").Values[0].RawData);
            Assert.Contains(Convert.ToHexString(crl), revocation);
            Assert.Contains(Convert.ToHexString(ocsp), revocation);
        }
    
        [Fact]
        public void InteractiveCmsSignatureVerifiesWithItsTimeStamp()
        {
            PdfInteractiveCmsDigitalSignature signature = new PdfInteractiveCmsDigitalSignature();
            signature.OnSignatureTimestampNeeded = e => e.TimeStampResponse = TimeStampResponse(e.TimeStampRequest);
            SignerInfo signer = VerifiedCms(Sign(signature)).SignerInfos[0];

            AssertTimeStamped(signer);
        }
    
        [Fact]
        public void ExternalSignerSignsThroughTheEvent()
        {
            using RSA key = RSA.Create(2048);
            X509Certificate2 publicOnly = new CertificateRequest("CN=MivaFen External Signer", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
            publicOnly = new X509Certificate2(publicOnly.RawData);
            PdfCmsDigitalSignature signature = new PdfCmsDigitalSignature();
            signature.OnComputeSignature = (s, e) => e.Signature = key.SignData(e.MessageToSign, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            VerifiedCms(Sign(signature, certificate: publicOnly), publicOnly);

            PdfFixedDocument doc = new PdfFixedDocument();
            PdfSignatureField unsigned = new PdfSignatureField("empty");
            doc.Pages.Add().Fields.Add(unsigned);
            Assert.Throws<ArgumentException>(() => doc.CertifyDocument(unsigned, PdfDigitalSignatureAllowedChanges.NoChangesAllowed));
        }
    
        [Fact]
        public void DocumentTimeStampCoversTheByteRange()
        {
            PdfDocumentTimeStamp stamp = new PdfDocumentTimeStamp();
            stamp.OnSignatureTimestampNeeded = e => e.TimeStampResponse = TimeStampResponse(e.TimeStampRequest);
            (byte[] signed, byte[] contents) = SignedParts(Sign(stamp));

            Assert.True(Rfc3161TimestampToken.TryDecode(contents, out Rfc3161TimestampToken token, out _));
            Assert.True(token.VerifySignatureForData(signed, out X509Certificate2 signer));
            Assert.Equal(TimeStampAuthority.Thumbprint, signer.Thumbprint);
        }

        // Reads what it is given to sign; the output stream hands back at most 100 bytes per Read.
        class ReadingSignature : PdfCustomDigitalSignature
        {
            public byte[] Content;
            public ReadingSignature() : base(16) { }
            public override byte[] CreateSignature(Stream contentToBeSigned)
            {
                MemoryStream content = new MemoryStream();
                contentToBeSigned.CopyTo(content);
                Content = content.ToArray();
                return new byte[16];
            }
        }

        class ShortReadStream : MemoryStream
        {
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 100));
        }

        [Fact]
        public void CustomSignatureReadsTheByteRangeThroughShortReads()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfSignatureField field = new PdfSignatureField("signature");
            doc.Pages.Add().Fields.Add(field);
            ReadingSignature signature = new ReadingSignature();
            field.Signature = signature;
            ShortReadStream output = new ShortReadStream();
            doc.Save(output);

            Assert.Equal(SignedParts(output.ToArray()).Signed, signature.Content);
        }

        [Fact]
        public void InteractiveCmsSignatureReadsTheByteRangeThroughShortReads()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfSignatureField field = new PdfSignatureField("signature");
            doc.Pages.Add().Fields.Add(field);
            field.Signature = new PdfInteractiveCmsDigitalSignature { Certificate = Certificate };
            ShortReadStream output = new ShortReadStream();
            doc.Save(output);

            VerifiedCms(output.ToArray());
        }

        // A DSA key of the platform (no CSP key) signs with DSA, not through the RSA formatter. The
        // signer info names the key's algorithm (id-dsa), which SignedCms does not pair with SHA-256,
        // so the signature is checked with the key: over the signed attributes as a SET, whose
        // message digest is that of the byte range.
        [Fact]
        public void DsaCertificateSignsWithItsDsaKey()
        {
            using DSA key = DSA.Create(2048);
            CertificateRequest request = new CertificateRequest(new X500DistinguishedName("CN=MivaFen DSA Signer"), new PublicKey(key), HashAlgorithmName.SHA256);
            using RSA authorityKey = Authority.GetRSAPrivateKey();
            using X509Certificate2 issued = request.Create(Authority.SubjectName, X509SignatureGenerator.CreateForRSA(authorityKey, RSASignaturePadding.Pkcs1),
                DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1), RandomNumberGenerator.GetBytes(8));

            (byte[] signed, byte[] contents) = SignedParts(Sign(new PdfCmsDigitalSignature(), certificate: issued.CopyWithPrivateKey(key)));
            SignedCms cms = new SignedCms(new ContentInfo(signed), detached: true);
            cms.Decode(contents);
            SignerInfo signer = cms.SignerInfos[0];
            Assert.Equal(SHA256.HashData(signed), signer.SignedAttributes.Cast<CryptographicAttributeObject>().Select(a => a.Values[0]).OfType<Pkcs9MessageDigest>().Single().MessageDigest);
            AsnReader contentInfo = new AsnReader(contents, AsnEncodingRules.BER).ReadSequence();
            contentInfo.ReadObjectIdentifier();
            AsnReader signedData = contentInfo.ReadSequence(new Asn1Tag(TagClass.ContextSpecific, 0)).ReadSequence();
            signedData.ReadInteger(); signedData.ReadSetOf(); signedData.ReadSequence(); signedData.ReadEncodedValue();
            AsnReader signerInfo = signedData.ReadSetOf().ReadSequence();
            signerInfo.ReadInteger(); signerInfo.ReadSequence(); signerInfo.ReadSequence();
            byte[] attributes = signerInfo.ReadEncodedValue().ToArray();
            attributes[0] = 0x31;
            Assert.True(key.VerifyData(attributes, signer.GetSignature(), HashAlgorithmName.SHA256, DSASignatureFormat.Rfc3279DerSequence));
        }

        [Fact]
        public void Sha256SignatureWithoutAlgorithmParametersReportsItsDigest()
        {
            // The /Contents of a signed file replaced by a .NET CMS, whose SHA-256 identifier has no parameters.
            byte[] pdf = Sign(new PdfCmsDigitalSignature());
            (byte[] signed, _) = SignedParts(pdf);
            SignedCms cms = new SignedCms(new ContentInfo(signed), detached: true);
            cms.ComputeSignature(new CmsSigner(Certificate) { DigestAlgorithm = new Oid("2.16.840.1.101.3.4.2.1") });
            string text = Encoding.Latin1.GetString(pdf);
            Match range = Regex.Match(text, @"/ByteRange\s*\[\s*\d+\s+(\d+)\s+(\d+)");
            int start = int.Parse(range.Groups[1].Value) + 1, length = int.Parse(range.Groups[2].Value) - start - 1;
            text = text.Remove(start, length).Insert(start, Convert.ToHexString(cms.Encode()).PadRight(length, '0'));

            PdfSignatureField loaded = (PdfSignatureField)new PdfFixedDocument(new MemoryStream(Encoding.Latin1.GetBytes(text))).Form.Fields["signature"];
            Assert.Equal(PdfDigitalSignatureDigestAlgorithm.Sha256, loaded.Signature.SignatureDigestAlgorithm);
        }
    }
}
