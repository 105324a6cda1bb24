/*
 * Chooses orthographic or perspective 3D projection, with Orthographic as value 0.
 */
namespace MivaFen.Annotations
{
	public enum Pdf3DProjectionType
	{
		Orthographic,
		Perspective
	}
}
