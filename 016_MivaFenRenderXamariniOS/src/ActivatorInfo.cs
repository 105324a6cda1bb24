/*
 * Maps destination span coordinates through a PdfMatrix into source positions held as fixed-point
 * values with 8 fractional bits. SearchClient transforms the span's start point and the point one
 * span length further along x. It then builds one OutlineService per axis from the start, the end
 * and the step count. Callers then alternate between PrintCondition, which reads the current
 * position, and the static AddConnection, which steps both axes in place.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	class ActivatorInfo
	{
		const int previousMessage = 8;
		const int firstColor = 1 << 8;

		private PdfMatrix generatorList;

		OutlineService queryInstance;
		OutlineService nextCategory;

		internal ActivatorInfo (PdfMatrix previousMessage)
		{
			this.generatorList = previousMessage;
		}

		private ActivatorInfo (PdfMatrix previousMessage, double firstColor, double generatorList, int queryInstance)
			: this (previousMessage)
		{
			SearchClient (firstColor, generatorList, queryInstance);
		}

		internal PdfMatrix ProcessAction {
			get {
				return this.generatorList;
			}
		}

		internal void SearchClient (double previousMessage, double firstColor, int generatorList)
		{
			double x = previousMessage;
			double y = firstColor;
			this.generatorList.TransformPoint (ref x, ref y);
			// Scaling by 256 and adding 0.5 before the truncating cast keeps 8 fractional bits; a
			// transformed x of 10.25 becomes (int)2624.5 = 2624.
			int startX = (int)((x * 256.0) + 0.5);
			int startY = (int)((y * 256.0) + 0.5);
			x = previousMessage + generatorList;
			y = firstColor;
			this.generatorList.TransformPoint (ref x, ref y);
			int endX = (int)((x * 256.0) + 0.5);
			int endY = (int)((y * 256.0) + 0.5);
			queryInstance = new OutlineService (startX, endX, generatorList);
			nextCategory = new OutlineService (startY, endY, generatorList);
		}

		internal void SortQueue (double previousMessage, double firstColor, int generatorList)
		{
			this.generatorList.TransformPoint (ref previousMessage, ref firstColor);
			// Each axis restarts from its current value and runs toward the newly transformed
			// point over generatorList steps.
			queryInstance = new OutlineService (queryInstance.AddConnection, (int)((previousMessage * 256.0) + 0.5), generatorList);
			nextCategory = new OutlineService (nextCategory.AddConnection, (int)((firstColor * 256.0) + 0.5), generatorList);
		}

		public static ActivatorInfo AddConnection (ActivatorInfo previousMessage)
		{
			// Changes the given instance and returns that same instance, so callers can reassign
			// it without allocating a new one.
			previousMessage.queryInstance = OutlineService.PrintCondition (previousMessage.queryInstance);
			previousMessage.nextCategory = OutlineService.PrintCondition (previousMessage.nextCategory);
			return previousMessage;
		}

		internal void PrintCondition (ref int previousMessage, ref int firstColor)
		{
			previousMessage = this.queryInstance.AddConnection;
			firstColor = this.nextCategory.AddConnection;
		}
	}
}
