namespace MivaFen.NetCore
{
	/// <summary>
	/// Holds a pair of byte arrays.
	/// </summary>
	sealed class DockingPaneDictionary
	{
		private Control first;
		private Control second;

		/// <summary>
		/// Only stores the two values: ListSelection returns the first and SelectStore the second.
		/// </summary>
		internal DockingPaneDictionary(Control t1, Control t2)
		{
			this.first = t1;
			this.second = t2;
		}

		internal Control ListSelection()
		{
			return this.first;
		}

		internal Control SelectStore()
		{
			return this.second;
		}
	}
}
