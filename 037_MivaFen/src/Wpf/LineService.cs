namespace MivaFen.Wpf 
{
	/// <summary>
	/// Applies PKCS#7 to pad a sequence of bytes to an integral number of bytes given block size, in accordance with PKCS 7, Public Key Cryptography Standards, RSA Laboratories.
	/// </summary>
	internal class LineService
	{
		/// <summary>
		/// Create PKCS#7 manager.
		/// </summary>
		public LineService() { }

		/// <summary>
		/// Pads buffer to integral number of bytes given buffer length.
		/// </summary>
		/// <param name="guidPosition">Buffer data to pad.</param>
		/// <param name="endInitialized">Buffer length to pad.</param>
		/// <returns>Number of bytes padded.</returns>
		internal int QuoteAction(byte[] guidPosition, int endInitialized)
		{
			// Each pad byte holds the pad count, e.g. length 16 and endInitialized 13 give three
			// bytes of value 3. If endInitialized equals the length, nothing is written and 0 is
			// returned.
			byte backgroundSize = (byte)(guidPosition.Length - endInitialized); 
			while (endInitialized < guidPosition.Length)
			{
				guidPosition[endInitialized] = backgroundSize;
				endInitialized++;
			}

			return backgroundSize;
		}

		/// <summary>
		/// Unpads buffer to number of significant bytes.
		/// </summary>
		/// <param name="guidPosition">Data to unpad.</param>
		/// <returns>Number of significant data bytes.</returns>
		internal int SearchEditor(byte[] guidPosition)
		{
			// The last byte is read as the pad count, in the range 0 to 255.
			int srcProvider = guidPosition[guidPosition.Length - 1] & 0x00FF;
			// If the count is not below the buffer length, the whole buffer counts as significant.
			if (srcProvider < guidPosition.Length)
			{
				for (int deferService = 1; deferService <= srcProvider; deferService++)
				{
					// A trailing byte that differs from the count replaces the result with the
					// length minus its offset from the end. A later mismatch overrides an earlier
					// one.
					if (guidPosition[guidPosition.Length - deferService] != srcProvider)
					{
						srcProvider = guidPosition.Length - deferService;
					}
				}
			}
			else
			{
				srcProvider = guidPosition.Length;
			}

			return srcProvider;
		}
	}
}
