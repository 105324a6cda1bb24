namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// A path point with its command.
	/// </summary>
	internal class ViewManager
	{
		/// <summary>
		/// Field names are not what they hold: versionMap is x, uriLength is y, and rootVersion is
		/// the command.
		/// </summary>
		internal double versionMap;
		
		internal double uriLength;
		
		internal int rootVersion;
		
		internal ViewManager dataList;
		
		internal ViewManager(double x, double y, int command)
		{
			this.versionMap = x;
			this.uriLength = y;
			this.rootVersion = command;
		}
	}
}
