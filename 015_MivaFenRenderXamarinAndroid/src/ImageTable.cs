/*
 * Inverts values: UpdateDisk maps 0.25 to 0.75, and CleanDisk reports 1.0.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ImageTable : ProjectTable
	{
		internal ImageTable()
		{
			this.userDataList = 1.0;
		}
		internal override double UpdateDisk(double value)
		{
			return 1.0 - value;
		}
	}
}
