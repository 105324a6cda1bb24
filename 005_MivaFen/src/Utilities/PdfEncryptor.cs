/*
 * Rewrites a PDF from a file or stream to an output, applying the given security handler, or none
 * when decrypting. The file-name overloads open the input read-only, create the output, and pass
 * both to the stream overloads. Overloads without a password pass null. The main stream overload
 * opens the PdfFile with the password and runs PdfMerger.BuildPage on its pages entry. It then
 * draws 16 random bytes and gives them to the handler before RemoveCommand writes the output.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
namespace MivaFen.Utilities
{
	public class PdfEncryptor
	{
		/// <summary>
		/// The constructor is internal and every member is static, so callers use the static
		/// methods only.
		/// </summary>
		internal PdfEncryptor()
		{
		}
		public static void EncryptFile(string inputFileName, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			PdfEncryptor.EncryptFile(inputFileName, (string)null, outputFileName, securityHandler, enableObjectCompression);
		}
		public static void EncryptFile(string inputFileName, string inputPassword, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			// File.Create truncates an existing output file, and both using blocks close their
			// streams even if encryption throws.
			using (FileStream fileStream = File.OpenRead(inputFileName))
			{
				using (FileStream fileStream2 = File.Create(outputFileName))
				{
					PdfEncryptor.EncryptFile(fileStream, inputPassword, fileStream2, securityHandler, enableObjectCompression);
					fileStream2.Flush();
				}
			}
		}
		public static void EncryptFile(Stream input, Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			PdfEncryptor.EncryptFile(input, (string)null, output, securityHandler, enableObjectCompression);
		}
		public static void EncryptFile(Stream input, string inputPassword, Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			PdfFile pdfFile = new PdfFile(input, inputPassword, (PdfDocumentFeatures)null);
			// The `as` cast yields null when the Pages entry is not a PdfCosDictionary, and
			// BuildPage then receives null.
			PdfMerger.BuildPage(pdfFile.ChangeResource[PdfNames.Pages] as PdfCosDictionary, null, null);
			Random random = pdfFile.DisposeServer();
			// The 16 cryptographically random bytes are passed as both array arguments to
			// RemoveCommand.
			byte[] array = new byte[16];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
			{
				rng.GetBytes(array);
			}
			if (securityHandler != null)
			{
				// The handler receives the bytes before AttachIcon is called.
				securityHandler.GenerateAspect = array;
				securityHandler.AttachIcon();
			}
			pdfFile.RemoveCommand(output, array, array, securityHandler, enableObjectCompression, random.Next());
		}
		public static void DecryptFile(string inputFileName, string inputPassword, string outputFileName, bool enableObjectCompression = false)
		{
			using (FileStream fileStream = File.OpenRead(inputFileName))
			{
				using (FileStream fileStream2 = File.Create(outputFileName))
				{
					PdfEncryptor.DecryptFile(fileStream, inputPassword, fileStream2, enableObjectCompression);
					fileStream2.Flush();
				}
			}
		}
		public static void DecryptFile(Stream input, string inputPassword, Stream output, bool enableObjectCompression = false)
		{
			// Decryption reuses the encryption path with a null handler, which skips the handler
			// steps.
			PdfEncryptor.EncryptFile(input, inputPassword, output, (PdfSecurityHandler)null, enableObjectCompression);
		}
	}
}
