/*
 * Wraps an AddinHelper dictionary with an int property and a string property. ReplaceComponent
 * rebuilds the matching subclass from a loaded dictionary by reading the AddMethod of the
 * DriveLoader under categoryHandle: one string gives a ToolbarQueue, another an ImageDesigner.
 * ToolbarQueue's public constructor tags its dictionary under categoryHandle, while its internal
 * constructor wraps an existing dictionary unchanged.
 */
namespace MivaFen.Inspector {
    public abstract class MenuItemQueue {
        protected AddinHelper lineAvailable;

        public MenuItemQueue() {
            // The base constructor always creates a plain AddinHelper; a subclass's internal
            // constructor then replaces it with the loaded dictionary.
            this.lineAvailable = new AddinHelper();
        }

        internal AddinHelper NavigateXmlFile {
            get { return this.lineAvailable; }
        }

        public int SaveLine {
            get { return this.lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(29919), PaneManagerContextEditor.SaveLine(24493)); }
            set { this.lineAvailable[SelectionLoader.fontCount] = new Component(value); }
        }

        public string RebuildAddin {
            get { return this.lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(29930), null); }
            set {
                if (value != null) { this.lineAvailable[SelectionLoader.queryAvailable] = new BuilderResolver(value); }
                    else { this.lineAvailable[SelectionLoader.queryAvailable] = null; }
                }
            }

        internal static MenuItemQueue ReplaceComponent(AddinHelper lineAvailable) {
            MenuItemQueue disposed = null;

            DriveLoader activeMessage = lineAvailable[SelectionLoader.categoryHandle] as DriveLoader;

            // Returns null when the entry is missing, is not a DriveLoader, or has an AddMethod
            // that matches neither string.
            if (activeMessage != null) {
                if (activeMessage.AddMethod == IconConverterContextEditor.NavigateXmlFile(29939)) {
                    disposed = new ToolbarQueue(lineAvailable);
                } else if (activeMessage.AddMethod == IconConverterContextEditor.NavigateXmlFile(29954)) {
                    disposed = new ImageDesigner(lineAvailable);
                }
            }
            return disposed;
        }
    }

    public class ToolbarQueue : MenuItemQueue {
        public ToolbarQueue() {
            // Tags the new dictionary under categoryHandle with activeLine.
            this.lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.activeLine;
        }

        internal ToolbarQueue(AddinHelper lineAvailable) {
            this.lineAvailable = lineAvailable;
        }
    }
}
