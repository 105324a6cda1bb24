using System;
using System.IO;
using System.Security.Cryptography;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Utilities
{
    /// <summary>
    /// Provides methods to encrypt or decrypt PDF file.
    /// </summary>
    public class PdfEncryptor
    {
        /// <summary>
        /// Only the static methods are public, so callers never create an instance.
        /// </summary>
        internal PdfEncryptor()
        {
        }

        /// <summary>
        /// Encrypt PDF file.
        /// </summary>
        /// <param name="inputFileName">Input filename.</param>
        /// <param name="outputFileName">Output filename.</param>
        /// <param name="securityHandler">Security handler to be used to encrypt.</param>
        /// <param name="enableObjectCompression">True to enable object compression.</param>
        public static void EncryptFile(string inputFileName, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            PdfEncryptor.EncryptFile(inputFileName, null, outputFileName, securityHandler, enableObjectCompression);
        }

        /// <summary>
        /// Encrypt PDF file.
        /// </summary>
        /// <param name="inputFileName">Input filename.</param>
        /// <param name="inputPassword">Password to open document.</param>
        /// <param name="outputFileName">Output filename.</param>
        /// <param name="securityHandler">Security handler to be used to encrypt.</param>
        /// <param name="enableObjectCompression">True to enable object compression.</param>
        public static void EncryptFile(string inputFileName, string inputPassword, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            // The input opens first, so a missing input file throws before the output file is
            // created or truncated.
            using (FileStream inputStream = File.OpenRead(inputFileName))
            {
                // File.Create truncates an existing file. The stream is disposed even if
                // encryption throws, which leaves a partly written output file.
                FileStream outputStream = File.Create(outputFileName);
                try
                {
                    PdfEncryptor.EncryptFile(inputStream, inputPassword, outputStream, securityHandler, enableObjectCompression);
                    outputStream.Flush();
                }
                finally
                {
                    if (outputStream != null)
                    {
                        outputStream.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Encrypt PDF file.
        /// </summary>
        /// <param name="input">Input stream.</param>
        /// <param name="output">Output stream.</param>
        /// <param name="securityHandler">Security handler to be used to encrypt.</param>
        /// <param name="enableObjectCompression">True to enable object compression.</param>
        public static void EncryptFile(Stream input, Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            PdfEncryptor.EncryptFile(input, null, output, securityHandler, enableObjectCompression);
        }

        /// <summary>
        /// Encrypt PDF file.
        /// </summary>
        /// <param name="input">Input stream.</param>
        /// <param name="inputPassword">Password to open document.</param>
        /// <param name="output">Output stream.</param>
        /// <param name="securityHandler">Security handler to be used to encrypt.</param>
        /// <param name="enableObjectCompression">True to enable object compression.</param>
        public static void EncryptFile(Stream input, string inputPassword, Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            // A null password opens input that needs no password.
            PdfFile pdfFile = new PdfFile(input, inputPassword, null);

            PdfCosDictionary pagesDictionary = pdfFile.Item[PdfNames.Pages] as PdfCosDictionary;
            PdfMerger.UpdateObject(pagesDictionary, null, null);

            Random rand = pdfFile.CreateRandom();

            // Sixteen fresh bytes come from the cryptographic generator. The same array goes to
            // the handler and twice to WriteTo.
            byte[] testContext = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(testContext);
            }

            // With a null handler the file is written without encryption, and DecryptFile depends
            // on this.
            if (securityHandler != null)
            {
                // TestContext must be set before CreateEncryptionHandler is called.
                securityHandler.TestContext = testContext;
                securityHandler.CreateEncryptionHandler();
            }

            // rand comes from the document, and Next() always returns a non-negative int.
            pdfFile.WriteTo(output, testContext, testContext, securityHandler, enableObjectCompression, rand.Next());
        }

        /// <summary>
        /// Decrypt PDF file.
        /// </summary>
        /// <param name="inputFileName">Input filename.</param>
        /// <param name="inputPassword">Password to open document.</param>
        /// <param name="outputFileName">Output filename.</param>
        /// <param name="enableObjectCompression">True to enable object compression.</param>
        public static void DecryptFile(string inputFileName, string inputPassword, string outputFileName, bool enableObjectCompression = false)
        {
            // Both file streams are owned and disposed here.
            using (FileStream inputStream = File.OpenRead(inputFileName))
            {
                using (FileStream outputStream = File.Create(outputFileName))
                {
                    PdfEncryptor.DecryptFile(inputStream, inputPassword, outputStream, enableObjectCompression);
                    outputStream.Flush();
                }
            }
        }

        /// <summary>
        /// Decrypt PDF file.
        /// </summary>
        /// <param name="input">Input stream.</param>
        /// <param name="inputPassword">Password to open document.</param>
        /// <param name="output">Output stream.</param>
        /// <param name="enableObjectCompression">True to enable object compression.</param>
        public static void DecryptFile(Stream input, string inputPassword, Stream output, bool enableObjectCompression = false)
        {
            // Decryption is a rewrite with no security handler, after the input is opened with
            // inputPassword.
            PdfEncryptor.EncryptFile(input, inputPassword, output, null, enableObjectCompression);
        }
    }
}
