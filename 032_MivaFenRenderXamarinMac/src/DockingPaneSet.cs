namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// A point with an associated value.
	/// </summary>
	internal class DockingPaneSet
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DockingPaneSet"/> class.
		/// </summary>
		private DockingPaneSet()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DockingPaneSet"/> class.
		/// </summary>
		/// <param name="x">The X coordinate.</param>
		/// <param name="y">The Y coordinate.</param>
		/// <param name="value">The associated value.</param>
		private DockingPaneSet(float x, float y, int value = 0)
		{
			// Value defaults to 0.
			this.X = x;
			this.Y = y;
			this.Value = value;
		}

		#endregion

		#region fields

		internal float X;
		internal float Y;
		internal int Value;

		#endregion
	}
}
