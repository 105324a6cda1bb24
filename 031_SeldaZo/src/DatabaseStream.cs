/*
 * Combines truncated cubes, with Cube giving 0 for x <= 0. At x = 0 the result is (8 - 4) / 6 =
 * 2/3, and at x = 1 it is (27 - 32 + 6) / 6 = 1/6.
 */
namespace SeldaZo {
	internal class DatabaseStream : PackageScope {
		internal DatabaseStream () => windowToken = 2;

		internal override double DisposePane (double x) => 1.0 / 6.0 * (Cube (x + 2) - 4 * Cube (x + 1) + 6 * Cube (x) - 4 * Cube (x - 1));
		private double Cube (double x) => x <= 0 ? 0 : x * x * x;
	}
}
