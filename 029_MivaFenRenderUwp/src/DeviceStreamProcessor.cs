/*
 * Declares a void callback that receives a COS stream for a form XObject, the rendering graphics
 * state, a Type 3 glyph flag and a set of ancestor dictionaries.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal delegate void DeviceStream(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph, System.Collections.Generic.HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors);
}
