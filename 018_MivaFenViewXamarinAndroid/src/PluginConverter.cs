/*
 * Holds a plain pair of integers, first and second, set by the constructor.
 */
namespace MivaFen.View.Xamarin.Android
{
	internal class PluginConverter
	{
		internal int first;

		internal int second;

		internal PluginConverter(int first, int second)
		{
			this.first = first;
			this.second = second;
		}
	}
}
