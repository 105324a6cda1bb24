namespace MivaFen.NetCore
{
	/// <summary>
	/// Holds a pair of byte arrays.
	/// </summary>
	sealed class DockingPaneDictionary
	{
		private ByteArray first;
		private ByteArray second;

		/// <summary>
		/// Only stores the two values: ListSelection returns the first and SelectStore the second.
		/// </summary>
		internal DockingPaneDictionary(ByteArray t1, ByteArray t2)
		{
			this.first = t1;
			this.second = t2;
		}

		internal ByteArray ListSelection()
		{
			return this.first;
		}

		internal ByteArray SelectStore()
		{
			return this.second;
		}
	}
}
