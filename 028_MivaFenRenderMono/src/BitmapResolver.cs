/*
 * Base class whose four virtual members do nothing, with DisconnectXmlFile returning 0, so a
 * subclass overrides only the hooks it needs.
 */
namespace MivaFen.Render.Mono
{
 internal class BitmapResolver
 {
 public BitmapResolver()
 {
 }

 internal virtual void QuoteMenuItem(double x, double y, int value)
 {
 }

 internal virtual void LoadDeployment(int value)
 {
 }

 internal virtual int DisconnectXmlFile(ref double x, ref double y)
 {
 return 0;
 }

 internal virtual void DetachStore()
 {
 }
 }
}
