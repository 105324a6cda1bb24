namespace MivaFen.Inspector
{
	public partial class SelectionQueue
	{
		/// <summary>
		/// Builds the portfolio's item list (nextVariable, from the catalog's embedded files) and its
		/// collection (childContainer: the catalog's collection dictionary, or a new one in details
		/// mode stored back into the catalog, with the startup file and the folders of the items
		/// looked up). The collection dictionary is stored in the catalog under a key this part reads
		/// from its hidden table, and no caller shows which SelectionLoader name it is, so this throws
		/// that the table is not shipped.
		/// </summary>
		private void ReduceOptions()
		{
			throw HiddenTable.NotShipped();
		}
	}
}
