using MivaFen.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
	/// <summary>
	/// One mesh vertex. X and Y are in target space after the matrix is applied, and Red, Green and
	/// Blue are each in the range 0 to 1.
	/// </summary>
	internal class VectorDesigner
	{
		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;
	}
}
