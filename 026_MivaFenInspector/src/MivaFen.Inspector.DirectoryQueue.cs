/*
 * Gives typed access to three entries of the inherited AttachCommand store: an ImageStack kept as
 * prefixed text, a bool wrapped in a StubResolver, and a string wrapped in a BuilderResolver.
 */
namespace MivaFen.Inspector
{
    public class DirectoryQueue : EditorSite
    {
        public DirectoryQueue()
        {
            // Marks a new instance with SelectionLoader.activeWindow under previousPath, the key
            // ActionManager and ImageConverter seed with other values.
            this.AttachCommand[SelectionLoader.previousPath] = SelectionLoader.activeWindow;
        }

        public ImageStack ResolveNetwork
        {
            get
            {
                return VectorAttribute.ExitAssistant<ImageStack>(this.AttachCommand.CleanPackage(SelectionLoader.lineHeader, ""), (ImageStack)PaneManagerContextEditor.SaveLine(1074887));
            }
            set
            {
                this.AttachCommand[SelectionLoader.lineHeader] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        public bool ViewVector
        {
            get
            {
                // The fallback handed to SaveMemory is true exactly when SaveLine(1074891) is
                // nonzero.
                return this.AttachCommand.SaveMemory(SelectionLoader.firstPath, PaneManagerContextEditor.SaveLine(1074891) != 0);
            }
            set
            {
                this.AttachCommand[SelectionLoader.firstPath] = new StubResolver(value);
            }
        }

        public string LoadReference
        {
            get
            {
                return this.AttachCommand.CleanPackage(SelectionLoader.sessionDisposed, (string)null);
            }
            set
            {
                // Null clears the key instead of wrapping null. The getter passes null as its
                // fallback for CleanPackage.
                this.AttachCommand[SelectionLoader.sessionDisposed] = ((value != null) ? new BuilderResolver(value) : null);
            }
        }
    }
}
