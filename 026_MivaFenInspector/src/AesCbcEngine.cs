using System;
using System.Security.Cryptography;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The block cipher engine behind AesCbcStreamCipher (the AES security handler's transform): AES in CBC
	/// mode with PKCS#7 padding, fed in pieces. Each step first reports how many bytes it will give,
	/// so the caller can size the output. When decrypting, the last whole block is held back until
	/// the final step, because it carries the padding.
	/// </summary>
	internal class AesCbcEngine
	{
		private const int BlockSize = 16;

		private bool encrypt;
		private ICryptoTransform transform;
		private byte[] pending = new byte[BlockSize * 2];
		private int pendingCount;

		/// <summary>
		/// Sets the direction, the initialization vector and the key.
		/// </summary>
		internal void Init(bool encrypt, byte[] iv, byte[] key)
		{
			this.encrypt = encrypt;
			using (Aes aes = Aes.Create())
			{
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.None;
				transform = encrypt ? aes.CreateEncryptor(key, iv) : aes.CreateDecryptor(key, iv);
			}
			pendingCount = 0;
		}

		/// <summary>
		/// The number of bytes the next ProcessBytes gives for count more input bytes.
		/// </summary>
		internal int GetUpdateOutputSize(int count)
		{
			int total = pendingCount + count;
			int whole = total - total % BlockSize;
			if (!encrypt && whole > 0 && whole == total)
			{
				whole -= BlockSize;
			}
			return whole;
		}

		/// <summary>
		/// Transforms the input that completes whole blocks, keeps the rest for later, and returns the
		/// number of bytes written to output.
		/// </summary>
		internal int ProcessBytes(byte[] input, int inputOffset, int count, byte[] output, int outputOffset)
		{
			int produce = GetUpdateOutputSize(count);
			byte[] all = new byte[pendingCount + count];
			Array.Copy(pending, 0, all, 0, pendingCount);
			Array.Copy(input, inputOffset, all, pendingCount, count);
			if (produce > 0)
			{
				transform.TransformBlock(all, 0, produce, output, outputOffset);
			}
			pendingCount = all.Length - produce;
			Array.Copy(all, produce, pending, 0, pendingCount);
			return produce;
		}

		/// <summary>
		/// The most bytes the final step can give after count more input bytes.
		/// </summary>
		internal int GetOutputSize(int count)
		{
			int total = pendingCount + count;
			return encrypt ? total - total % BlockSize + BlockSize : total;
		}

		/// <summary>
		/// Pads and transforms what is left (encrypting), or transforms it and strips the padding
		/// (decrypting); returns the number of bytes written to output.
		/// </summary>
		internal int DoFinal(byte[] output, int outputOffset)
		{
			byte[] last;
			if (encrypt)
			{
				int pad = BlockSize - pendingCount % BlockSize;
				last = new byte[pendingCount + pad];
				Array.Copy(pending, last, pendingCount);
				for (int i = pendingCount; i < last.Length; i++)
				{
					last[i] = (byte)pad;
				}
				transform.TransformBlock(last, 0, last.Length, last, 0);
			}
			else
			{
				if (pendingCount == 0 || pendingCount % BlockSize != 0)
				{
					throw new CryptographicException("The encrypted data does not end on a whole block.");
				}
				last = new byte[pendingCount];
				transform.TransformBlock(pending, 0, pendingCount, last, 0);
				int pad = last[last.Length - 1];
				if (pad < 1 || pad > BlockSize)
				{
					throw new CryptographicException("The padding of the decrypted data is not valid.");
				}
				Array.Resize(ref last, last.Length - pad);
			}
			pendingCount = 0;
			Array.Copy(last, 0, output, outputOffset, last.Length);
			return last.Length;
		}
	}
}
