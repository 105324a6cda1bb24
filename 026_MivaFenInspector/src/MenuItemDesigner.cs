/*
 * Drives a per-entry processing loop over a WindowManager and hands one shared int array to each
 * step. Both entry points first require ReduceEditor to succeed, then call EditPage with values
 * from cancelCollection, then repeat GenerateAssistant until it returns false.
 */
namespace MivaFen.Inspector
{
    internal class MenuItemDesigner
    {
        /// <summary>
        /// Shared int array passed unchanged into every ExtractContext and RebuildPackage call made
        /// by OpenResource.
        /// </summary>
        internal int[] reasonMap;

        internal MenuItemDesigner(int[] reasonMap)
        {
            this.reasonMap = reasonMap;
        }

        internal void PrintDrive(XmlFileAttribute reasonMap, WindowManager childGenerator, AssistantSet propStoreAvailable, bool previousId)
        {
            if (reasonMap.ReduceEditor())
            {
                childGenerator.EditPage(reasonMap.cancelCollection.outputMap, reasonMap.cancelCollection.lastUri, null);
                while (reasonMap.GenerateAssistant(childGenerator, previousId))
                {
                    propStoreAvailable.PublishAddin(childGenerator);
                }
            }
        }

        /// <summary>
        /// Unlike PrintDrive, calls TestBookmark once before the loop and handles each pass through
        /// OpenResource instead of PublishAddin. The loop flag comes from the constant table rather
        /// than from a parameter.
        /// </summary>
        internal void ToggleSolution(XmlFileAttribute reasonMap, WindowManager childGenerator, AssistantSet propStoreAvailable, VectorResolver previousId)
        {
            if (reasonMap.ReduceEditor())
            {
                childGenerator.EditPage(reasonMap.cancelCollection.outputMap, reasonMap.cancelCollection.lastUri, null);
                previousId.TestBookmark();
                while (reasonMap.GenerateAssistant(childGenerator, AssemblyTypePageScope.ToggleSolution(33376) != 0))
                {
                    OpenResource(childGenerator, propStoreAvailable, previousId);
                }
            }
        }

        internal void OpenResource(WindowManager reasonMap, AssistantSet childGenerator, VectorResolver propStoreAvailable)
        {
            // DeployBuilder is read once and reused for every entry. For each index the resolver
            // runs first and RebuildPackage second; both receive the entry's reasonMap and
            // childGenerator, and RebuildPackage also gets pathCollection and the entry's
            // propStoreAvailable. The loop test compares index against the OrderMenuItem count
            // through a constant.
            int builder = reasonMap.DeployBuilder;
            for (int count = reasonMap.OrderMenuItem(), index = AssemblyTypePageScope.ToggleSolution(33380); (index > count ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(33396); index += AssemblyTypePageScope.ToggleSolution(33392))
            {
                propStoreAvailable.ExtractContext(this.reasonMap, AssemblyTypePageScope.ToggleSolution(33384), reasonMap.userDataAvailable[index].reasonMap, builder, reasonMap.userDataAvailable[index].childGenerator);
                childGenerator.RebuildPackage(reasonMap.userDataAvailable[index].reasonMap, builder, reasonMap.userDataAvailable[index].childGenerator, this.reasonMap, AssemblyTypePageScope.ToggleSolution(33388), reasonMap.pathCollection, reasonMap.userDataAvailable[index].propStoreAvailable);
            }
        }
    }
}
