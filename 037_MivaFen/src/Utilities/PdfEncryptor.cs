using System;
using System.IO;
using System.Security.Cryptography;
#if ! WP7 && ! WP8 && ! WINDOWS_PHONE 
using System.Linq;
#endif
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;



#if WP7 || WP8
using Colors = MivaFen.Wpf.Colors;
#else

#endif

namespace MivaFen.Utilities
{
    /// <summary>
    /// Provides functionality to encrypt/decrypt a PDF file using different encryption methods.
    /// </summary>
    public class PdfEncryptor
    {
        internal PdfEncryptor()
        {
        }

        /// <summary>
        /// Writes input file into output file, encrypted using security handler from file with the specified number of revisions.
        /// </summary>
        /// <param name="inputFileName">The name of the file to encrypt, could be specified as full path or could be just file name.</param>
        /// <param name="outputFileName">The name of the updated file, could be specified as full path or could be just file name.</param>
        /// <param name = "securityHandler">An instance of <see cref="PdfSecurityHandler"/> to use to encrypt the file.</param>
        /// <param name="enableObjectCompression">Determines whether to use advanced compression to compress objects.</param>
        /// <exception cref="ArgumentNullException"><paramref name="outputFileName"/> cannot be null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="inputFileName"/> cannot be null.</exception>
        /// <exception cref="FileNotFoundException">File <paramref name="inputFileName"/> could not be found or accessed at the path specified, check path and access rights.</exception>
        /// <exception cref="RevisionNotAllowedException">The revision you are trying to update the file is lower than revision that was used to save it previously.</exception>
        /// <exception cref="DecryptionException">Could not decrypt the file using provided password/decryption keys.</exception>
        /// <exception cref="InvalidPdfFormatException">Current file does not conform PDF file format.</exception>
        /// <exception cref="FileNotEncryptableException">Current file cannot be encrypted because it does not have 'Filter' and/or 'Length' keys in its encryption dictionary.</exception>
        /// <exception cref="UnableToExecuteInMediumTrustException">Current file attempts to execute an action that cannot be performed while executing in 'Medium Trust'. Consider using.</exception>
        /// <exception cref="NotEnoughSpaceException">Thrown when there is not enough space to perform an operation while running under SilverlightSecurityMode.LimitedMemory.</exception>
        /// <exception cref="EncryptionException">Could not encrypt the file using <paramref name="securityHandler"/>.</exception>
        public static void EncryptFile(string inputFileName, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            EncryptFile(inputFileName, null, outputFileName, securityHandler, enableObjectCompression);
        }

