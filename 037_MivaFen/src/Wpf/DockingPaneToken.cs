namespace MivaFen.Wpf
{
	/// <summary>
	/// Class to store code.
	/// </summary>
	class DockingPaneToken
	{
		/// <summary>
		/// Column code.
		/// </summary>
		internal const int ColumnCode = 1;

		/// <summary>
		/// Row code.
		/// </summary>
		internal const int RowCode = 0;

		/// <summary>
		/// Class invalid code.
		/// </summary>
		internal const int ClassInvalidCode = -1;

		/// <summary>
		/// Call function invalid code.
		/// </summary>
		internal const int CallFunctionInvalidCode = -2;

		/// <summary>
		/// Source file invalid code.
		/// </summary>
		internal const int SourceFileInvalidCode = -3;

		/// <summary>
		/// Member type invalid code.
		/// </summary>
		internal const int MemberTypeInvalidCode = -4;
	}
}
