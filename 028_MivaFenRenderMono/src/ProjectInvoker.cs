/*
 * Maps a horizontal span of destination pixels through a matrix into source coordinates with 8
 * fractional bits, and steps along that span one pixel at a time. CheckSymbol transforms both ends
 * of the span and gives each axis its own PathLayout. ClearNetwork reads the current position and
 * NavigateControl advances both axes, so callers read before each advance.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class ProjectInvoker
	{
		const int
			fixedShift = 8,
			fixedOne = 1 << fixedShift;

		PdfMatrix
			matrix;

		PathLayout
			xLayout,
			yLayout;

		internal ProjectInvoker(PdfMatrix matrix)
		{
			this.matrix = matrix;
		}

		ProjectInvoker(PdfMatrix matrix, double x, double y, int count) : this(matrix)
		{
			CheckSymbol(x, y, count);
		}

		internal PdfMatrix ShowActivator
		{
			get
			{
				return matrix;
			}
		}

		internal void CheckSymbol(double startX, double startY, int count)
		{
			double
				x = startX,
				y = startY;

			matrix.TransformPoint(ref x, ref y);
			// Rounds to fixed point: 2.3 becomes (int)(588.8 + 0.5) = 589.
			int
				ax = (int)(x * fixedOne + .5),
				ay = (int)(y * fixedOne + .5);

			// The far end lies count pixels further along x before the transform.
			x = startX + count;
			y = startY;

			matrix.TransformPoint(ref x, ref y);
			int
				bx = (int)(x * fixedOne + .5),
				by = (int)(y * fixedOne + .5);

			xLayout = new PathLayout(ax, bx, count);
			yLayout = new PathLayout(ay, by, count);
		}

		internal void SelectClient(double x, double y, int count)
		{
			matrix.TransformPoint(ref x, ref y);
			// Starts a new segment from the current position on each axis to the transformed (x,
			// y).
			xLayout = new PathLayout(xLayout.NavigateControl, (int)(x * fixedOne + .5), count);
			yLayout = new PathLayout(yLayout.NavigateControl, (int)(y * fixedOne + .5), count);
		}

		public static ProjectInvoker NavigateControl(ProjectInvoker invoker)
		{
			// Returns the same instance after stepping, so callers that reassign the result keep
			// the same reference.
			invoker.xLayout = PathLayout.ClearNetwork(invoker.xLayout);
			invoker.yLayout = PathLayout.ClearNetwork(invoker.yLayout);

			return invoker;
		}

		internal void ClearNetwork(ref int x, ref int y)
		{
			x = xLayout.NavigateControl;
			y = yLayout.NavigateControl;
		}
	}
}
