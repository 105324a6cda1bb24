/*
 * Holds a mutable pair of double coordinates; the parameterless constructor leaves both at zero,
 * and the other constructor sets both.
 */
namespace MivaFen.Render.Xamarin.Android 
{
	internal class DoublePoint {
		private double x;
		private double y;
		internal DoublePoint ()
		{
		}
		internal DoublePoint (double x, double y) : this ()
		{
			this.x = x;
			this.y = y;
		}
		internal double X {
			get {
				return this.x;
			}
			set {
				this.x = value;
			}
		}
		internal double Y {
			get {
				return this.y;
			}
			set {
				this.y = value;
			}
		}
	}
}
