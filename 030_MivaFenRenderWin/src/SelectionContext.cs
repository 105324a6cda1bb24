namespace MivaFen.Render.Win
{
	#region LinearDistribution

	// 1D linear falloff curve in the form of 1 - x, with a standard deviation of 1
	internal class SelectionContext : ViewList
	{
		/// <summary>
		/// A deviation of 1 gives a two-tap kernel, which is linear interpolation.
		/// </summary>
		internal SelectionContext()
		{
			nodeDisposed = 1;
		}

		internal override double SplitSolution(double x)
		{
			return 1 - x;
		}
	}

	#endregion // LinearDistribution
}
