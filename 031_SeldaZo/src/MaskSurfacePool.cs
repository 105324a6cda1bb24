/*
 * Keeps up to eight spare mask surfaces for reuse. Acquire removes and returns the smallest
 * surface that fits the request, or null, and Release returns a surface while the pool has room.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
internal class MaskSurfacePool
{
private HashSet<IMaskRenderingSurface> surfaces;
internal MaskSurfacePool()
{
surfaces = new HashSet<IMaskRenderingSurface>();
}
internal IMaskRenderingSurface Acquire(int width, int height)
{
if (surfaces.Count == 0)
{
return null;
}
int smallestArea = int.MaxValue;
IMaskRenderingSurface best = null;
int surfaceWidth, surfaceHeight;
foreach (IMaskRenderingSurface surface in surfaces)
{
surfaceWidth = surface.MaskBounds.Width;
surfaceHeight = surface.MaskBounds.Height;
// Example: a 50x40 request with pooled 60x40 and 100x100 surfaces takes 60x40; equal areas keep
// the first found.
if (surfaceWidth >= width && surfaceHeight >= height && surfaceWidth * surfaceHeight < smallestArea)
{
best = surface;
smallestArea = surfaceWidth * surfaceHeight;
}
}
if (best != null)
{
surfaces.Remove(best);
}
return best;
}
internal void Release(IMaskRenderingSurface surface)
{
if (surfaces.Count < 8)
{
surfaces.Add(surface);
}
}
}
}
