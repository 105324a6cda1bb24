/*
 * A canvas that only keeps the EditorSite handed to its constructor.
 */
namespace MivaFen.View.Wpf
{
    internal class AssemblyOptions : System.Windows.Controls.Canvas
    {
        private EditorSite site;

        internal AssemblyOptions(EditorSite site)
        {
            this.site = site;
        }
    }
}
