namespace MivaFen.Inspector
{
	/// <summary>
	/// Walks along one device scan line, keeping stepped source-space x and y positions through the
	/// transform in transform.
	/// </summary>
	internal class SpanInterpolator
	{
		internal SpanInterpolator(ActionEventArgs transform)
		{
			this.transform = transform;
		}

		private SpanInterpolator(ActionEventArgs transform, double x, double y, int length) : this(transform)
		{
			this.Begin(x, y, length);
		}

		internal ActionEventArgs Transform
		{
			get
			{
				return this.transform;
			}
		}

		/// <summary>
		/// Transforms the span's start and end points once, converts them to fixed point, and sets
		/// up steppers that interpolate linearly over length steps. Both points are needed because the
		/// transform may be rotated or skewed.
		/// </summary>
		internal void Begin(double x, double y, int length)
		{
			double num = x;
			double num2 = y;
			this.transform.CopyMethod(ref num, ref num2);
			int num3 = (int)(num * PaneManagerContextEditor.AttachDrive(50229) + PaneManagerContextEditor.AttachDrive(50237));
			int num4 = (int)(num2 * PaneManagerContextEditor.AttachDrive(50245) + PaneManagerContextEditor.AttachDrive(50253));
			// The end point is the same row shifted by the span length length. This assumes length is at
			// least one, or both steppers span zero distance.
			num = x + length;
			num2 = y;
			this.transform.CopyMethod(ref num, ref num2);
			int num5 = (int)(num * PaneManagerContextEditor.AttachDrive(50261) + PaneManagerContextEditor.AttachDrive(50269));
			int num6 = (int)(num2 * PaneManagerContextEditor.AttachDrive(50277) + PaneManagerContextEditor.AttachDrive(50285));
			this.interpolatorX = new LineInterpolator(num3, num5, length);
			this.interpolatorY = new LineInterpolator(num4, num6, length);
		}

		/// <summary>
		/// Restarts the steppers from their current positions towards a new transformed target over
		/// length steps.
		/// </summary>
		internal void Resynchronize(double xEnd, double yEnd, int length)
		{
			this.transform.CopyMethod(ref xEnd, ref yEnd);
			this.interpolatorX = new LineInterpolator(this.interpolatorX.Value, (int)(xEnd * PaneManagerContextEditor.AttachDrive(50293) + PaneManagerContextEditor.AttachDrive(50301)), length);
			this.interpolatorY = new LineInterpolator(this.interpolatorY.Value, (int)(yEnd * PaneManagerContextEditor.AttachDrive(50309) + PaneManagerContextEditor.AttachDrive(50317)), length);
		}

		/// <summary>
		/// Advances both axes together and returns the same instance, so callers can reassign it in
		/// a chain.
		/// </summary>
		public static SpanInterpolator Increment(SpanInterpolator interpolator)
		{
			interpolator.interpolatorX = LineInterpolator.Increment(interpolator.interpolatorX);
			interpolator.interpolatorY = LineInterpolator.Increment(interpolator.interpolatorY);
			return interpolator;
		}

		internal void Coordinates(ref int x, ref int y)
		{
			x = this.interpolatorX.Value;
			y = this.interpolatorY.Value;
		}

		private LineInterpolator interpolatorX;

		private LineInterpolator interpolatorY;

		private ActionEventArgs transform;
	}
}
