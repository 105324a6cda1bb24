using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using MivaFen.Core.Cos;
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
            PdfStandardSecurityHandler handler = kind.StartsWith("RC4") ? new PdfRc4SecurityHandler() : (PdfStandardSecurityHandler)new PdfAesSecurityHandler();
            if (kind == "RC4-40") handler.KeySize = 40;
            if (kind.StartsWith("AES256")) handler.KeySize = 256;
            if (kind == "AES256-R6") ((PdfAesSecurityHandler)handler).UseEnhancedPasswordValidation = true;
            handler.UserPassword = "user";
            handler.OwnerPassword = "owner7";
            handler.EnablePrint = false;
            handler.EnableContentExtraction = false;
            return handler;
        }

        static string Text(PdfFixedDocument doc) => new PdfContentExtractor(doc.Pages[0]).ExtractText();

        [Theory]
        [InlineData("RC4-40")]
        [InlineData("RC4")]
        [InlineData("AES128")]
        [InlineData("AES256")]
        [InlineData("AES256-R6")]
        public void EncryptedFileOpensWithEitherPasswordOnly(string kind)
        {
            PdfFixedDocument doc = new PdfFixedDocument(new MemoryStream(PlainPdf()));
            MemoryStream encrypted = new MemoryStream();
            doc.Save(encrypted, Handler(kind));
            byte[] pdf = encrypted.ToArray();
            // Nothing of the page text is readable in the file itself.
            Assert.DoesNotContain("Quarterly", System.Text.Encoding.ASCII.GetString(pdf));

            foreach (string password in new[] { "user", "owner7" })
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
        public void UserPasswordOnlyFileDoesNotOpenWithEmptyPassword()
        {
            PdfStandardSecurityHandler handler = Handler("RC4");
            handler.OwnerPassword = null;
            MemoryStream encrypted = new MemoryStream();
            new PdfFixedDocument(new MemoryStream(PlainPdf())).Save(encrypted, handler);

            Assert.Contains(Secret, Text(new PdfFixedDocument(new MemoryStream(encrypted.ToArray()), "user")));
            Assert.Throws<PdfInvalidPasswordException>(() => new PdfFixedDocument(new MemoryStream(encrypted.ToArray()), ""));
        }

        [Fact]
        public void PasswordCheckUsesAnEncryptDictionaryStoredInTheTrailer()
        {
            MemoryStream encrypted = new MemoryStream();
            new PdfFixedDocument(new MemoryStream(PlainPdf())).Save(encrypted, Handler("RC4"));
            string pdf = System.Text.Encoding.Latin1.GetString(encrypted.ToArray());
            // Puts the Encrypt dictionary itself in the trailer, in place of its reference.
            System.Text.RegularExpressions.Match reference = System.Text.RegularExpressions.Regex.Match(pdf, @"/Encrypt\s+(\d+)\s+0\s+R");
            System.Text.RegularExpressions.Match body = System.Text.RegularExpressions.Regex.Match(pdf, @"\b" + reference.Groups[1].Value + @"\s+0\s+obj\s*(<<.*?>>)\s*endobj", System.Text.RegularExpressions.RegexOptions.Singleline);
            Assert.True(reference.Success && body.Success);
            byte[] direct = System.Text.Encoding.Latin1.GetBytes(pdf.Remove(reference.Index, reference.Length).Insert(reference.Index, "/Encrypt " + body.Groups[1].Value));

            Assert.True(MivaFen.Core.PdfFile.IsPdfFileUserPassword(new MemoryStream(direct), "user"));
            Assert.False(MivaFen.Core.PdfFile.IsPdfFileUserPassword(new MemoryStream(direct), "wrong"));
            Assert.False(MivaFen.Core.PdfFile.IsPdfFileOwnerPassword(new MemoryStream(direct), "user"));
        }

        [Fact]
        public void DocumentSavedAgainWithoutAHandlerIsPlain()
        {
            PdfFixedDocument doc = new PdfFixedDocument(new MemoryStream(PlainPdf()));
            doc.Save(new MemoryStream(), Handler("AES128"));
            MemoryStream plain = new MemoryStream();
            doc.Save(plain);

            Assert.Contains(Secret, Text(new PdfFixedDocument(new MemoryStream(plain.ToArray()))));
        }

        [Fact]
        public void EncryptorEncryptsAndDecryptsAFile()
        {
            MemoryStream encrypted = new MemoryStream();
            PdfEncryptor.EncryptFile(new MemoryStream(PlainPdf()), encrypted, Handler("AES256"));
            encrypted.Position = 0;
            MemoryStream decrypted = new MemoryStream();
            PdfEncryptor.DecryptFile(encrypted, "owner7", decrypted);

            Assert.DoesNotContain("/Encrypt", System.Text.Encoding.ASCII.GetString(decrypted.ToArray()));
            PdfFixedDocument doc = new PdfFixedDocument(new MemoryStream(decrypted.ToArray()));
            Assert.Contains(Secret, Text(doc));
        }
    
        // ISO 32000-2 algorithm 2.B (revision 6); revision 5 is its first SHA-256 only.
        static byte[] PasswordHash(string password, byte[] salt, bool revision6)
        {
            byte[] pwd = System.Text.Encoding.UTF8.GetBytes(password);
            byte[] k = SHA256.HashData(pwd.Concat(salt).ToArray());
            for (int round = 1; revision6; round++)
            {
                byte[] k1 = Enumerable.Repeat(pwd.Concat(k), 64).SelectMany(b => b).ToArray();
                using Aes aes = Aes.Create();
                aes.Key = k[..16];
                byte[] e = aes.EncryptCbc(k1, k[16..32], PaddingMode.None);
                int n = e.Take(16).Sum(b => b) % 3;
                k = n == 0 ? SHA256.HashData(e) : n == 1 ? SHA384.HashData(e) : SHA512.HashData(e);
                if (round >= 64 && e[^1] <= round - 32) break;
            }
            return k[..32];
        }

        [Theory]
        [InlineData("AES256")]
        [InlineData("AES256-R6")]
        public void Aes256EntriesFollowTheStandard(string kind)
        {
            MemoryStream ms = new MemoryStream();
            PdfFixedDocument doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.Save(ms, Handler(kind));
            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(ms.ToArray()), "user");
            PdfCosDictionary encrypt = Enumerable.Range(1, loaded.GetCosObjectCount()).Select(i => loaded.GetCosObjectByNumber((uint)i) as PdfCosDictionary)
                .Single(d => d != null && d["/Filter"]?.ToString() == "/Standard");
            byte[] Entry(string key) => ((PdfCosString)encrypt[key]).BinaryValue;
            byte[] u = Entry("/U");
            bool revision6 = kind == "AES256-R6";

            // /U holds the user password's hash over its validation salt.
            Assert.Equal(u[..32], PasswordHash("user", u[32..40], revision6));
            // /UE is the file key wrapped with the hash over the key salt; it unlocks /Perms.
            using Aes aes = Aes.Create();
            aes.Key = PasswordHash("user", u[40..48], revision6);
            aes.Key = aes.DecryptCbc(Entry("/UE"), new byte[16], PaddingMode.None);
            byte[] perms = aes.DecryptEcb(Entry("/Perms"), PaddingMode.None);
            Assert.Equal(-8 & ~4 & ~16, BitConverter.ToInt32(perms, 0));
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, (byte)'T', (byte)'a', (byte)'d', (byte)'b' }, perms[4..12]);
        }
    }
}
