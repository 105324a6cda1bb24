/*
 * Replaces the current covered item with the int sequence that PublishXmlFile holds for its
 * coverage index, and returns true whenever the item is covered.
 */
using System.Windows.Forms;
using System.Security.Cryptography;

namespace MivaFen.Inspector
{
    internal class TextFileContext : NodeOptions
    {
        DeploymentSettings ManageWindows;

        internal TextFileContext(DeploymentSettings cloneDirectory)
        {
            ManageWindows = cloneDirectory;
        }

        public override bool ReplaceComponent(LineService CleanVector)
        {
            int lineList = ManageWindows.SaveToolbar.UncheckDockingPane(CleanVector.SelectMenuItem.LoadCommand().JoinEmulator);
            if (lineList == -1)
            {
                return false;
            }
            return PublishReference(CleanVector, ManageWindows.PublishXmlFile[lineList]);
        }

        private bool PublishReference(LineService CleanVector, int[] AssistantManager)
        {
            int managerVariable = AssistantManager.Length;

            // A one-entry output becomes a simple replacement, and an empty output goes through
            // UnregisterWindow. Both return true.
            if (managerVariable == 1)
            {
                CleanVector.SelectIcon(AssistantManager[0]);
                return true;
            }
            else if (managerVariable == 0)
            {
                CleanVector.SelectMenuItem.UnregisterWindow();
                return true;
            }
            // The flag and AddAspect are read from the item before any AttachCommand call, so
            // every inserted value gets the same postConfig. AttachBitmap(i) runs for each value
            // when AddAspect was 2.
            int postConfig = CleanVector.SelectMenuItem.LoadCommand().AttachCommand() ? unchecked((int)0x80000000) : 0;
            int managerInfo = CleanVector.SelectMenuItem.LoadCommand().AddAspect();
            for (int advanced = 0; advanced < managerVariable; advanced++)
            {
                if (managerInfo == 2)
                {
                    // LoadCommand is called again on each pass instead of being kept from before
                    // the loop.
                    CleanVector.SelectMenuItem.LoadCommand().AttachBitmap(advanced);
                }
                CleanVector.AttachCommand(AssistantManager[advanced], postConfig);
            }
            // CheckAddin runs once after all values are attached, and only on this multi-value
            // path.
            CleanVector.SelectMenuItem.CheckAddin();
            return true;
        }
    }
}
