namespace MivaFen.NetCore
{
	/// <summary>
	/// Holds a pair of byte arrays.
	/// </summary>
	sealed class BlockPair
	{
		private ByteArray first;
		private ByteArray second;

		/// <summary>
		/// Only stores the two values: GetDataBytes returns the first and GetErrorCorrectionBytes the
		/// second.
		/// </summary>
		internal BlockPair(ByteArray dataBytes, ByteArray errorCorrectionBytes)
		{
			this.first = dataBytes;
			this.second = errorCorrectionBytes;
		}

		internal ByteArray GetDataBytes()
		{
			return this.first;
		}

		internal ByteArray GetErrorCorrectionBytes()
		{
			return this.second;
		}
	}
}
