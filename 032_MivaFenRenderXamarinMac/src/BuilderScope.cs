/*
 * Holds a string, a NetworkEventArgs and a blend mode that defaults to Normal. The copy
 * constructor duplicates the NetworkEventArgs through its own constructor and carries the blend
 * mode over, leaving the string null.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class BuilderScope
    {
        internal string addressInstance;
        internal NetworkEventArgs queryHeader;
        internal MivaFen.Graphics.PdfBlendMode currentCategory;
        internal BuilderScope()
        {
            this.currentCategory = MivaFen.Graphics.PdfBlendMode.Normal;
        }

        internal BuilderScope(BuilderScope addressInstance)
        {
            this.queryHeader = new NetworkEventArgs(addressInstance.queryHeader);
            this.currentCategory = addressInstance.currentCategory;
        }
    }
}
