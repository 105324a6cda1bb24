/*
 * Base for pixel samplers: it keeps the source image, a Project, an alpha byte and sub-pixel
 * offsets, and subclasses override NavigateOutline to write count packed pixels into an array from
 * offset on.
 */
using MivaFen.Core;
using MivaFen.Content;
namespace MivaFen.Render.Xamarin.Android
{
internal class NodeProvider
{
protected const int logInstance = 256;
protected const int nextAddress = 8;
protected const int containerList = 255;
protected Project sessionInstance;
protected PdfVisualImage propStoreHandle;
protected int childValues;
protected int parentReason;
protected double windowList;
protected double handlerHeader;
protected int parentLog;
protected byte pathLength;
internal NodeProvider(PdfVisualImage image, Project project, byte alpha)
{
propStoreHandle = image;
sessionInstance = project;
pathLength = alpha;
// Subclasses add 0.5 to pixel coordinates, and 128 is the same half step in the 8-bit fraction
// format their positions use.
windowList = handlerHeader = 0.5;
childValues = parentReason = 128;
}
internal Project EnableRegistry
{
get
{
return sessionInstance;
}
set
{
sessionInstance = value;
}
}
internal PdfVisualImage SelectTeltanex
{
get
{
return propStoreHandle;
}
}
internal virtual void FreeProject()
{
}
internal virtual void NavigateOutline(int[] pixels, int offset, int pixelX, int pixelY, int count)
{
}
}
}
