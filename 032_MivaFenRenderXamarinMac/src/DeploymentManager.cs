/*
 * Holds a string, an IconResolver and a PdfBlendMode. The default constructor sets the mode to
 * enum value 0, and the copy constructor builds a new IconResolver from the source's and copies
 * the mode, leaving firstGenerator null.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DeploymentManager
    {
        internal string firstGenerator;
        internal IconResolver childData;
        internal MivaFen.Graphics.PdfBlendMode addressDisposed;
        internal DeploymentManager()
        {
            addressDisposed = (MivaFen.Graphics.PdfBlendMode)0;
        }
        internal DeploymentManager(DeploymentManager source)
        {
            childData = new IconResolver(source.childData);
            addressDisposed = source.addressDisposed;
        }
    }
}
