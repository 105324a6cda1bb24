using System;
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
        static X509Certificate2 MakeCertificate()
        {
            using RSA key = RSA.Create(2048);
            CertificateRequest request = new CertificateRequest("CN=MivaFen Test Signer", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation, true));
            return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        }

        static readonly X509Certificate2 Certificate = MakeCertificate();

        static byte[] Sign(PdfCmsDigitalSignature signature, bool certify = false)
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            PdfSignatureField field = new PdfSignatureField("signature");
            field.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 50, 200, 50);
            page.Fields.Add(field);
            signature.Certificate = Certificate;
            signature.Reason = "Approved";
            field.Signature = signature;
            if (certify) doc.CertifyDocument(field, PdfDigitalSignatureAllowedChanges.AllowFormFilling);
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            return ms.ToArray();
        }

        // The CMS in /Contents, checked over the bytes /ByteRange names.
        static SignedCms VerifiedCms(byte[] pdf)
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
            string hex = text.Substring(r[1] + 1, r[2] - r[1] - 2);
            byte[] contents = Convert.FromHexString(hex);

            SignedCms cms = new SignedCms(new ContentInfo(signed), detached: true);
            cms.Decode(contents);
            cms.CheckSignature(verifySignatureOnly: true);
            Assert.Equal(Certificate.Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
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
    }
}
