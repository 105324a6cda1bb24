/*
 * Holds a float X and Y pair with integer flags; both constructors are private.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class WindowOptions
	{
		internal float X;

		internal float Y;

		internal int Flags;

		

		private WindowOptions()
		{
			
		}

		private WindowOptions(float x, float y, int flags = 0)
		{

			this.X = x;

			this.Y = y;

			this.Flags = flags;
		}

	}
}
