/*
 * A security handler that leaves data unchanged: byte arrays and streams come back as the same
 * objects given, and the stream-to-stream Decrypt copies input to output.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Uwp
{
	internal class FileInfo : PdfSecurityHandler
	{
		public FileInfo()
		{
		}

		internal override byte[] Decrypt(byte[] buffer, int objectIndex, int generation)
		{
			return buffer;
		}

		internal override byte[] Encrypt(byte[] buffer, int objectIndex, int generation)
		{
			return buffer;
		}

		internal override void Decrypt(Stream inputStream, Stream outputStream, int objectIndex, int generation)
		{
			// Copies in 64 KiB blocks until Read returns 0 at the end of the input.
			byte[] buffer = new byte[65536];
			int read = inputStream.Read(buffer, 0, buffer.Length);
			while (read > 0)
			{
				outputStream.Write(buffer, 0, read);
				read = inputStream.Read(buffer, 0, buffer.Length);
			}
		}

		internal override Stream Decrypt(Stream inputStream, int objectIndex, int generation)
		{
			return inputStream;
		}

		internal override Stream Encrypt(Stream inputStream, int objectIndex, int generation)
		{
			return inputStream;
		}
	}
}
