namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Default no-op path sink; subclasses override the steps they handle.
	/// </summary>
	internal class LineConverter
	{
		public LineConverter()
		{
		}

		internal virtual void BuildTemplate(double x, double y, int kind)
		{
		}

		internal virtual void ToggleTreeNode(int size)
		{
		}

		/// <summary>
		/// The default reports 0 and leaves the coordinates unchanged.
		/// </summary>
		internal virtual int CheckOptions(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void FindPath()
		{
		}
	}
}
