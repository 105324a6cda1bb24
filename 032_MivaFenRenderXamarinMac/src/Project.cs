/*
 * Maps a run of destination pixels into image space in 1/256 pixel units. PrintServer transforms
 * the run's start and end points through the matrix and builds one AssistantDesigner per axis.
 * BuildActivity reads the current position, and ProcessLine moves to the next pixel. PrintServer
 * must run before the other two, since the steppers are only created there.
 */
using global::MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class Project
	{
		private const int FractionBits = 8;

		private const int FractionScale = 256;

		private PdfMatrix matrix;

		private global::MivaFen.Render.Xamarin.Mac.AssistantDesigner xStepper;

		private global::MivaFen.Render.Xamarin.Mac.AssistantDesigner yStepper;

		internal Project(PdfMatrix matrix)
		{
			this.matrix = matrix;
		}

		private Project(PdfMatrix matrix, double x, double y, int count)
			: this(matrix)
		{
			PrintServer(x, y, count);
		}

		internal PdfMatrix ChangeNode
		{
			get
			{
				return matrix;
			}
		}

		internal void PrintServer(double x, double y, int count)
		{
			double transformedX = x;
			double transformedY = y;
			matrix.TransformPoint(ref transformedX, ref transformedY);
			// (int) truncates toward zero, so adding 0.5 rounds to nearest only for non-negative
			// values.
			int startX = (int)(transformedX * 256.0 + 0.5);
			int startY = (int)(transformedY * 256.0 + 0.5);
			// The end point is count pixels to the right on the same row.
			transformedX = x + (double)count;
			transformedY = y;
			matrix.TransformPoint(ref transformedX, ref transformedY);
			int endX = (int)(transformedX * 256.0 + 0.5);
			int endY = (int)(transformedY * 256.0 + 0.5);
			xStepper = new global::MivaFen.Render.Xamarin.Mac.AssistantDesigner(startX, endX, count);
			yStepper = new global::MivaFen.Render.Xamarin.Mac.AssistantDesigner(startY, endY, count);
		}

		internal void ConnectActivity(double x, double y, int count)
		{
			matrix.TransformPoint(ref x, ref y);
			// Restarts both steppers from their current values toward the newly transformed point.
			xStepper = new global::MivaFen.Render.Xamarin.Mac.AssistantDesigner(xStepper.ProcessLine, (int)(x * 256.0 + 0.5), count);
			yStepper = new global::MivaFen.Render.Xamarin.Mac.AssistantDesigner(yStepper.ProcessLine, (int)(y * 256.0 + 0.5), count);
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public static global::MivaFen.Render.Xamarin.Mac.Project ProcessLine(global::MivaFen.Render.Xamarin.Mac.Project project)
		{
			project.xStepper = global::MivaFen.Render.Xamarin.Mac.AssistantDesigner.BuildActivity(project.xStepper);
			project.yStepper = global::MivaFen.Render.Xamarin.Mac.AssistantDesigner.BuildActivity(project.yStepper);
			return project;
		}

		internal void BuildActivity(ref int x, ref int y)
		{
			x = xStepper.ProcessLine;
			y = yStepper.ProcessLine;
		}
	}
}
