/*
 * Exposes a few settings stored in an AddinHelper tree as typed properties: reads go through
 * CleanPackage or AttachConnection with a fallback value, writes replace a keyed entry, and
 * RebuildAddin alone lives in a plain field.
 */
namespace MivaFen.Inspector
{
    public class Activity
    {
        AddinHelper _tree;
        int _sortLine;


        public Activity()
        {
            // The public constructor starts from a new tree and writes defaults through the
            // setters; the internal one wraps an existing tree and writes nothing.
            _tree = new AddinHelper();
            RebuildAddin = 0;
            ReplaceComponent = 0;
            AttachDrive = "";
            ToggleDatabase = ViewStream.Origin;
        }

        internal Activity(AddinHelper parent)
        {
            _tree = parent;
        }             

        internal AddinHelper SaveLine
        {
            get => _tree;
            set => _tree = value;
        }

        public int RebuildAddin
        {
            get => _sortLine;
            set => _sortLine = value;
        }

        public int ReplaceComponent
        {
            get => _tree.AttachConnection(Constants.Strings.Regions, 0);
            set => _tree[SelectionLoader.previousManager] = new Component((double)value);
        }

        public string AttachDrive
        {
            get => _tree.CleanPackage(Constants.Strings.ThenRoot, "");
            set => _tree[SelectionLoader.addressDisposed] = new BuilderResolver(value);
        }

        public ViewStream ToggleDatabase
        {
            get
            {
                // A missing or differently typed entry makes the cast yield null, and that null is
                // what NavigateXmlFile receives.
                DriveLoader docTree = _tree[SelectionLoader.userDataPosition] as DriveLoader;
                return ProjectHelper.NavigateXmlFile(docTree);
            }
            set => _tree[SelectionLoader.userDataPosition] = ProjectHelper.OrderPartition(value);
        }
    }
}
