/*
 * Maps a span of user-space points through a PdfMatrix into device positions, held as two
 * AspectAttribute steppers in fixed point with 8 fractional bits. Callers run SelectOptions once
 * per span. Then, for each pixel, they read the position with LoadSolution and advance it with
 * IncreaseConfig.
 */
namespace SeldaZo
{
	using Graphics;

	internal class IconSite
	{
		private const int iconInitialized = 8;

		private const int contractVersion = 256;

		private MivaFen.Graphics.PdfMatrix generatorGroup;

		private AspectAttribute formCanvas;

		private AspectAttribute widthAdvice;

		internal MivaFen.Graphics.PdfMatrix QuoteXmlFile
		{
			get
			{
				return generatorGroup;
			}
		}

		internal IconSite(MivaFen.Graphics.PdfMatrix matrix)
		{
			generatorGroup = matrix;
		}

		private IconSite(MivaFen.Graphics.PdfMatrix matrix, double x0, double y0, int color) : this(matrix)
		{
			SelectOptions(x0, y0, color);
		}

		internal void BuildToolbar(double x0, double y0, int color)
		{
			generatorGroup.TransformPoint(ref x0, ref y0);
			// Each stepper continues from its current value as the start, heading toward the newly
			// transformed point.
			formCanvas = new AspectAttribute(formCanvas.IncreaseConfig, (int)(x0 * 256 + 0.5), color);
			widthAdvice = new AspectAttribute(widthAdvice.IncreaseConfig, (int)(y0 * 256 + 0.5), color);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public static IconSite IncreaseConfig(IconSite cPoint)
		{
			cPoint.formCanvas = AspectAttribute.LoadSolution(cPoint.formCanvas);
			cPoint.widthAdvice = AspectAttribute.LoadSolution(cPoint.widthAdvice);
			return cPoint;
		}

		internal void LoadSolution(ref int x, ref int y)
		{
			x = formCanvas.IncreaseConfig;
			y = widthAdvice.IncreaseConfig;
		}

		internal void SelectOptions(double x0, double y0, int i)
		{
			double xOptions = x0;
			double yOptions = y0;
			generatorGroup.TransformPoint(ref xOptions, ref yOptions);
			// Rounds to 1/256 units: 10.3 becomes 2637, and 2637 >> 8 gives pixel 10.
			int xIcon = (int)(xOptions * 256 + 0.5);
			int yIcon = (int)(yOptions * 256 + 0.5);
			// A second sample, taken i units further along x before transforming, gives each axis
			// its end value; i is also passed to both steppers.
			xOptions = x0 + i;
			yOptions = y0;
			generatorGroup.TransformPoint(ref xOptions, ref yOptions);
			int xIncIcon = (int)(xOptions * 256 + 0.5);
			int yIncIcon = (int)(yOptions * 256 + 0.5);
			formCanvas = new AspectAttribute(xIcon, xIncIcon, i);
			widthAdvice = new AspectAttribute(yIcon, yIncIcon, i);
		}
	}
}
