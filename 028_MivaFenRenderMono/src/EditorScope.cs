/*
 * Radius-one filter whose weight falls linearly from 1 to 0.
 */
namespace MivaFen.Render.Mono
{
	internal class EditorScope : EmulatorInfo
	{
		internal EditorScope()
		{
			activeUserData = 1.0;
		}

		internal override double EditComponent(double x)
		{
			return 1.0 - x;
		}
	}
}
