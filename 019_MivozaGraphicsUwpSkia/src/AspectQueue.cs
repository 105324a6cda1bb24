/*
 * One mesh vertex: nameMap and currentHandler hold the transformed x and y, and the other three
 * hold red, green and blue in 0..1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using SkiaSharp;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Rasterizer;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class AspectQueue
	{
		internal double nameMap;
		internal double currentHandler;
		internal double containerInstance;
		internal double pathMap;
		internal double handlerList;
	}
}
