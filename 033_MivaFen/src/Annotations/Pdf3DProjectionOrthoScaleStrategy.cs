/*
 * Lists how the orthographic 3D scale is taken: from width, height, min, max or an absolute value.
 */
namespace MivaFen.Annotations
{
	public enum Pdf3DProjectionOrthoScaleStrategy
	{
		Width,
		Height,
		Min,
		Max,
		Absolute
	}
}
