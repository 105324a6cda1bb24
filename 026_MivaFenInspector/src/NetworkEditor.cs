/*
 * Keeps an ordered list of AssistantDictionary items, the last one added and an int position.
 * CleanEditor totals every item's DetachControl value. UncheckEmulator writes the items from
 * ReplaceConnection to DetachControl to a stream in two passes. The first pass, when currentNode
 * exceeds a constant, works out a spacing value that shares the leftover amount among items
 * flagged DeployProject. The second pass has each item write itself, with spacing emitted after it
 * where it applies, and ends by passing the negated running offset to
 * StreamOptions.BatchBuildDeployment.
 */
using System.IO;
namespace MivaFen.Inspector
{
    internal class NetworkEditor : BuilderHelper
    {
        protected System.Collections.Generic.List<AssistantDictionary> firstContainer;
        protected AssistantDictionary activeAddress;
        protected int userDataDisposed;
        /// <summary>
        /// The base receives null, and the position field starts from a constant.
        /// </summary>
        internal NetworkEditor() : base(null)
        {
            firstContainer = new System.Collections.Generic.List<AssistantDictionary>();
            activeAddress = null;
            userDataDisposed = PaneScopeAspectDesigner.HideSolution(1400633);
        }
        internal override double CleanEditor
        {
            get
            {
                double total = PaneScopeAspectDesigner.ReduceAspect(1400461);
                for (int index = PaneScopeAspectDesigner.HideSolution(1400469); index < firstContainer.Count; index += PaneScopeAspectDesigner.HideSolution(1400473))
                {
                    total += firstContainer[index].DetachControl();
                }
                return total;
            }
        }
        /// <summary>
        /// Start index of the range UncheckEmulator walks; the end comes from the inherited
        /// DetachControl.
        /// </summary>
        internal virtual int ReplaceConnection => PaneScopeAspectDesigner.HideSolution(1400477);
        internal virtual NetworkEditor Join()
        {
            return null;
        }
        internal virtual void ToggleResource(AssistantDictionary firstContainer)
        {
            this.firstContainer.Add(firstContainer);
        }
        internal override void UncheckEmulator(Stream firstContainer, byte[] activeAddress, byte[] userDataDisposed, double currentNode)
        {
            double spacing = PaneScopeAspectDesigner.ReduceAspect(1400529);
            int start = ReplaceConnection;
            int end = DetachControl;
            if (currentNode > PaneScopeAspectDesigner.ReduceAspect(1400537))
            {
                // count tallies DeployProject items, while width sums DetachControl of every item
                // whose IncreaseDatabase does not match the excluded constant.
                int count = PaneScopeAspectDesigner.HideSolution(1400545);
                double width = PaneScopeAspectDesigner.ReduceAspect(1400549);
                // Loops while the index-versus-end comparison equals a constant, stepping by a
                // constant.
                for (int index = start; (index > end ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1400569); index += PaneScopeAspectDesigner.HideSolution(1400565))
                {
                    if ((int)this.firstContainer[index].IncreaseDatabase != PaneScopeAspectDesigner.HideSolution(1400557))
                    {
                        if (this.firstContainer[index].DeployProject)
                        {
                            count += PaneScopeAspectDesigner.HideSolution(1400561);
                        }
                        width += this.firstContainer[index].DetachControl();
                    }
                }
                if (count > PaneScopeAspectDesigner.HideSolution(1400573))
                {
                    // Example: currentNode 100, width 70 and count 3 give spacing (100 - 70) / 3 =
                    // 10. currentNode is then reset so each item is written with the constant
                    // instead of the full amount.
                    spacing = (currentNode - width) / count;
                    currentNode = PaneScopeAspectDesigner.ReduceAspect(1400577);
                }
            }
            double offset = PaneScopeAspectDesigner.ReduceAspect(1400585);
            for (int index = start; (index > end ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1400621); index += PaneScopeAspectDesigner.HideSolution(1400617))
            {
                if ((int)this.firstContainer[index].IncreaseDatabase != PaneScopeAspectDesigner.HideSolution(1400593))
                {
                    // Items are written with the same exclusion test as the first pass, so both
                    // passes cover the same items.
                    this.firstContainer[index].CleanEditor(firstContainer, activeAddress, userDataDisposed, currentNode);
                    offset += this.firstContainer[index].DetachControl();
                    // DeployProject items add spacing only when it exceeds a constant; other items
                    // depend on a constant.
                    if (this.firstContainer[index].DeployProject ? spacing > PaneScopeAspectDesigner.ReduceAspect(1400597) : PaneScopeAspectDesigner.HideSolution(1400605) != 0)
                    {
                        StreamOptions.BatchBuildDeployment(firstContainer, spacing, PaneScopeAspectDesigner.ReduceAspect(1400609));
                        offset += spacing;
                    }
                }
            }
            // offset holds every written item's DetachControl plus each inserted spacing, so this
            // final call receives the total negated.
            StreamOptions.BatchBuildDeployment(firstContainer, -offset, PaneScopeAspectDesigner.ReduceAspect(1400625));
        }
    }
}
