namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using MivaFen.Graphics;

	/// <summary>
	/// Maps a span of output pixels through a matrix and steps along it in 8.8 fixed point.
	/// </summary>
	internal class QueueFactory
	{
		/// <summary>
		/// 8 fractional bits: a source coordinate of 1.5 is stored as 384.
		/// </summary>
		private const int SubpixelShift = 8;
		private const int SubpixelScale = 256;
		private MivaFen.Graphics.PdfMatrix matrix;
		private ServerInvoker xInterpolator;
		private ServerInvoker yInterpolator;

		/// <summary>
		/// Initializes a new instance of the QueueFactory class.
		/// </summary>
		/// <param name="matrix">The trans matrix.</param>
		internal QueueFactory(MivaFen.Graphics.PdfMatrix matrix)
			: base()
		{
			this.matrix = matrix;
		}

		/// <summary>
		/// Initializes a new instance of the QueueFactory class.
		/// </summary>
		/// <param name="matrix">The trans matrix.</param>
		/// <param name="x">The x coord.</param>
		/// <param name="y">The y coord.</param>
		/// <param name="length">The width.</param>
		private QueueFactory(MivaFen.Graphics.PdfMatrix matrix, double x, double y, int length)
			: this(matrix)
		{
			this.CheckPartition(x, y, length);
		}

		/// <summary>
		/// Gets the trans matrix.
		/// </summary>
		internal MivaFen.Graphics.PdfMatrix DeletePlugin
		{
			get
			{
				return this.matrix;
			}
		}

		/// <summary>
		/// Sets the coords.
		/// </summary>
		/// <param name="x">The x coord.</param>
		/// <param name="y">The y coord.</param>
		/// <param name="length">The width.</param>
		internal void CheckPartition(double x, double y, int length)
		{
			double transformedX = x;
			double transformedY = y;
			this.matrix.TransformPoint(ref transformedX, ref transformedY);
			// Adding 0.5 before the cast rounds non-negative values; negatives truncate toward
			// zero.
			int startX = (int)((transformedX * SubpixelScale) + 0.5);
			int startY = (int)((transformedY * SubpixelScale) + 0.5);
			// The span end is the start moved length units along x before transformation, so
			// rotated spans follow the matrix.
			transformedX = x + length;
			transformedY = y;
			this.matrix.TransformPoint(ref transformedX, ref transformedY);
			int endX = (int)((transformedX * SubpixelScale) + 0.5);
			int endY = (int)((transformedY * SubpixelScale) + 0.5);
			// Separate linear steppers for x and y across the same length steps.
			this.xInterpolator = new ServerInvoker(startX, endX, length);
			this.yInterpolator = new ServerInvoker(startY, endY, length);
		}

		/// <summary>
		/// Continues the interpolation from the current position to the specified point.
		/// </summary>
		/// <param name="x">The x coord.</param>
		/// <param name="y">The y coord.</param>
		/// <param name="length">The width.</param>
		internal void EditDrive(double x, double y, int length)
		{
			this.matrix.TransformPoint(ref x, ref y);
			// Continues from the current positions; 2^8 is the same scale as SubpixelScale.
			this.xInterpolator = new ServerInvoker(this.xInterpolator.AttachSolution, (int)(x * System.Math.Pow(2, 8) + 0.5), length);
			this.yInterpolator = new ServerInvoker(this.yInterpolator.AttachSolution, (int)(y * System.Math.Pow(2, 8) + 0.5), length);
		}

		/// <summary>
		/// Advances the interpolation by one step.
		/// </summary>
		/// <param name="interpolator">The interpolator.</param>
		/// <returns>The advanced interpolator.</returns>
		public static QueueFactory AttachSolution(QueueFactory interpolator)
		{
			interpolator.xInterpolator = ServerInvoker.BuildNetwork(interpolator.xInterpolator);
			interpolator.yInterpolator = ServerInvoker.BuildNetwork(interpolator.yInterpolator);
			return interpolator;
		}

		/// <summary>
		/// Returns current fixed-point positions without advancing.
		/// </summary>
		internal void BuildNetwork(ref int x, ref int y)
		{
			x = this.xInterpolator.AttachSolution;
			y = this.yInterpolator.AttachSolution;
		}
	}
}
