/*
 * Lists 3D animation styles; None is value 0 and therefore the default.
 */
namespace MivaFen.Annotations
{
	public enum Pdf3DAnimationStyle
	{
		None,
		Linear,
		Oscillating
	}
}
