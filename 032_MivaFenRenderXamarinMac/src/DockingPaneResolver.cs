/*
 * Holds an ordered list of PackageTree items whose neighbouring pairs are tested with
 * ToggleDockingPane; items are appended or swapped in at the end, then TestCommand drops items
 * until the tests pass.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class DockingPaneResolver
    {
        internal System.Collections.Generic.List<PackageTree> variableID;

        internal DockingPaneResolver()
        {
            this.variableID = new System.Collections.Generic.List<PackageTree>();
        }

        /// <summary>
        /// With [A,B], if A.ToggleDockingPane(B) fails, B is dropped before appending, giving
        /// [A,new].
        /// </summary>
        internal void ExtractTreeNode(PackageTree variableID)
        {
            int count = this.variableID.Count;
            if (count > 1)
            {
                if (!this.variableID[count - 2].ToggleDockingPane(this.variableID[count - 1]))
                {
                    this.variableID.RemoveAt(count - 1);
                }
            }

            this.variableID.Add(variableID);
        }

        /// <summary>
        /// Replaces the last item; appends only when the list is empty.
        /// </summary>
        internal void RemoveXmlFile(PackageTree variableID)
        {
            if (this.variableID.Count > 0)
            {
                this.variableID[this.variableID.Count - 1] = variableID;
                return;
            }

            this.variableID.Add(variableID);
        }

        internal void TestCommand(bool variableID)
        {
            int count = this.variableID.Count;
            while (count > 1)
            {
                if (this.variableID[count - 2].ToggleDockingPane(this.variableID[count - 1]))
                {
                    break;
                }

                // Drops the second-to-last item instead: [A,B,C] with B failing against C becomes
                // [A,C], then A is tested against C.
                PackageTree last = this.variableID[count - 1];
                this.variableID.RemoveAt(count - 1);
                count = this.variableID.Count;
                this.variableID[count - 1] = last;
            }

            // Also tests the last item against the first, dropping failing last items until one
            // passes or only one remains.
            if (variableID)
            {
                while (count > 1)
                {
                    if (this.variableID[count - 1].ToggleDockingPane(this.variableID[0]))
                    {
                        break;
                    }

                    this.variableID.RemoveAt(count - 1);
                    count = this.variableID.Count;
                }
            }
        }
    }
}
