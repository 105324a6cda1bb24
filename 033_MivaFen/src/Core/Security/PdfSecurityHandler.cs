/*
 * Declares overridable hooks for encrypting and decrypting object data, each keyed by object index
 * and generation. The defaults do nothing or return null, except chunked Decrypt, which copies
 * bytes unchanged. Chunked decryption runs BeginDecryption, then Decrypt for each chunk, then
 * EndDecryption.
 */
using System.IO;
using MivaFen.Core.Cos;

namespace MivaFen.Core.Security
{
	public abstract class PdfSecurityHandler
	{
		protected byte[] documentID;

		public PdfSecurityHandler()
		{
		}

		internal byte[] DocumentID
		{
			get
			{
				return documentID;
			}
			set
			{
				documentID = value;
			}
		}

		internal virtual void Reset()
		{
		}

		internal virtual byte[] Decrypt(byte[] buffer, int objectIndex, int generation)
		{
			return null;
		}

		internal virtual byte[] Encrypt(byte[] buffer, int objectIndex, int generation)
		{
			return null;
		}

		internal virtual void BeginDecryption(int objectIndex, int generation)
		{
		}

		/// <summary>
		/// Passing the chunk through means a subclass that skips this override still writes output.
		/// </summary>
		internal virtual void Decrypt(byte[] buffer, int index, int length, Stream outputStream)
		{
			outputStream.Write(buffer, index, length);
		}

		internal virtual void EndDecryption(Stream stream)
		{
		}

		internal virtual void Decrypt(Stream inputStream, Stream outputStream, int objectIndex, int generation)
		{
		}

		internal virtual Stream Decrypt(Stream inputStream, int objectIndex, int generation)
		{
			return null;
		}

		internal virtual Stream Encrypt(Stream inputStream, int objectIndex, int generation)
		{
			return null;
		}

		internal virtual PdfCosDictionaryContainer CreateEncryptionDictionary()
		{
			return null;
		}
	}
}
