/*
 * Wraps the engine held in the cipher field behind byte-array calls. The constructor sets it up,
 * EditPlugin feeds data through it, and QuoteMenu flushes what remains. DisconnectForm runs both
 * in that order over a whole input.
 */
using System;
using System.IO;
namespace MivaFen.Win
{
	internal class SymbolStreamAddinService
	{
		private IconServiceAddinService cipher;
		public SymbolStreamAddinService(bool encrypt, byte[] firstData, byte[] secondData)
		{
			this.cipher = new IconServiceAddinService();
			// ConnectPane receives secondData before firstData, the reverse of the constructor's
			// parameter order.
			this.cipher.ConnectPane(encrypt, secondData, firstData);
			if (encrypt)
			{
				// When encrypting, secondData is pushed through the engine once and its output is
				// discarded.
				this.EditPlugin(secondData, 0, secondData.Length);
			}
		}
		internal byte[] EditPlugin(byte[] input)
		{
			return this.EditPlugin(input, 0, input.Length);
		}
		internal byte[] EditPlugin(byte[] input, int offset, int length)
		{
			int outputSize = this.cipher.EditNetwork(length);
			byte[] array = null;
			// A size of zero leaves the buffer null, and that null is still passed to Unregister.
			if (outputSize > 0)
			{
				array = new byte[outputSize];
			}
			this.cipher.Unregister(input, offset, length, array, 0);
			return array;
		}
		internal byte[] QuoteMenu()
		{
			int outputSize = this.cipher.FormatConfig(0);
			byte[] array = new byte[outputSize];
			int written = 0;
			written = this.cipher.ExitImage(array, 0);
			// The buffer is trimmed when fewer bytes were written than the size reserved by
			// FormatConfig(0).
			if (written != array.Length)
			{
				byte[] array2 = new byte[written];
				Array.Copy(array, 0, array2, 0, written);
				return array2;
			}
			return array;
		}
		internal byte[] DisconnectForm(byte[] input)
		{
			byte[] result;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				byte[] array = this.EditPlugin(input, 0, input.Length);
				if (array != null)
				{
					if (array.Length > 0)
					{
						memoryStream.Write(array, 0, array.Length);
					}
				}
				try
				{
					byte[] array2 = this.QuoteMenu();
					memoryStream.Write(array2, 0, array2.Length);
				}
				catch
				{
				}
				result = memoryStream.ToArray();
			}
			return result;
		}
	}
}
