/*
 * Kernel base: radius via ClearClient; ExitOptions returns its input unchanged.
 */
namespace MivaFen.Render.Xamarin.iOS {
	internal class PartitionLayout {
		protected double messageAvailable;
		internal double ClearClient => this.messageAvailable;
		internal virtual double ExitOptions(double x) => x;
	}
}
