namespace MivaFen.Inspector
{
	/// <summary>
	/// Tag of a node in the property tree: a group node carries the whole array of entries, an entry
	/// node the single entry it shows, so code reading node tags can tell the two apart.
	/// </summary>
	internal class ProcessDictionary
	{
		private readonly object lineAvailable;

		internal ProcessDictionary(ActionList lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}

		internal ProcessDictionary(ActionList[] lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}
	}
}
