/*
 * Reusable point node with an int tag; parentData links it to the next node in ClientProvider's
 * chain.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class LineConverter : ConditionConverter
	{
		internal int propStoreHeader;


		internal LineConverter parentData;

		internal LineConverter(double x, double y, int element)
			: base(x, y)
		{
			this.propStoreHeader = element;
		}
	}
}
