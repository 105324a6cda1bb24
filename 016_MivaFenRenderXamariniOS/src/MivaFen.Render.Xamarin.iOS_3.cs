/*
 * Declares an internal enum of three constants, 0 to 2, named like the first three ToolboxManager
 * members.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Jbig2;
using MivaFen.Core.Primitives;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
  internal enum OutlineDesigner
  {
    previousMessage = 0,
    firstColor = 1,
    generatorList = 2,
  }
}
