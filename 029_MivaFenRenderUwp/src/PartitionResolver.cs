/*
 * Turns the current X and Y scale into the 256-scaled step and span values that the resampling
 * subclasses use to walk their weight table.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
	internal class PartitionResolver : VectorInvoker
	{
		protected FunctionHelper captionSet;

		protected int categoryMap;

		protected int firstCaption;

		protected int fontList;

		protected int logEnabled;

		/// <summary>
		/// Cap applied to each scale factor and to their product.
		/// </summary>
		private double activeVariable;

		/// <summary>
		/// Multiplier applied to the X factor after capping.
		/// </summary>
		private double activeOptions;

		private double outputHandle;

		internal PartitionResolver(PdfVisualImage syncObjectInstance, StoreTree containerInitialized, FunctionHelper lastCategory, byte previousHandler)
			: base(syncObjectInstance, containerInitialized, previousHandler)
		{
			namesSet = 1;
			activeOptions = outputHandle = 1.0;
			activeVariable = 200.0;
			captionSet = lastCategory;
		}

		internal override void RegisterForm()
		{
			double num = rootLine.ReplaceProject.XScale;
			double num2 = rootLine.ReplaceProject.YScale;
			// When the product exceeds the cap, both factors are rescaled: XScale 20 and YScale 20
			// (product 400) become 10 and 10.
			if (num * num2 > activeVariable)
			{
				double num3 = num * num2;
				num = num * activeVariable / num3;
				num2 = num2 * activeVariable / num3;
			}
			if (num < 1.0)
			{
				num = 1.0;
			}
			if (num2 < 1.0)
			{
				num2 = 1.0;
			}
			if (num > activeVariable)
			{
				num = activeVariable;
			}
			if (num2 > activeVariable)
			{
				num2 = activeVariable;
			}
			num *= activeOptions;
			num2 *= outputHandle;
			// Factors below 1 are raised to 1, so a scale smaller than 1 never gives a span
			// smaller than one step.
			if (num < 1.0)
			{
				num = 1.0;
			}
			if (num2 < 1.0)
			{
				num2 = 1.0;
			}
			// Each factor and its reciprocal are stored times 256, rounded: a factor of 4 gives
			// categoryMap 1024 and fontList 64.
			categoryMap = (int)(num * 256.0 + 0.5);
			fontList = (int)(1.0 / num * 256.0 + 0.5);
			firstCaption = (int)(num2 * 256.0 + 0.5);
			logEnabled = (int)(1.0 / num2 * 256.0 + 0.5);
		}
	}
}