        /// <summary>
        /// Writes input file into output file, encrypted using security handler from file with the specified number of revisions.
        /// </summary>
        /// <param name="inputFileName">The name of the file to encrypt, could be specified as full path or could be just file name.</param>
        /// <param name="inputPassword">Password to decrypt the file if it is encrypted, if file not encrypted this parameter is ignored. Standard security handler runs with UTF-8 encoding, other handlers use either UTF-8 or PDFDocEncoding.</param>
        /// <param name="outputFileName">The name of the updated file, could be specified as full path or could be just file name.</param>
        /// <param name = "securityHandler">An instance of <see cref="PdfSecurityHandler"/> to use to encrypt the file.</param>
        /// <param name="enableObjectCompression">Determines whether to use advanced compression to compress objects.</param>
        /// <exception cref="ArgumentNullException"><paramref name="outputFileName"/> cannot be null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="inputFileName"/> cannot be null.</exception>
        /// <exception cref="FileNotFoundException">File <paramref name="inputFileName"/> could not be found or accessed at the path specified, check path and access rights.</exception>
        /// <exception cref="RevisionNotAllowedException">The revision you are trying to update the file is lower than revision that was used to save it previously.</exception>
        /// <exception cref="DecryptionException">Could not decrypt the file using provided password/decryption keys.</exception>
        /// <exception cref="InvalidPdfFormatException">Current file does not conform PDF file format.</exception>
        /// <exception cref="FileNotEncryptableException">Current file cannot be encrypted because it does not have 'Filter' and/or 'Length' keys in its encryption dictionary.</exception>
        /// <exception cref="UnableToExecuteInMediumTrustException">Current file attempts to execute an action that cannot be performed while executing in 'Medium Trust'. Consider using.</exception>
        /// <exception cref="NotEnoughSpaceException">Thrown when there is not enough space to perform an operation while running under SilverlightSecurityMode.LimitedMemory.</exception>
        /// <exception cref="EncryptionException">Could not encrypt the file using <paramref name="securityHandler"/>.</exception>
        public static void EncryptFile(string inputFileName, string inputPassword, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            using (var inputStream = File.OpenRead(inputFileName))
            {
                FileStream outputStream = File.Create(outputFileName);

                try
                {
                    EncryptFile(inputStream, inputPassword, outputStream, securityHandler, enableObjectCompression);

                    outputStream.Flush();
                }
                finally
                {
                    outputStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes input file into output file, encrypted using security handler from file with the specified number of revisions.
        /// </summary>
        /// <param name="input">The stream containing input file.</param>
        /// <param name="output">The stream to write the output file.</param>
        /// <param name = "securityHandler">An instance of <see cref="PdfSecurityHandler"/> to use to encrypt the file.</param>
        /// <param name="enableObjectCompression">Determines whether to use advanced compression to compress objects.</param>
        /// <exception cref="ArgumentNullException"><paramref name="input"/> cannot be null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="output"/> cannot be null.</exception>
        /// <exception cref="FileNotFoundException">Stream <paramref name="input"/> cannot perform operation on provided stream due to: 'Stream length cannot be accessed.', etc.</exception>
        /// <exception cref="RevisionNotAllowedException">The revision you are trying to update the file is lower than revision that was used to save it previously.</exception>
        /// <exception cref="DecryptionException">Could not decrypt the file using provided password/decryption keys.</exception>
        /// <exception cref="InvalidPdfFormatException">Current file does not conform PDF file format.</exception>
        /// <exception cref="FileNotEncryptableException">Current file cannot be encrypted because it does not have 'Filter' and/or 'Length' keys in its encryption dictionary.</exception>
        /// <exception cref="UnableToExecuteInMediumTrustException">Current file attempts to execute an action that cannot be performed while executing in 'Medium Trust'. Consider using.</exception>
        /// <exception cref="NotEnoughSpaceException">Thrown when there is not enough space to perform an operation while running under SilverlightSecurityMode.LimitedMemory.</exception>
        /// <exception cref="EncryptionException">Could not encrypt the file using <paramref name="securityHandler"/>.</exception>
        public static void EncryptFile(Stream input, Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            EncryptFile(input, null, output, securityHandler, enableObjectCompression);
        }

        /// <summary>
        /// Writes input file into output file, encrypted using security handler from file with the specified number of revisions.
        /// </summary>
        /// <param name="input">The stream containing input file.</param>
        /// <param name="inputPassword">Password to decrypt the file if it is encrypted, if file not encrypted this parameter is ignored. Standard security handler runs with UTF-8 encoding, other handlers use either UTF-8 or PDFDocEncoding.</param>
        /// <param name="output">The stream to write the output file.</param>
        /// <param name = "securityHandler">An instance of <see cref="PdfSecurityHandler"/> to use to encrypt the file.</param>
        /// <param name="enableObjectCompression">Determines whether to use advanced compression to compress objects.</param>
        /// <exception cref="ArgumentNullException"><paramref name="input"/> cannot be null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="output"/> cannot be null.</exception>
        /// <exception cref="FileNotFoundException">Stream <paramref name="input"/> cannot perform operation on provided stream due to: 'Stream length cannot be accessed.', etc.</exception>
        /// <exception cref="RevisionNotAllowedException">The revision you are trying to update the file is lower than revision that was used to save it previously.</exception>
        /// <exception cref="DecryptionException">Could not decrypt the file using provided password/decryption keys.</exception>
        /// <exception cref="InvalidPdfFormatException">Current file does not conform PDF file format.</exception>
        /// <exception cref="FileNotEncryptableException">Current file cannot be encrypted because it does not have 'Filter' and/or 'Length' keys in its encryption dictionary.</exception>
        /// <exception cref="UnableToExecuteInMediumTrustException">Current file attempts to execute an action that cannot be performed while executing in 'Medium Trust'. Consider using.</exception>
        /// <exception cref="NotEnoughSpaceException">Thrown when there is not enough space to perform an operation while running under SilverlightSecurityMode.LimitedMemory.</exception>
        /// <exception cref="EncryptionException">Could not encrypt the file using <paramref name="securityHandler"/>.</exception>
        public static void EncryptFile(Stream input, string inputPassword, Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
        {
            PdfFile pdfFile = new PdfFile(input, inputPassword, (PdfDocumentFeatures)null);

            PdfMerger.SelectActivator(pdfFile.SaveQueue[PdfNames.Pages] as PdfCosDictionary, null, null);

            Random randomNumberGenerator = pdfFile.EnableContext();
            byte[] encryptionKey = new byte[16];
            using (RandomNumberGenerator keyGenerator = RandomNumberGenerator.Create())
            {
                keyGenerator.GetBytes(encryptionKey);
            }

            if (securityHandler != null)
            {
                securityHandler.ListActivator = encryptionKey;
                securityHandler.UncheckDirectory();
            }

            pdfFile.ResolveSolution(output, encryptionKey, encryptionKey, securityHandler, enableObjectCompression,
                                           randomNumberGenerator.Next());
        }

        /// <summary>
        /// Writes input file into output file, decrypted.
        /// </summary>
        /// <param name="inputFileName">The name of the file to decrypt, could be specified as full path or could be just file name.</param>
        /// <param name="inputPassword">Password to decrypt the file. Standard security handler runs with UTF-8 encoding, other handlers use either UTF-8 or PDFDocEncoding.</param>
        /// <param name="outputFileName">The name of the updateed file, could be specified as full path or could be just file name.</param>
        /// <param name="enableObjectCompression">Determines whether to use advanced compression to compress objects.</param>
        /// <exception cref="ArgumentNullException"><paramref name="outputFileName"/> cannot be null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="inputFileName"/> cannot be null.</exception>
        /// <exception cref="FileNotFoundException">File <paramref name="inputFileName"/> could not be found or accessed at the path specified, check path and access rights.</exception>
        /// <exception cref="RevisionNotAllowedException">The revision you are trying to update the file is lower than revision that was used to save it previously.</exception>
        /// <exception cref="DecryptionException">Could not decrypt the file using provided password/decryption keys.</exception>
        /// <exception cref="InvalidPdfFormatException">Current file does not conform PDF file format.</exception>
        /// <exception cref="UnableToExecuteInMediumTrustException">Current file attempts to execute an action that cannot be performed while executing in 'Medium Trust'. Consider using.</exception>
        /// <exception cref="NotEnoughSpaceException">Thrown when there is not enough space to perform an operation while running under SilverlightSecurityMode.LimitedMemory.</exception>
        public static void DecryptFile(string inputFileName, string inputPassword, string outputFileName, bool enableObjectCompression = false)
        {
            using (Stream inputStream = File.OpenRead(inputFileName))
            {
                Stream outputStream = File.Create(outputFileName);

                try
                {
                    DecryptFile(inputStream, inputPassword, outputStream, enableObjectCompression);

                    outputStream.Flush();
                }
                finally
                {
                    outputStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes input file into output file, decrypted.
        /// </summary>
        /// <param name="input">The stream containing input file.</param>
        /// <param name="inputPassword">Password to decrypt the file. Standard security handler runs with UTF-8 encoding, other handlers use either UTF-8 or PDFDocEncoding.</param>
        /// <param name="output">The stream to write the output file.</param>
        /// <param name="enableObjectCompression">Determines whether to use advanced compression to compress objects.</param>
        /// <exception cref="ArgumentNullException"><paramref name="input"/> cannot be null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="output"/> cannot be null.</exception>
        /// <exception cref="FileNotFoundException">Stream <paramref name="input"/> cannot perform operation on provided stream due to: 'Stream length cannot be accessed.', etc.</exception>
        /// <exception cref="RevisionNotAllowedException">The revision you are trying to update the file is lower than revision that was used to save it previously.</exception>
        /// <exception cref="DecryptionException">Could not decrypt the file using provided password/decryption keys.</exception>
        /// <exception cref="InvalidPdfFormatException">Current file does not conform PDF file format.</exception>
        /// <exception cref="UnableToExecuteInMediumTrustException">Current file attempts to execute an action that cannot be performed while executing in 'Medium Trust'. Consider using.</exception>
        /// <exception cref="NotEnoughSpaceException">Thrown when there is not enough space to perform an operation while running under SilverlightSecurityMode.LimitedMemory.</exception>
        public static void DecryptFile(Stream input, string inputPassword, Stream output, bool enableObjectCompression = false)
        {
            EncryptFile(input, inputPassword, output, null, enableObjectCompression);
        }
    }
}
