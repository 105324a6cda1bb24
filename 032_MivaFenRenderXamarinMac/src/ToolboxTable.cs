namespace MivaFen.Render.Xamarin.Mac
{
	#region ToolboxTable

	/// <summary>
	/// Stores a flattened point with its flags and a link to the next one
	/// </summary>
	internal class ToolboxTable
	{
		internal double activeWindow;
		internal double optionsAvailable;
		internal int handler;
		/// <summary>
		/// Link to the next point in a chain; null ends it.
		/// </summary>
		internal ToolboxTable valuesCache;

		internal ToolboxTable(double x, double y, int flags)
		{
			this.activeWindow = x;
			this.optionsAvailable = y;
			this.handler = flags;
		}
	}

	#endregion
}
