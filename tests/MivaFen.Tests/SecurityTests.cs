using System;
using System.IO;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Security;
using MivaFen.Graphics;
using MivaFen.Utilities;
using Xunit;

namespace MivaFen.Tests
{
    public class SecurityTests
    {
        const string Secret = "Quarterly figures 2026";

        static byte[] PlainPdf()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            doc.Pages.Add().Graphics.DrawString(Secret, new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(), 50, 50);
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            return ms.ToArray();
        }

        static PdfStandardSecurityHandler Handler(string kind)
        {
            PdfStandardSecurityHandler handler = kind == "RC4" ? new PdfRc4SecurityHandler() : (PdfStandardSecurityHandler)new PdfAesSecurityHandler();
            if (kind == "AES256") handler.KeySize = 256;
            handler.UserPassword = "user";
            handler.OwnerPassword = "owner";
            handler.EnablePrint = false;
            handler.EnableContentExtraction = false;
            return handler;
        }

        static string Text(PdfFixedDocument doc) => new PdfContentExtractor(doc.Pages[0]).ExtractText();

        [Theory]
        [InlineData("RC4")]
        [InlineData("AES128")]
        [InlineData("AES256")]
        public void EncryptedFileOpensWithEitherPasswordOnly(string kind)
        {
            PdfFixedDocument doc = new PdfFixedDocument(new MemoryStream(PlainPdf()));
            MemoryStream encrypted = new MemoryStream();
            doc.Save(encrypted, Handler(kind));
            byte[] pdf = encrypted.ToArray();
            // Nothing of the page text is readable in the file itself.
            Assert.DoesNotContain("Quarterly", System.Text.Encoding.ASCII.GetString(pdf));

            foreach (string password in new[] { "user", "owner" })
            {
                PdfFixedDocument opened = new PdfFixedDocument(new MemoryStream(pdf), password);
                Assert.Contains(Secret, Text(opened));
                PdfStandardSecurityHandler loaded = (PdfStandardSecurityHandler)opened.SecurityHandler;
                Assert.False(loaded.EnablePrint);
                Assert.False(loaded.EnableContentExtraction);
                Assert.True(loaded.EnableFormsFill);
            }
            Assert.Throws<PdfInvalidPasswordException>(() => new PdfFixedDocument(new MemoryStream(pdf), "wrong"));
        }

        [Fact]
        public void EncryptorEncryptsAndDecryptsAFile()
        {
            MemoryStream encrypted = new MemoryStream();
            PdfEncryptor.EncryptFile(new MemoryStream(PlainPdf()), encrypted, Handler("AES256"));
            encrypted.Position = 0;
            MemoryStream decrypted = new MemoryStream();
            PdfEncryptor.DecryptFile(encrypted, "owner", decrypted);

            Assert.DoesNotContain("/Encrypt", System.Text.Encoding.ASCII.GetString(decrypted.ToArray()));
            PdfFixedDocument doc = new PdfFixedDocument(new MemoryStream(decrypted.ToArray()));
            Assert.Contains(Secret, Text(doc));
        }
    }
}
