using System.Drawing;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Gdi
{
	/// <summary>
	/// Holds one mesh vertex: a transformed position and color components from 0 to 1.
	/// </summary>
	internal class ShadingVertex
	{
		internal double x;
		internal double y;
		internal double red;
		internal double green;
		internal double blue;
	}
}
