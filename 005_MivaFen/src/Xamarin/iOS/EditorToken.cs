/*
 * Small numeric helpers: a rounded 8-bit product, a linear remap between two ranges, and the
 * bounding rectangle of a set of points.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class EditorToken
	{
		internal static int EnableStore (int versionAvailable, int previousCancel)
		{
			// Multiplies and divides by 255 with rounding, using shifts instead of a division. For
			// 255 and 255, tmp is 65153, 65153 >> 8 is 254, and (65153 + 254) >> 8 gives 255.
			int tmp = (versionAvailable * previousCancel) + 128;
			return ((tmp + (tmp >> 8)) >> 8);
		}

		internal static double TestAction (double versionAvailable, double previousCancel, double valuesID, double addressAvailable, double currentCaption)
		{
			// Maps the first argument from previousCancel..valuesID onto
			// addressAvailable..currentCaption, and an empty source range returns the start
			// instead of dividing by zero. For example, 5 in 0..10 maps to 100 + 5 * 100 / 10 =
			// 150 in 100..200.
			if (previousCancel == valuesID) {
				return addressAvailable;
			}
			else if (addressAvailable == currentCaption) {
				return addressAvailable;
			}
			else {
				return (addressAvailable + 
		                ((versionAvailable - previousCancel) * (currentCaption - addressAvailable) / 
		        ( valuesID - previousCancel)));
			}
		}

		internal static MivaFen.Graphics.PdfVisualRectangle EnableDialog (MivaFen.Graphics.PdfPoint[] versionAvailable)
		{
			// Min starts high and max starts low; an empty array leaves them unchanged, which
			// yields negative width and height.
			double deferFailed = 999999999;
			double valuesIDChanged = -999999999;
			double currentCaptionChanged = 999999999;
			double queryHeaderChanged = -999999999;
			for (int dialogUntilNoEvents = 0; dialogUntilNoEvents < versionAvailable.Length; dialogUntilNoEvents++) {
				if (versionAvailable [dialogUntilNoEvents].X < deferFailed) {
					deferFailed = versionAvailable [dialogUntilNoEvents].X;
				}
				if (versionAvailable [dialogUntilNoEvents].X > valuesIDChanged) {
					valuesIDChanged = versionAvailable [dialogUntilNoEvents].X;
				}
				if (versionAvailable [dialogUntilNoEvents].Y < currentCaptionChanged) {
					currentCaptionChanged = versionAvailable [dialogUntilNoEvents].Y;
				}
				if (versionAvailable [dialogUntilNoEvents].Y > queryHeaderChanged) {
					queryHeaderChanged = versionAvailable [dialogUntilNoEvents].Y;
				}
			}
			return new MivaFen.Graphics.PdfVisualRectangle(deferFailed, currentCaptionChanged, (valuesIDChanged - deferFailed), (queryHeaderChanged - currentCaptionChanged));
		}
	}
}
