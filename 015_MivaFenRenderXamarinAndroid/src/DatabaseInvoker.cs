/*
 * Holds a mutable pair of doubles, read and written through ListMemory and CheckAddin; the
 * parameterless constructor leaves both at zero.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DatabaseInvoker
	{
		private double first;

		private double second;

		internal double ListMemory
		{
			get
			{
				return first;
			}
			set
			{
				first = value;
			}
		}

		internal double CheckAddin
		{
			get
			{
				return second;
			}
			set
			{
				second = value;
			}
		}

		internal DatabaseInvoker(double first, double second)
		{
			this.first = first;
			this.second = second;
		}

		internal DatabaseInvoker()
		{
		}
	}
}
