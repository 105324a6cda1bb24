/*
 * Tracks a source position in 1/256 units across a horizontal run of output pixels. ToggleBuilder
 * maps the run's start and end through the matrix and builds one ViewStream per axis. ClonePackage
 * reads the current position, and SearchDeployment replaces both steppers; the samplers call it
 * once per output pixel.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssistantAttribute
	{
		internal AssistantAttribute(PdfMatrix matrix)
		{
			this.matrix = matrix;
		}

		private AssistantAttribute(PdfMatrix matrix, double x, double y, int length) : this(matrix)
		{
			this.ToggleBuilder(x, y, length);
		}

		internal PdfMatrix DeleteNetwork
		{
			get
			{
				return this.matrix;
			}
		}

		internal void ToggleBuilder(double x, double y, int length)
		{
			double transformedX = x;
			double transformedY = y;
			this.matrix.TransformPoint(ref transformedX, ref transformedY);
			// Converts to 1/256 units with rounding, so an x of 10.5 becomes (int)(2688 + 0.5) =
			// 2688.
			int startX = (int)(transformedX * 256.0 + 0.5);
			int startY = (int)(transformedY * 256.0 + 0.5);
			// The end point lies length units along the x axis from the start, so the steppers
			// span the whole run.
			transformedX = x + (double)length;
			transformedY = y;
			this.matrix.TransformPoint(ref transformedX, ref transformedY);
			int endX = (int)(transformedX * 256.0 + 0.5);
			int endY = (int)(transformedY * 256.0 + 0.5);
			this.stepperX = new ViewStream(startX, endX, length);
			this.stepperY = new ViewStream(startY, endY, length);
		}

		internal void InsertNetwork(double x, double y, int length)
		{
			// Restarts each stepper from its current value toward the newly transformed end point.
			this.matrix.TransformPoint(ref x, ref y);
			this.stepperX = new ViewStream(this.stepperX.SearchDeployment, (int)(x * 256.0 + 0.5), length);
			this.stepperY = new ViewStream(this.stepperY.SearchDeployment, (int)(y * 256.0 + 0.5), length);
		}

		/// <summary>
		/// Changes the passed instance in place and returns that same instance, so callers may
		/// simply reassign it.
		/// </summary>
		public static AssistantAttribute SearchDeployment(AssistantAttribute attribute)
		{
			attribute.stepperX = ViewStream.ClonePackage(attribute.stepperX);
			attribute.stepperY = ViewStream.ClonePackage(attribute.stepperY);
			return attribute;
		}

		/// <summary>
		/// Outputs the current position in 1/256 units.
		/// </summary>
		internal void ClonePackage(ref int x, ref int y)
		{
			x = this.stepperX.SearchDeployment;
			y = this.stepperY.SearchDeployment;
		}

		private const int FractionBits = 8;

		private const int FractionScale = 256;

		private PdfMatrix matrix;

		private ViewStream stepperX;

		private ViewStream stepperY;
	}
}
