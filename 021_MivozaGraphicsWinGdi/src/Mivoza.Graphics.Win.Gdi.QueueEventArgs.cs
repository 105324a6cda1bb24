#if (WINDOWS_GDI || WINFX || WIN_UI)

namespace Mivoza.Graphics.Win.Gdi
{
	internal class MeshVertex
	{
		internal double X;

		internal double Y;

		internal double Red;

		internal double Green;

		internal double Blue;
	}
}
#endif
