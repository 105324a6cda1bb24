/*
 * A symbol whose width ignores the ratio: a pattern of n elements counts as 2n - 1 units, so five
 * elements give 9, and a null pattern gives 0.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class OptionsFactory : MivaFen.Xamarin.iOS.QueueType
	{
		internal OptionsFactory()
			: base()
		{

		}
		internal OptionsFactory(char symbol, int value, byte[] pattern)
			: base(symbol, value, pattern)
		{

		}

		internal override double ResolveServer(double ratio)
		{
			double width = 0.0;

			if (childId != null)
			{
				width = 2 * childId.Length - 1;
			}
			return width;
		}
	}
}
