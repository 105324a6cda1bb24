namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Link cell pairing a pointer to the next NodeOptions with one MenuItemEventArgs payload; both
	/// start null and are set by the caller.
	/// </summary>
	internal class NodeOptions
	{
		private NodeOptions categoryFlag;
		private MenuItemEventArgs objectOptions;

		internal NodeOptions()
		{
			categoryFlag = null;
			objectOptions = null;
		}

		internal NodeOptions NavigateMenuItem
		{
			get { return categoryFlag; }
			set { categoryFlag = value; }
		}

		internal MenuItemEventArgs OrderMenuItem
		{
			get { return objectOptions; }
			set { objectOptions = value; }
		}
	}
}
