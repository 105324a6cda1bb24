/*
 * Base filter shape: radius in activeUserData, and EditComponent returning x unchanged.
 */
namespace MivaFen.Render.Mono
{
	internal class EmulatorInfo
	{
		protected double activeUserData;

		internal double ClearPlugin => activeUserData;

		internal virtual double EditComponent(double x)
		{
			return x;
		}
	}
}
