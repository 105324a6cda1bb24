namespace MivaFen.Inspector
{
	/// <summary>
	/// An integer stepper from a start value to an end value in a given number of equal steps, as
	/// SpanInterpolator uses one per axis to walk a transformed scan line in fixed point. A value: each step
	/// gives the advanced copy back (SpanInterpolator assigns it back to its field).
	/// </summary>
	internal struct LineInterpolator
	{
		private int start;
		private int delta;
		private int count;
		private int step;

		/// <summary>
		/// Starts at y1 and reaches y2 after count steps; with no steps it stays at y1.
		/// </summary>
		internal LineInterpolator(int y1, int y2, int count)
		{
			this.start = y1;
			this.delta = y2 - y1;
			this.count = count;
			this.step = 0;
		}

		/// <summary>
		/// The current value: the start plus the share of the distance covered so far.
		/// </summary>
		internal int Value
		{
			get
			{
				if (this.count == 0)
				{
					return this.start;
				}
				return this.start + (int)((long)this.delta * this.step / this.count);
			}
		}

		/// <summary>
		/// The stepper one step further.
		/// </summary>
		internal static LineInterpolator Increment(LineInterpolator interpolator)
		{
			interpolator.step++;
			return interpolator;
		}
	}
}
