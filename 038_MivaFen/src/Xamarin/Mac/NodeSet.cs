namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Sequential reader and writer of primitive values; the int argument to ReducePage,
	/// BuildControl, BuildView and PrintTeltanex carries no stated meaning here.
	/// </summary>
	internal interface NodeSet
	{
		byte ExitCommand();

		byte RebuildCondition();

		short ToggleBitmap();

		int DisableNetwork();

		int ChangeCommand();

		long ReplaceRegistry();

		long SearchNetwork();

		double SortTextFile();

		double QuoteGroup();

		int ReducePage(int firstFilter);

		void BuildControl(int firstFilter);

		void BuildView(int firstFilter);

		void PrintTeltanex(int firstFilter);

		void BatchBuildTemplate(long firstFilter);

		void HideTreeNode(double firstFilter);

		void ReplaceDomain(double firstFilter);

		void ChangeIcon();

		void SortProcess();

		int SearchSolution();

		void ListControl(int firstFilter);

		byte RebuildDisk();

		/// <summary>
		/// Takes a buffer followed by two ints.
		/// </summary>
		void CheckAssembly(byte[] firstFilter, int activeUrl, int variableSet);

		void CloneDirectory(byte firstFilter);

		/// <summary>
		/// Read-only; implementers expose no setter.
		/// </summary>
		int CloneOutline { get; }

		int ClearXmlFile { get; }
	}
}
