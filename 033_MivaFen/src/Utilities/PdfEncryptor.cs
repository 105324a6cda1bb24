using System;
using System.IO;
using System.Security.Cryptography;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Utilities
{
	/// <summary>
	/// Provides methods for encrypting and decrypting PDF documents.
	/// </summary>
	public class PdfEncryptor
	{
		/// <summary>
		/// Only static members are used, so the class is not created from outside.
		/// </summary>
		internal PdfEncryptor()
		{
		}

		/// <summary>
		/// Encrypts the specified PDF document file.
		/// </summary>
		/// <param name="inputFileName">The name of the input file to encrypt.</param>
		/// <param name="outputFileName">The name of the output encypted file to create.</param>
		/// <param name="securityHandler">The new security settings to be applied to the output file.</param>
		/// <param name="enableObjectCompression">Specifies wether object compression should be applied to the output file.</param>
		public static void EncryptFile(string inputFileName, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			EncryptFile(inputFileName, null, outputFileName, securityHandler, enableObjectCompression);
		}

		/// <summary>
		/// Encrypts the specified PDF document file.
		/// </summary>
		/// <param name="inputFileName">The name of the input file to encrypt.</param>
		/// <param name="inputPassword">The password to be used for decrypting the input file.</param>
		/// <param name="outputFileName">The name of the output encypted file to create.</param>
		/// <param name="securityHandler">The new security settings to be applied to the output file.</param>
		/// <param name="enableObjectCompression">Specifies wether object compression should be applied to the output file.</param>
		public static void EncryptFile(string inputFileName, string inputPassword, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			// The output file is created or truncated only after the input has opened
			// successfully. A failure part way through can still leave a partial output file.
			using (FileStream input = File.OpenRead(inputFileName))
			{
				using (FileStream output = File.Create(outputFileName))
				{
					EncryptFile(input, inputPassword, output, securityHandler, enableObjectCompression);
					output.Flush();
				}
			}
		}

		/// <summary>
		/// Encrypts the specified PDF document stream.
		/// </summary>
		/// <param name="input">The stream containing the PDF document bytes to encrypt.</param>
		/// <param name="output">The stream to output PDF bytes to.</param>
		/// <param name="securityHandler">The new security settings to be applied to the output file.</param>
		/// <param name="enableObjectCompression">Specifies wether object compression should be applied to the output file.</param>
		public static void EncryptFile(Stream input, Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			EncryptFile(input, null, output, securityHandler, enableObjectCompression);
		}

		/// <summary>
		/// Encrypts the specified PDF document stream.
		/// </summary>
		/// <param name="input">The stream containing the PDF document bytes to encrypt.</param>
		/// <param name="inputPassword">The password to be used for decrypting the input stream.</param>
		/// <param name="output">The stream to output PDF bytes to.</param>
		/// <param name="securityHandler">The new security settings to be applied to the output file.</param>
		/// <param name="enableObjectCompression">Specifies wether object compression should be applied to the output file.</param>
		public static void EncryptFile(Stream input, string inputPassword, Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			// Open the source document.

			PdfFile file = new PdfFile(input, inputPassword, null);

			// The page tree is processed before writing, with null arguments. Its exact effect
			// depends on PdfMerger.
			PdfMerger.RegisterView(file.UncheckAssembly[PdfNames.Pages] as PdfCosDictionary, null, null);

			// Generate a new file ID then replace the old file ID.

			Random rnd = file.EditToolbar();

			// A fresh 16-byte ID is drawn from a cryptographic generator. The same value is passed
			// as both ID parts, and the handler gets it before InsertCommand, so its setup sees
			// the new ID.
			byte[] newFileID = new byte[16];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(newFileID);
			}

			// Update, generate encryption section, encrypt.

			if (securityHandler != null)
			{
				securityHandler.ConnectDrive = newFileID;
				securityHandler.InsertCommand();
			}

			file.ClearPlugin(output, newFileID, newFileID, securityHandler, enableObjectCompression, rnd.Next());
		}

		/// <summary>
		/// Decrypts the specified PDF document file.
		/// </summary>
		/// <param name="inputFileName">The name of the input file to decrypt.</param>
		/// <param name="inputPassword">The password to be used for decrypting the input file.</param>
		/// <param name="outputFileName">The name of the output decrypted file to create.</param>
		/// <param name="enableObjectCompression">Specifies wether object compression should be applied to the output file.</param>
		public static void DecryptFile(string inputFileName, string inputPassword, string outputFileName, bool enableObjectCompression = false)
		{
			using (FileStream input = File.OpenRead(inputFileName))
			{
				using (FileStream output = File.Create(outputFileName))
				{
					DecryptFile(input, inputPassword, output, enableObjectCompression);
					output.Flush();
				}
			}
		}

		/// <summary>
		/// Decrypt the specified PDF document stream.
		/// </summary>
		/// <param name="input">The stream containing the PDF document bytes to decrypt.</param>
		/// <param name="inputPassword">The password to be used for decrypting the input stream.</param>
		/// <param name="output">The stream to output PDF bytes to.</param>
		/// <param name="enableObjectCompression">Specifies wether object compression should be applied to the output file.</param>
		public static void DecryptFile(Stream input, string inputPassword, Stream output, bool enableObjectCompression = false)
		{
			// Decryption is encryption with no security handler. The input password opens the
			// source, and the output is written without a handler.
			EncryptFile(input, inputPassword, output, null, enableObjectCompression);
		}
	}
}
