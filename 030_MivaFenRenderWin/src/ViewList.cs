namespace MivaFen.Render.Win
{
	#region InfoCategories

	// Base class representing a 1D kernel curve.
	// Evaluates the curve at a given position; SaveOptions gives its standard deviation.
	internal class ViewList
	{
		protected double nodeDisposed;

		public ViewList()
		{
		}

		#region Internal properties

		/// <summary>
		/// The standard deviation decides the kernel size in DatabaseFactory.CheckContext.
		/// </summary>
		internal double SaveOptions
		{
			get { return nodeDisposed; }
		}

		#endregion // Internal properties

		/// <summary>
		/// The base curve returns its input unchanged; subclasses override it.
		/// </summary>
		internal virtual double SplitSolution(double x)
		{
			return x;
		}
	}

	#endregion // InfoCategories
}
