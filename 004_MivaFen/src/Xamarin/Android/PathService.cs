namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Holds a mutable int, a PageEditor reference and a bool flag, all left at their defaults (0,
	/// null, false) until assigned.
	/// </summary>
	internal class PathService
	{
		private int pageID;
		private PageEditor searchView;
		private bool fileModified;

		public PathService()
		{
		}

		internal int OrderMenuItem
		{
			get { return pageID; }
			set { pageID = value; }
		}

		internal PageEditor QuoteSolution
		{
			get { return searchView; }
			set { searchView = value; }
		}

		internal bool ExtractDisk
		{
			get { return fileModified; }
			set { fileModified = value; }
		}
	}
}
