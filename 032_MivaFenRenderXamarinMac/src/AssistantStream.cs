namespace	   MivaFen.Render.Xamarin.Mac
{
	using Graphics;

	//// -----------------------------------------------------------------
	/// <summary>
	/// This class walks a span of device pixels through an affine transform in fixed point.
	/// </summary>
	//// -----------------------------------------------------------------
	internal class AssistantStream
	{
		/// <summary>
		/// Subpixel shift.
		/// </summary>
		const int SubpixelShift = 8;
		/// <summary>
		/// Subpixel scale.
		/// </summary>
		const int SubpixelScale = 1 << SubpixelShift;
		/// <summary>
		/// Transform matrix.
		/// </summary>
		PdfMatrix matrix;
		/// <summary>
		/// Horizontal direction info.
		/// </summary>
		ActivatorSet xInterpolator;
		/// <summary>
		/// Vertical direction info.
		/// </summary>
		ActivatorSet yInterpolator;

		//// ----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the AssistantStream class.
		/// </summary>
		/// <param name="transform">PdfMatrix.</param>
		//// ----------------------------------------------------------------
		internal AssistantStream(PdfMatrix transform)
		{
			this.matrix = transform;
		}

		//// ----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the AssistantStream class.
		/// </summary>
		/// <param name="transform">PdfMatrix.</param>
		/// <param name="x">double value.</param>
		/// <param name="y">double value.</param>
		/// <param name="length">int value.</param>
		//// ----------------------------------------------------------------
		AssistantStream(PdfMatrix transform, double x, double y, int length) : this(transform)
		{
			// The span is built at once, so this instance can be stepped with NavigateGroup right
			// after construction.
			this.BuildAspect(x, y, length);
		}

		/// <summary>
		/// Gets the transform matrix.
		/// </summary>
		internal PdfMatrix OrderMenuItem
		{
			get
			{
				return this.matrix;
			}
		}

		//// ------------------------------------------------		
		/// <summary>
		/// Starts a span at the given point.
		/// </summary>
		/// <param name="x">double value.</param>
		/// <param name="y">double value.</param>
		/// <param name="length">int value.</param>
		//// ------------------------------------------------
		internal void BuildAspect(double x, double y, int length)
		{
			double tx = x;
			double ty = y;

			this.matrix.TransformPoint(ref tx, ref ty);

			// Points are stored in 24.8 fixed point rounded to nearest: 3.3 * 256 + 0.5 = 845.3,
			// which truncates to 845. For negative values, the cast truncates toward zero, so the
			// rounding is not symmetric there.
			int startX = (int)(tx * SubpixelScale + 0.5);
			int startY = (int)(ty * SubpixelScale + 0.5);

			// Only the start and the point length units further along x are transformed; the
			// points in between are interpolated linearly, which holds only because the transform
			// is affine.
			tx = x + length;
			ty = y;
			this.matrix.TransformPoint(ref tx, ref ty);

			int endX = (int)(tx * SubpixelScale + 0.5);
			int endY = (int)(ty * SubpixelScale + 0.5);

			this.xInterpolator = new ActivatorSet(startX, endX, length);
			this.yInterpolator = new ActivatorSet(startY, endY, length);
		}

		//// ------------------------------------------------------
		/// <summary>
		/// Restarts the span from the current position to the given end point.
		/// </summary>
		/// <param name="x">double value.</param>
		/// <param name="y">double value.</param>
		/// <param name="length">int value.</param>
		//// ------------------------------------------------------
		internal void CheckVector(double x, double y, int length)
		{
			this.matrix.TransformPoint(ref x, ref y);

			// The new span starts at the current interpolated position, so the path stays
			// continuous instead of jumping back to a transformed start.
			this.xInterpolator = new ActivatorSet(this.xInterpolator.NavigateGroup, (int)(x * SubpixelScale + 0.5), length);
			this.yInterpolator = new ActivatorSet(this.yInterpolator.NavigateGroup, (int)(y * SubpixelScale + 0.5), length);
		}

		//// ------------------------------------------------------
		/// <summary>
		/// Moves to the next point of the span.
		/// </summary>
		/// <param name="sampler">AssistantStream.</param>
		/// <returns>AssistantStream.</returns>
		//// ------------------------------------------------------
		public static AssistantStream NavigateGroup(AssistantStream sampler)
		{
			// The sampler is changed in place and returned, so callers may reassign it or discard
			// the result.
			sampler.xInterpolator = ActivatorSet.FindPane(sampler.xInterpolator);
			sampler.yInterpolator = ActivatorSet.FindPane(sampler.yInterpolator);
			return sampler;
		}

		//// --------------------------------------------------------
		/// <summary>
		/// Gets point position.
		/// </summary>
		/// <param name="x">reference int value.</param>
		/// <param name="y">reference int value.</param>
		//// --------------------------------------------------------
		internal void FindPane(ref int x, ref int y)
		{
			// Both values are in 1/256 pixel units; callers split them with >> 8 and & 0xFF.
			x = this.xInterpolator.NavigateGroup;
			y = this.yInterpolator.NavigateGroup;
		}
	}
}
