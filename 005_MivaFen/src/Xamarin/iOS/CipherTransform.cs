/*
 * Wraps a DialogQueue cipher for byte-array use. The constructor sets the direction, key and
 * initial block, and Process feeds data and returns output sized by RebuildAddin. Finish collects
 * the remaining output, and ProcessFinal joins the results of Process and Finish.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	class CipherTransform
	{
		private DialogQueue cipher;

		public CipherTransform(bool decrypting, byte[] key, byte[] initialBlock)
		{
			this.cipher = new DialogQueue();
			this.cipher.ProcessDockingPane(decrypting, initialBlock, key);

			if(decrypting)
			{
				// we must decrypt to renew internal state
				byte[] decrypt = Process(initialBlock, 0, initialBlock.Length);
			}
		}

		internal byte[] Process(byte[] data)
		{
			return Process(data, 0, data.Length);
		}

		/// <summary>
		/// result stays null when RebuildAddin reports no output size, so RegisterAssembly is
		/// handed a null buffer and callers must accept a null return.
		/// </summary>
		internal byte[] Process(byte[] data, int offset, int count)
		{
			int outSize = this.cipher.RebuildAddin(count);
			byte[] result = null;

			if(outSize > 0)
			{
				result = new byte[outSize];
			}
			else
			{
				outSize = 0;
			}

			int written = this.cipher.RegisterAssembly(data, offset, count, result, 0);

			return result;
		}

		/// <summary>
		/// The buffer is sized by ShowQueue(0) and trimmed to the count FreeDisk reports. Example:
		/// sized 16 with 0 written, the result is an empty array.
		/// </summary>
		internal byte[] Finish()
		{
			byte[] result = new byte[cipher.ShowQueue(0)];
			int writen = 0;

			writen = cipher.FreeDisk(result, 0);

			if(writen != result.Length)
			{
				byte[] resultTemp = new byte[writen];
				Array.Copy(result, 0, resultTemp, 0, writen);

				return resultTemp;
			}

			return result;
		}

		internal byte[] ProcessFinal(byte[] data)
		{
			using(MemoryStream resultStrem = new MemoryStream())
			{
				byte[] compressedBytes = Process(data, 0, data.Length);

				if(compressedBytes != null)
				{
					if(compressedBytes.Length != 0)
					{
						resultStrem.Write(compressedBytes, 0, compressedBytes.Length);
					}
				}

				byte[] closeBytes = Finish();
				resultStrem.Write(closeBytes, 0, closeBytes.Length);

				return resultStrem.ToArray();
			}
		}
	}
}
