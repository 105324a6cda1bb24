/*
 * Extends EditorSite and keeps its settings in the inherited AttachCommand helper, marking a new
 * instance with keywordsCollection under previousPath. The two enum-typed properties are written
 * as DriveLoader text made of a looked-up prefix plus value.ToString(), and read back through
 * VectorAttribute.ExitAssistant with a configured fallback cast to the type. The third property
 * maps a ResourceTree to and from a list under namesCache.
 */
namespace MivaFen.Inspector
{
    public class ImageEditor : EditorSite
    {

        /// <summary>
        /// Initializes a new instance of the ImageEditor class.
        /// </summary>
        public ImageEditor()
        {
            this.AttachCommand[SelectionLoader.previousPath] = SelectionLoader.keywordsCollection;
        }

        public MenuItemSettings RebuildAddin
        {
            get
            {
                return VectorAttribute.ExitAssistant<MenuItemSettings>(this.AttachCommand.CleanPackage(SelectionLoader.categoryHandle, ""), (MenuItemSettings)PaneManagerContextEditor.SaveLine(1074251));
            }
            set
            {
                this.AttachCommand[SelectionLoader.categoryHandle] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        public IconManager ReplaceComponent
        {
            get
            {
                return VectorAttribute.ExitAssistant<IconManager>(this.AttachCommand.CleanPackage(SelectionLoader.messageID, ""), (IconManager)PaneManagerContextEditor.SaveLine(1074255));
            }
            set
            {
                this.AttachCommand[SelectionLoader.messageID] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
            }
        }

        public ResourceTree AttachDrive
        {
            get
            {
                ResourceTree w = null;
                SolutionList v = this.AttachCommand[SelectionLoader.namesCache] as SolutionList;
                // A ResourceTree is built from the list's SavePage only under a configured
                // condition on the list and its OpenQueue count; otherwise the getter returns
                // null.
                if (v == null ? PaneManagerContextEditor.SaveLine(1074263) != 0 : v.OpenQueue == PaneManagerContextEditor.SaveLine(1074259))
                {
                    double[] m = v.SavePage();
                    w = new ResourceTree(v.SavePage());
                }
                return w;
            }
            set
            {
                // Stores the tree's own NavigateXmlFile object, or null to clear the entry.
                this.AttachCommand[SelectionLoader.namesCache] = (value != null) ? value.NavigateXmlFile : null;
            }
        }
    }
}
