using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Utilities
{
	/// <summary>
	/// Provides the means to perform PDF file encryption and decryption operations.
	/// </summary>
	public class PdfEncryptor
	{
		/// <summary>
		/// The constructor is internal because every operation is static; callers never need an
		/// instance.
		/// </summary>
		internal PdfEncryptor() { }

		/// <summary>
		/// Encrypts file using the specified security handler.
		/// </summary>
		/// <param name="inputFileName">File name of input document.</param>
		/// <param name="outputFileName">File name of output document.</param>
		/// <param name="securityHandler">Instance of security handler to use for encryption.</param>
		/// <param name="enableObjectCompression">Determines if object compression should be enabled in output document.</param>
		public static void EncryptFile(String inputFileName, String outputFileName, PdfSecurityHandler securityHandler, Boolean enableObjectCompression = false)
		{
			EncryptFile(inputFileName, null, outputFileName, securityHandler, enableObjectCompression);
		}

		/// <summary>
		/// Encrypts file using the specified security handler.
		/// </summary>
		/// <param name="inputFileName">File name of input document.</param>
		/// <param name="inputPassword">Input document password. It should be specified only for password proceted documents.</param>
		/// <param name="outputFileName">File name of output document.</param>
		/// <param name="securityHandler">Instance of security handler to use for encryption.</param>
		/// <param name="enableObjectCompression">Determines if object compression should be enabled in output document.</param>
		public static void EncryptFile(String inputFileName, String inputPassword, String outputFileName, PdfSecurityHandler securityHandler, Boolean enableObjectCompression = false)
		{
			// File.Create truncates an existing output file, so passing the input path as the
			// output path would destroy the input before it is read.
			using (FileStream input = File.OpenRead(inputFileName))
			using (FileStream output = File.Create(outputFileName))
			{
				EncryptFile(input, inputPassword, output, securityHandler, enableObjectCompression);

				// Flushing inside the using blocks writes buffered output before the file is
				// closed; the input stream is read from start to end during the copy.
				output.Flush();
			}
		}

		/// <summary>
		/// Encrypts file using the specified security handler.
		/// </summary>
		/// <param name="input">Stream which contains input document.</param>
		/// <param name="output">Stream which will contain encrypted output document.</param>
		/// <param name="securityHandler">Instance of security handler to use for encryption.</param>
		/// <param name="enableObjectCompression">Determines if object compression should be enabled in output document.</param>
		public static void EncryptFile(Stream input, Stream output, PdfSecurityHandler securityHandler, Boolean enableObjectCompression = false)
		{
			EncryptFile(input, null, output, securityHandler, enableObjectCompression);
		}

		/// <summary>
		/// Encrypts file using the specified security handler.
		/// </summary>
		/// <param name="input">Stream which contains input document.</param>
		/// <param name="inputPassword">Input document password. It should be specified only for password proceted documents.</param>
		/// <param name="output">Stream which will contain encrypted output document.</param>
		/// <param name="securityHandler">Instance of security handler to use for encryption.</param>
		/// <param name="enableObjectCompression">Determines if object compression should be enabled in output document.</param>
		public static void EncryptFile(Stream input, String inputPassword, Stream output, PdfSecurityHandler securityHandler, Boolean enableObjectCompression = false)
		{
			// The password is only needed for protected input; null is passed by the overloads
			// that take none.
			var inputFile = new PdfFile(input, inputPassword, null);

			// The input's Pages dictionary is handed to PdfMerger.PrintServer before anything is
			// written; a missing entry yields null through the "as" cast rather than an exception.
			PdfMerger.PrintServer(inputFile.AllocateReference[PdfNames.Pages] as PdfCosDictionary, null, null);

			var randomGenerator = inputFile.ReduceMenu();

			var bytes = new Byte[16];

			randomGenerator.NextBytes(bytes);

			// A null handler is allowed here; then the random bytes are still drawn and passed to
			// CheckAssistant but never given to any handler.
			if (securityHandler != null)
			{
				// The handler is given the same bytes that go to CheckAssistant below, and this
				// must happen before ToggleXmlFile is called on it.
				securityHandler.QuoteNode = bytes;

				securityHandler.ToggleXmlFile();
			}

			// The same 16 random bytes are passed twice, so both arguments of CheckAssistant share
			// one value, the one also given to the handler. The final argument is another draw
			// from the same generator.
			inputFile.CheckAssistant(output, bytes, bytes, securityHandler, enableObjectCompression, randomGenerator.Next());
		}

		/// <summary>
		/// Decrypts file.
		/// </summary>
		/// <param name="inputFileName">File name of input document.</param>
		/// <param name="outputFileName">File name of output document.</param>
		/// <param name="inputPassword">Input document password. It should be specified only for password proceted documents.</param>
		/// <param name="enableObjectCompression">Determines if object compression should be enabled in output document.</param>
		public static void DecryptFile(String inputFileName, String inputPassword, String outputFileName, Boolean enableObjectCompression = false)
		{
			using (FileStream input = File.OpenRead(inputFileName))
			using (FileStream output = File.Create(outputFileName))
			{
				DecryptFile(input, inputPassword, output, enableObjectCompression);

				output.Flush();
			}
		}

		/// <summary>
		/// Decrypts file.
		/// </summary>
		/// <param name="input">Stream which contains input document.</param>
		/// <param name="inputPassword">Input document password. It should be specified only for password proceted documents.</param>
		/// <param name="output">Stream which will contain decrypted output document.</param>
		/// <param name="enableObjectCompression">Determines if object compression should be enabled in output document.</param>
		public static void DecryptFile(Stream input, String inputPassword, Stream output, Boolean enableObjectCompression = false)
		{
			// Decryption is encryption with no security handler: the null skips handler setup in
			// EncryptFile, and the copy is written through a null handler.
			EncryptFile(input, inputPassword, output, null, enableObjectCompression);
		}
	}
}
