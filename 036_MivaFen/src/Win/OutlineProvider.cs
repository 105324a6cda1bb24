/*
 * Handler for ControlInvoker entries. JoinDisk looks up the current item, and the ResolveTeltanex
 * cursor steps to a partner item using a filter taken from AddVector. The pair must pass
 * ShowDockingPane and agree on RebuildImage and DisconnectTemplate before IncreaseView looks up
 * the partner. On success, the chosen PartitionStack and ProjectProvider go to
 * TreeNodeManager.SaveTreeNode; every earlier failure calls HideProject and returns false.
 */
using MivaFen.Content;
using MivaFen.Graphics.Text;
using MivaFen.IO;
using MivaFen.Objects;

namespace MivaFen.Win
{
    internal class OutlineProvider : DirectoryManager
    {
        private ControlInvoker containerAssembly;

        internal OutlineProvider(ControlInvoker containerAssembly)
            : base(ProcessAttribute.JoinLine(82509))
        {
            this.containerAssembly = containerAssembly;
        }

        public override bool SearchQueue(ActivityStack containerControl)
        {
            PluginStack arrayUpdate = containerControl.ResolveConfig;

            int valueConcept = this.containerAssembly.JoinDisk.UnregisterDeployment(arrayUpdate.FormatMethod().DisconnectClient);

            if (valueConcept == -1)
            {
                return false;
            }

            ViewStack boundsHelper = containerControl.ResolveTeltanex;
            boundsHelper.SaveTreeNode(arrayUpdate.NavigateView);

            // Bits 1 to 3 (0xE) are cleared before the value goes to DetachPane; for example, 0x1F
            // becomes 0x11.
            int boundsRectf = containerControl.AddVector & ~0x0000000E;
            boundsHelper.DetachPane(boundsRectf);

            int[] messageExecutionSite = new int[1];

            if (!boundsHelper.NavigateMemory(messageExecutionSite))
            {
                arrayUpdate.HideProject(messageExecutionSite[0], arrayUpdate.NavigateView + 1);
                return false;
            }

            if (!arrayUpdate.DeleteMenu[boundsHelper.ProcessResource].ShowDockingPane())
            {
                arrayUpdate.HideProject(boundsHelper.ProcessResource, arrayUpdate.NavigateView + 1);
                return false;
            }

            int containerHeader = boundsHelper.ProcessResource;
            int requestImplementation = arrayUpdate.FormatMethod().RebuildImage();
            int textResolution = arrayUpdate.DeleteMenu[containerHeader].RebuildImage();
            int listenStyle = arrayUpdate.FormatMethod().DisconnectTemplate();
            int observeImplementation = arrayUpdate.DeleteMenu[containerHeader].DisconnectTemplate();

            bool solutionApplication = false;

            // The pair passes when the two RebuildImage values are equal and either are 0 or come
            // with equal DisconnectTemplate values. It also passes when they differ and one side
            // has a nonzero RebuildImage with a 0 DisconnectTemplate. For example, 2/3 against 2/3
            // passes, 2/3 against 2/4 fails, and 2/0 against 1/5 passes.
            if (requestImplementation == textResolution)
            {
                if (requestImplementation == 0)
                {
                    solutionApplication = true;
                }
                else if (listenStyle == observeImplementation)
                {
                    solutionApplication = true;
                }
            }
            else if ((requestImplementation > 0 && listenStyle == 0) || (textResolution > 0 && observeImplementation == 0))
            {
                solutionApplication = true;
            }

            if (!solutionApplication)
            {
                arrayUpdate.HideProject(boundsHelper.ProcessResource, arrayUpdate.NavigateView + 1);
                return false;
            }

            int messageComparison = this.containerAssembly.IncreaseView.UnregisterDeployment(arrayUpdate.DeleteMenu[containerHeader].DisconnectClient);

            if (messageComparison == -1)
            {
                arrayUpdate.HideProject(boundsHelper.ProcessResource, arrayUpdate.NavigateView + 1);
                return false;
            }

            PartitionStack partitionSet = this.containerAssembly.UnregisterTemplate[valueConcept];
            int menuCoordinates = partitionSet.UpdatePane;
            ProjectProvider modeCoordinates = this.containerAssembly.CheckBuilder(messageComparison, menuCoordinates);

            // Only the length of the first BuildCondition row is passed, whichever row
            // valueConcept selected.
            return TreeNodeManager.SaveTreeNode(containerControl, partitionSet, modeCoordinates, this.containerAssembly.BuildCondition[0].Length, containerHeader);
        }
    }
}
