namespace MivaFen.Uwp
{
	internal class Pkcs7Padding
	{
		public Pkcs7Padding()
		{
		}


		#region New methods

		/// <summary>
		/// Fills data with padding.
		/// </summary>
		/// <param name="data">The array to fill.</param>
		/// <param name="offset">The offset in array.</param>
		/// <returns>Size of padding.</returns>
		internal int AddPadding(byte[] data, int offset)
		{
			// The pad byte equals the number of bytes filled, e.g. offset 13 in a 16-byte block
			// writes three 3s.
			byte code = (byte)(data.Length - offset);

			for (; offset < data.Length; offset++)
			{
				data[offset] = code;
			}

			return code;
		}

		/// <summary>
		/// Gets the number of padding bytes in decrypted data.
		/// </summary>
		/// <param name="data">Data to count.</param>
		/// <returns>Number of padding bytes.</returns>
		internal int PadCount(byte[] data)
		{
			int paddingByte = data[data.Length - 1] & 0xff;

			// A pad byte that is not less than the length counts the whole array as padding; a
			// mismatched byte lowers the count.
			if (paddingByte < data.Length)
			{
				for (int i = 1; i <= paddingByte; i++)
				{
					if (data[data.Length - i] != paddingByte)
						paddingByte = data.Length - i;
				}
			}
			else
			{
				paddingByte = data.Length;
			}

			return paddingByte;
		}

		#endregion

	}
}
