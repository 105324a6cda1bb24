/*
 * Rewrites a PDF read from a file or stream, optionally opened with a password, into a new output,
 * saving it either with a given security handler or with none. All file-path and password-less
 * overloads forward to the stream overload taking a password, which does the work. DecryptFile is
 * that same path with a null handler.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Utilities
{
    public class PdfEncryptor
    {
        internal PdfEncryptor() 
        {
        }

        /// <summary>
        /// Overloads without a password pass null as the input password.
        /// </summary>
        public static void EncryptFile(String inputFileName, String outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            EncryptFile(inputFileName, null, outputFileName, securityHandler, enableObjectCompression);
        }

        public static void EncryptFile(String inputFileName, String inputPassword, String outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            // File.Create overwrites any existing output file, and both streams are disposed when
            // the call returns or throws.
            using (System.IO.FileStream inputStream = System.IO.File.OpenRead(inputFileName))
            using (System.IO.FileStream outputStream = System.IO.File.Create(outputFileName))
            {
                EncryptFile(inputStream,inputPassword, outputStream, securityHandler, enableObjectCompression);
                outputStream.Flush();
            }
        }

        public static void EncryptFile(System.IO.Stream input, System.IO.Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            EncryptFile(input, null, output, securityHandler, enableObjectCompression);
        }

        public static void EncryptFile(System.IO.Stream input, String inputPassword, System.IO.Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            // The input password is used only to open the source file.
            PdfFile file = new PdfFile(input, inputPassword, null);

            PdfMerger.DisconnectFile(file.Catalog[PdfNames.Pages] as PdfCosDictionary, null, null);

            System.Random rand = file.GetRandom();
            // These 16 random bytes become the handler's document ID and are also passed twice to
            // Save, so the handler and the saved file share one value.
            byte[] cacheKey = new byte[16];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(cacheKey);
            }

            // With no handler, key creation is skipped and Save receives null.
            if (securityHandler != null)
            {
                securityHandler.DocumentID = cacheKey;
                securityHandler.CreateEncryptionKeys();
            }

            // The last argument is the next value from the Random that the parsed file supplies.
            file.Save(output, cacheKey, cacheKey, securityHandler,  enableObjectCompression, rand.Next());
        }

        public static void DecryptFile(String inputFileName, String inputPassword, String outputFileName, bool enableObjectCompression = false)
        {
            using (System.IO.FileStream inputStream = System.IO.File.OpenRead(inputFileName))
            using (System.IO.FileStream outputStream = System.IO.File.Create(outputFileName))
            {
                DecryptFile(inputStream, inputPassword, outputStream, enableObjectCompression);
                outputStream.Flush();
            }
        }

        public static void DecryptFile(System.IO.Stream input, String inputPassword, System.IO.Stream output, bool enableObjectCompression = false)
        {
            // Decryption reuses EncryptFile with a null security handler.
            EncryptFile(input,inputPassword, output, null, enableObjectCompression);
        }
    }
}
