/*
 * Another graphics-state-only void callback, a distinct type from DeviceLayout and
 * ConnectionInvoker.
 */
namespace MivaFen.Render.Mono
{
	delegate void EmulatorSerializer(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
