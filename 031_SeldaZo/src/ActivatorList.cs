/*
 * Maps a horizontal run of destination pixels into source space through a PdfMatrix and walks
 * along it in 1/256 fixed point. TestAssembly or LoadDomain sets up a span, ProcessBuilder reads
 * the current position, and the static RegisterQueue steps both axes. The renderers read a
 * position, sample it, then step, once per pixel.
 */
using System.Windows;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal class ActivatorList
	{
		private const int SubpixelShift = 8;
		private const int SubpixelScale = 256;
		private PdfMatrix matrix;
		private ToolboxInvoker xInterpolator;
		private ToolboxInvoker yInterpolator;

		internal ActivatorList(PdfMatrix matrix)
		{
			this.matrix = matrix;
		}

		private ActivatorList(PdfMatrix matrix, double x, double y, int length) : this(matrix)
		{
			this.TestAssembly(x, y, length);
		}

		internal PdfMatrix EnableNetwork
		{
			get { return this.matrix; }
		}

		/// <summary>
		/// Both ends of the span go through the matrix, the end being x + length on the same row.
		/// Adding 0.5 before the cast rounds non-negative values: 1.3 gives 332.8 + 0.5, which
		/// truncates to 333.
		/// </summary>
		internal void TestAssembly(double x, double y, int length)
		{
			double px = x;
			double py = y;
			this.matrix.TransformPoint(ref px, ref py);
			int startX = (int)((px * 256.0) + 0.5);
			int startY = (int)((py * 256.0) + 0.5);
			px = x + length;
			py = y;
			this.matrix.TransformPoint(ref px, ref py);
			int endX = (int)((px * 256.0) + 0.5);
			int endY = (int)((py * 256.0) + 0.5);
			this.xInterpolator = new ToolboxInvoker(startX, endX, length);
			this.yInterpolator = new ToolboxInvoker(startY, endY, length);
		}

		internal void LoadDomain(double x, double y, int length)
		{
			this.matrix.TransformPoint(ref x, ref y);
			// The current position becomes the new start, so only the end point and the length
			// change.
			this.xInterpolator = new ToolboxInvoker(this.xInterpolator.RegisterQueue, (int)((x * 256.0) + 0.5), length);
			this.yInterpolator = new ToolboxInvoker(this.yInterpolator.RegisterQueue, (int)((y * 256.0) + 0.5), length);
		}

		public static ActivatorList RegisterQueue(ActivatorList interpolator)
		{
			interpolator.xInterpolator = ToolboxInvoker.ProcessBuilder(interpolator.xInterpolator);
			interpolator.yInterpolator = ToolboxInvoker.ProcessBuilder(interpolator.yInterpolator);
			return interpolator;
		}

		internal void ProcessBuilder(ref int x, ref int y)
		{
			x = this.xInterpolator.RegisterQueue;
			y = this.yInterpolator.RegisterQueue;
		}
	}
}
