/*
 * Names the U3D and PRC 3D stream formats, with Unknown as value 0.
 */
namespace MivaFen.Annotations
{
	public enum Pdf3DStreamFormat
	{	
		Unknown,
		U3D,
		PRC
	}
}
