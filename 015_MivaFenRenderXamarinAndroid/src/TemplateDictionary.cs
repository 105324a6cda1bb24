/*
 * Maps output pixel positions through a PdfMatrix into fixed-point coordinates with 8 fractional
 * bits, where 256 is one unit. For a span, DisconnectServer builds one SelectionSite per axis from
 * the mapped start, the mapped end and the step count. Callers read the current coordinates with
 * AttachView and move to the next pixel with ResolveReference.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	class TemplateDictionary
	{
		private const int FixedShift = 8;
		private const int FixedOne = 256;

		private PdfMatrix matrix;

		private SelectionSite xStepper;
		private SelectionSite yStepper;

		internal TemplateDictionary(PdfMatrix matrix)
		{
			this.matrix = matrix;
		}

		private TemplateDictionary(PdfMatrix matrix, double x, double y, int steps)
			: this(matrix)
		{
			DisconnectServer(x, y, steps);
		}

		internal PdfMatrix ConnectDomain
		{
			get
			{
				return matrix;
			}
		}

		internal void DisconnectServer(double x, double y, int steps)
		{
			double tx = x;
			double ty = y;

			matrix.TransformPoint(ref tx, ref ty);

			// Adding 0.5 before the cast rounds positive values to nearest, e.g. 2.003 * 256 =
			// 512.77, which becomes 513.
			int x0 = (int)(tx * FixedOne + 0.5);
			int y0 = (int)(ty * FixedOne + 0.5);

			// The end of the span lies steps pixels further along x on the same row.
			tx = x + steps;
			ty = y;

			matrix.TransformPoint(ref tx, ref ty);

			int x1 = (int)(tx * FixedOne + 0.5);
			int y1 = (int)(ty * FixedOne + 0.5);

			xStepper = new SelectionSite(x0, x1, steps);
			yStepper = new SelectionSite(y0, y1, steps);
		}

		/// <summary>
		/// Restarts each stepper from its current value toward a newly mapped end point.
		/// </summary>
		internal void CloneImage(double x, double y, int steps)
		{
			matrix.TransformPoint(ref x, ref y);

			xStepper = new SelectionSite(xStepper.ResolveReference, (int)(x * FixedOne + 0.5), steps);
			yStepper = new SelectionSite(yStepper.ResolveReference, (int)(y * FixedOne + 0.5), steps);
		}

		/// <summary>
		/// Updates the given mapper in place and returns the same instance.
		/// </summary>
		public static TemplateDictionary ResolveReference(TemplateDictionary mapper)
		{
			mapper.xStepper = SelectionSite.AttachView(mapper.xStepper);
			mapper.yStepper = SelectionSite.AttachView(mapper.yStepper);

			return mapper;
		}

		internal void AttachView(ref int x, ref int y)
		{
			x = xStepper.ResolveReference;
			y = yStepper.ResolveReference;
		}
	}
}
