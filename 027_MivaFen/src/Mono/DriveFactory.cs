/*
 * Looks up the current item's ViewOutline value in the MenuItemLayout's AttachDatabase and lets
 * the matching HidePath entry decide what replaces that item. A miss returns false and leaves the
 * item untouched.
 */
namespace MivaFen.Mono
{
    internal class DriveFactory : ControlProvider
    {
        private MenuItemLayout addressHeader;

        internal DriveFactory(MenuItemLayout rootPath)
        {
            addressHeader = rootPath;
        }

        public override bool CheckTemplate(DeploymentQueue rootPath)
        {
            // Only a single-element input is checked; any other SearchBitmap count returns false.
            if (rootPath.SearchBitmap == 1)
            {
                return addressHeader.AttachDatabase.ChangeServer(rootPath.CloneView[0]);
            }
            return false;
        }

        public override bool DisposeDomain(MenuOptions rootPath)
        {
            int a = addressHeader.AttachDatabase.SelectConnection(rootPath.DeleteConfig.UncheckReference().ViewOutline);
            if (a == -1)
            {
                return false;
            }
            return UpdateDirectory(rootPath, addressHeader.HidePath[a]);
        }

        private bool UpdateDirectory(MenuOptions rootPath, int[] captionCollection)
        {
            // One value substitutes directly and zero values go to EnableToolbar. For longer
            // entries, ClearTeltanex runs once per value with flag 2 or 0 from CloneProject, and
            // DeployVector runs at the end; three values give three ClearTeltanex calls.
            int a = captionCollection.Length;
            if (a == 1)
            {
                rootPath.DeleteSolution(captionCollection[0]);
                return true;
            }
            if (a == 0)
            {
                rootPath.DeleteConfig.EnableToolbar();
                return true;
            }
            int b = rootPath.DeleteConfig.UncheckReference().CloneProject() ? 2 : 0;
            int c = rootPath.DeleteConfig.UncheckReference().ToggleQueue();
            for (int d = 0; d < a; d++)
            {
                // ViewBitmap(d) runs for each index only when ToggleQueue returned 0.
                if (c == 0)
                {
                    rootPath.DeleteConfig.UncheckReference().ViewBitmap(d);
                }
                rootPath.ClearTeltanex(captionCollection[d], b);
            }
            rootPath.DeleteConfig.DeployVector();
            return true;
        }
    }
}
