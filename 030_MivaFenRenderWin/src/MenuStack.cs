/*
 * Base weight: FindBitmap returns x unchanged, and ConnectConnection exposes the radius subclasses
 * set, which stays 0 here.
 */
namespace MivaFen.Render.Win
{
	class MenuStack
	{
		protected double captionLength;

		public MenuStack()
		{
		}
		internal double ConnectConnection
		{
			get
			{
				return captionLength;
			}
		}
		internal virtual double FindBitmap(double x)
		{
			return x;
		}
	}
}
