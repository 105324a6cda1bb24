/*
 * Exposes exactly two fixed instances of this class; the private constructor prevents any others
 * from being created.
 */
namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Class DockingPaneDesigner.
    /// </summary>
    internal sealed class DockingPaneDesigner
    {
        private DockingPaneDesigner ()
        {
        }

        internal static readonly DockingPaneDesigner versionCache = new DockingPaneDesigner ();

        internal static readonly DockingPaneDesigner currentHandler = new DockingPaneDesigner ();
    }
}
