/*
 * Chooses explicit or automatic near and far clipping for a 3D projection.
 */
namespace MivaFen.Annotations
{
	public enum Pdf3DProjectionClippingStyle
	{
		ExplicitNearFar,
		AutomaticNearFar
	}
}
