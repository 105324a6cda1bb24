/*
 * Holds two doubles, dividendo and divisor, exposed through RemoveNode and PrintStream. The
 * parameterless constructor leaves both at zero.
 */
namespace MivaFen.Render.Mono
{
	internal class VectorOptions
	{
		private double dividendo;
		private double divisor;

		internal VectorOptions()
		{
		}

		internal VectorOptions(double previewUrl, double showId)
		{
			dividendo = previewUrl;
			divisor = showId;
		}

		internal double RemoveNode { get => dividendo; set => dividendo = value; }
		internal double PrintStream { get => divisor; set => divisor = value; }
	}
}
