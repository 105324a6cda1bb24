/*
 * Edits a TextFileProvider. When ConnectLine changes, the provider's scope is read before and
 * after the write, and both scopes are reported through the base AttachBitmap.
 */
namespace MivaFen.Inspector
{
    public class FileScope : DriveSerializer
    {
        private TextFileProvider rootWindow;
        public FileScope(TextFileProvider lineAvailable)
            : base(lineAvailable)
        {
            rootWindow = lineAvailable;
            // Both flags assigned by the base constructor are replaced for this kind.
            lockMap = PaneManagerContextEditor.SaveLine(17253) != 0;
            rootUri = PaneManagerContextEditor.SaveLine(17257) != 0;
        }
        public string SaveComponent
        {
            get
            {
                return rootWindow.ConnectLine;
            }
            set
            {
                // An unchanged value sends nothing. Otherwise the scope is read before the write
                // and again after it, and AttachBitmap stores the new scope and reports the old
                // one.
                if (value != SaveComponent)
                {
                    NetworkScope previousScope = rootWindow.SearchControl;
                    rootWindow.ConnectLine = value;
                    AttachBitmap(previousScope, rootWindow.SearchControl, (DockingPaneTree)PaneManagerContextEditor.SaveLine(17245));
                }
            }
        }
        public MenuType CleanAssistant
        {
            get
            {
                return rootWindow.FindRegistry;
            }
            set
            {
                rootWindow.FindRegistry = value;
                // Writes through and publishes with no payload.
                PublishPane((DockingPaneTree)PaneManagerContextEditor.SaveLine(17249), null);
            }
        }
    }
}
