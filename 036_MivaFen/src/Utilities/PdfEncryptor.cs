/*
 * Rewrites a PDF from one stream to another, applying the given security handler or none when it
 * is null, which is how DecryptFile works. The path overloads open the input and create or
 * overwrite the output file. They then pass both to the stream overload and dispose the output in
 * a finally block, even when that call throws. The stream overload loads the file with the
 * optional password, runs PdfMerger over its page tree and draws a new 16-byte ID from a
 * cryptographic generator before writing.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Utilities
{
	public class PdfEncryptor
	{
		/// <summary>
		/// Callers outside the assembly use only the static methods.
		/// </summary>
		internal PdfEncryptor()
		{
		}

		public static void EncryptFile(string inputFileName, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			EncryptFile(inputFileName, (string)null, outputFileName, securityHandler, enableObjectCompression);
		}

		public static void EncryptFile(string inputFileName, string inputPassword, string outputFileName, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			using (System.IO.FileStream inputStream = System.IO.File.OpenRead(inputFileName))
			{
				System.IO.FileStream outputStream = System.IO.File.Create(outputFileName);
				try
				{
					EncryptFile(inputStream, inputPassword, outputStream, securityHandler, enableObjectCompression);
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

		public static void EncryptFile(System.IO.Stream input, System.IO.Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			EncryptFile(input, (string)null, output, securityHandler, enableObjectCompression);
		}

		public static void EncryptFile(System.IO.Stream input, string inputPassword, System.IO.Stream output, PdfSecurityHandler securityHandler, bool enableObjectCompression = false)
		{
			PdfFile pdfFile = new PdfFile(input, inputPassword, (PdfDocumentFeatures)null);
			PdfMerger.GenerateToolbar(pdfFile.EditDatabase[MivaFen.Core.PdfNames.Pages] as PdfCosDictionary, null, null);
			// The Random returned by SortSolution only supplies the integer passed to
			// ReplaceStream.
			System.Random random = pdfFile.SortSolution();
			byte[] fileId = new byte[16];
			using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
			{
				rng.GetBytes(fileId);
			}
			if (securityHandler != null)
			{
				// The handler receives the new ID, and EnableTemplate runs before writing. The
				// same array is passed as both ID arguments.
				securityHandler.CleanDialog = fileId;
				securityHandler.EnableTemplate();
			}
			pdfFile.ReplaceStream(output, fileId, fileId, securityHandler, enableObjectCompression, random.Next());
		}

		public static void DecryptFile(string inputFileName, string inputPassword, string outputFileName, bool enableObjectCompression = false)
		{
			using (System.IO.FileStream inputStream = System.IO.File.OpenRead(inputFileName))
			{
				System.IO.FileStream outputStream = System.IO.File.Create(outputFileName);
				try
				{
					DecryptFile(inputStream, inputPassword, outputStream, enableObjectCompression);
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

		public static void DecryptFile(System.IO.Stream input, string inputPassword, System.IO.Stream output, bool enableObjectCompression = false)
		{
			EncryptFile(input, inputPassword, output, (PdfSecurityHandler)null, enableObjectCompression);
		}
	}
}
