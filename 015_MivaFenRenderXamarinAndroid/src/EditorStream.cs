/*
 * A mutable pair of doubles, exposed as EnableTemplate (x) and ConnectMenuItem (y); the
 * parameterless constructor leaves both at 0.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class EditorStream
	{
		private double x;

		private double y;

		internal double EnableTemplate
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		internal double ConnectMenuItem
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		internal EditorStream()
		{
		}

		internal EditorStream(double x, double y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
