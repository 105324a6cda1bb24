namespace MivaFen.NetCore
{
	/// <summary>
	/// used as an artificial enum with two fixed instances.
	/// </summary>
	sealed class BookmarkInvoker
	{
		/// <summary>
		/// The private constructor means only the two fields below can exist, so they are compared
		/// by reference.
		/// </summary>
		private BookmarkInvoker()
		{
		}

		internal static readonly BookmarkInvoker syncObjectToken = new BookmarkInvoker();
		internal static readonly BookmarkInvoker optionsList = new BookmarkInvoker();

	}
}
