using System.IO;
using System.Security.Cryptography;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Utilities
{
	/// <summary>
	/// Provides functionality for encrypting and decrypting PDF files.
	/// </summary>
	public class PdfEncryptor
	{
		internal PdfEncryptor() { }

		/// <summary>
		/// Encrypts the PDF file.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="output">The output.</param>
		/// <param name="securityHandler">The security handler.</param>
		/// <param name="enableObjectCompression">if set to <c>true</c> enables object compression.</param>
		public static void EncryptFile(Stream input, Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			EncryptFile(input, null, output, securityHandler, enableObjectCompression);
		}

		/// <summary>
		/// Encrypts the PDF file.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="inputPassword">The input password.</param>
		/// <param name="output">The output.</param>
		/// <param name="securityHandler">The security handler.</param>
		/// <param name="enableObjectCompression">if set to <c>true</c> enables object compression.</param>
		public static void EncryptFile(Stream input, string inputPassword, Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			// A null password opens the input without one; an encrypted input then needs the
			// correct password to be read.
			PdfFile file = new PdfFile(input, inputPassword, (PdfDocumentFeatures)null);
			PdfCosObject pages = file.Catalog[PdfNames.Pages];
			// A fresh 16 byte random file identifier is made on every call, so two encryptions of
			// the same input give different output.
			byte[] fileId = new byte[16];
			using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
			{
				generator.GetBytes(fileId);
			}
			// The identifier is given to the handler before Save, which comes before
			// writing.
			if (securityHandler != null)
			{
				securityHandler.DocumentID = fileId;
				securityHandler.CalculateObjectEncryptionKeyLength();
			}
			// With a null handler the file is written without encryption, which is how DecryptFile
			// works.
			file.Save(output, fileId, securityHandler, enableObjectCompression);
		}

		/// <summary>
		/// Decrypts the PDF file using specified password.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="inputPassword">The input password.</param>
		/// <param name="output">The output.</param>
		/// <param name="enableObjectCompression">if set to <c>true</c> enables object compression.</param>
		public static void DecryptFile(Stream input, string inputPassword, Stream output, bool enableObjectCompression = false)
		{
			// Decryption is encryption with no handler: the input is opened with the password and
			// saved unencrypted.
			EncryptFile(input, inputPassword, output, null, enableObjectCompression);
		}

		#region Static methods for working with files

		/// <summary>
		/// Encrypts the PDF file.
		/// </summary>
		/// <param name="inputFileName">Name of the input file.</param>
		/// <param name="outputFileName">Name of the output file.</param>
		/// <param name="securityHandler">The security handler.</param>
		/// <param name="enableObjectCompression">if set to <c>true</c> enables object compression.</param>
		public static void EncryptFile(string inputFileName, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			EncryptFile(inputFileName, null, outputFileName, securityHandler, enableObjectCompression);
		}

		/// <summary>
		/// Encrypts the PDF file.
		/// </summary>
		/// <param name="inputFileName">Name of the input file.</param>
		/// <param name="inputPassword">The input password.</param>
		/// <param name="outputFileName">Name of the output file.</param>
		/// <param name="securityHandler">The security handler.</param>
		/// <param name="enableObjectCompression">if set to <c>true</c> enables object compression.</param>
		public static void EncryptFile(string inputFileName, string inputPassword, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			// The output file is created or overwritten before the input is parsed, so a failure
			// while reading can leave an empty or partial output file.
			using (FileStream inputStream = File.OpenRead(inputFileName))
			using (FileStream outputStream = File.Create(outputFileName))
			{
				EncryptFile(inputStream, inputPassword, outputStream, securityHandler, enableObjectCompression);
				// Flushed inside the using block so buffered data is written before the streams
				// are closed.
				outputStream.Flush();
			}
		}

		/// <summary>
		/// Decrypts the PDF file using specified password.
		/// </summary>
		/// <param name="inputFileName">Name of the input file.</param>
		/// <param name="inputPassword">The input password.</param>
		/// <param name="outputFileName">Name of the output file.</param>
		/// <param name="enableObjectCompression">if set to <c>true</c> enables object compression.</param>
		public static void DecryptFile(string inputFileName, string inputPassword, string outputFileName, bool enableObjectCompression = false)
		{
			using (FileStream inputStream = File.OpenRead(inputFileName))
			using (FileStream outputStream = File.Create(outputFileName))
			{
				DecryptFile(inputStream, inputPassword, outputStream, enableObjectCompression);
				outputStream.Flush();
			}
		}

		#endregion
	}
}
