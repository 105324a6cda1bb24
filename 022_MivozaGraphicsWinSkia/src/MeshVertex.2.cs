using MivaFen.Graphics;
using MivaFen.Rendering.Core;
#if UWP
using Windows.UI;
#else
using Mivoza.Graphics.Win.Skia;
#endif

#if UWP
namespace Mivoza.Graphics.Win.Skia
#else
namespace Mivoza.Graphics.Win.Skia
#endif
{
	class MeshVertex
	{
		#region constructors

		public MeshVertex()
		{
		}
		#endregion

		#region fields

		internal double x;
		internal double y;
		internal double red;
		internal double green;
		internal double blue;
		#endregion
	}
}
