using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
 /// <summary>
 /// Callback for a pattern; ancestors lets nested patterns be tracked.
 /// </summary>
 internal delegate void DeviceManager(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
