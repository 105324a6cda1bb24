/*
 * Holds a list of FormEditor items with a few flags and an AddinHelper, and derives layout figures
 * from them. Three properties walk the list and fold the items' BuildFile and GenerateForm values
 * by maximum and their QuoteReference values by sum. RemoveEmulator combines that sum with the
 * AddinHelper's values to turn a given amount into a result. ClearDomain merges neighbouring items
 * that accept each other. FormatPackage trims trailing characters from text items at the end and
 * removes those left empty. The list is created once in the constructor and shared through
 * UncheckEmulator and ReplaceConnection.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal class ComponentType
    {
        #region Fields
        /// <summary>
        /// The item list that every aggregate and edit method here reads or changes; DetachControl
        /// appends to it.
        /// </summary>
        protected NetworkStream firstContainer;
        private bool activeAddress;
        private bool userDataDisposed;
        private bool currentNode;
        private AddinHelper addressSet;
        private double queryHeader;
        private double addressMap;
        protected TreeNodeEventArgs timer;
        protected int managerInstance;
        #endregion

        #region Constructor
        internal ComponentType()
        {
            this.firstContainer = new NetworkStream();
            // managerInstance comes from HideSolution, and timer starts null until something
            // assigns it.
            this.managerInstance = PaneScopeAspectDesigner.HideSolution(1619749);
            this.timer = null;
        }
        #endregion

        #region Properties.Internal
        internal NetworkStream UncheckEmulator
        {
            get
            {
                return this.firstContainer;
            }
        }

        internal double IncreaseDatabase
        {
            get
            {
                // Starts from a ReduceAspect seed and keeps the larger value at each visited item,
                // so when the loop visits no item the seed itself is returned.
                double maximum = PaneScopeAspectDesigner.ReduceAspect(1619592);

                for (int i = PaneScopeAspectDesigner.HideSolution(1619600); i < this.firstContainer.Count; i = i + PaneScopeAspectDesigner.HideSolution(1619604))
                {
                    maximum = System.Math.Max(maximum, this.firstContainer[i].BuildFile);
                }

                return maximum;
            }
        }

        internal double DeployProject
        {
            get
            {
                // Same fold as IncreaseDatabase, but over GenerateForm.
                double maximum = PaneScopeAspectDesigner.ReduceAspect(1619608);

                for (int i = PaneScopeAspectDesigner.HideSolution(1619616); i < this.firstContainer.Count; i = i + PaneScopeAspectDesigner.HideSolution(1619620))
                {
                    maximum = System.Math.Max(maximum, this.firstContainer[i].GenerateForm);
                }

                return maximum;
            }
        }

        internal double InsertBookmark
        {
            get
            {
                // Running total of the visited items' QuoteReference values on top of a seed;
                // RemoveEmulator subtracts this total from the available amount.
                double total = PaneScopeAspectDesigner.ReduceAspect(1619624);

                for (int i = PaneScopeAspectDesigner.HideSolution(1619632); i < this.firstContainer.Count; i = i + PaneScopeAspectDesigner.HideSolution(1619636))
                {
                    total = total + this.firstContainer[i].QuoteReference;
                }

                return total;
            }
        }

        internal bool BuildFile
        {
            get
            {
                return this.activeAddress;
            }

            set
            {
                this.activeAddress = value;
            }
        }

        internal bool GenerateForm
        {
            get
            {
                return this.userDataDisposed;
            }

            set
            {
                this.userDataDisposed = value;
            }
        }

        internal bool QuoteReference
        {
            get
            {
                return this.currentNode;
            }

            set
            {
                this.currentNode = value;
            }
        }

        internal AddinHelper EnablePage
        {
            get
            {
                return this.addressSet;
            }

            set
            {
                this.addressSet = value;
            }
        }

        internal double PrintNetwork
        {
            get
            {
                return this.queryHeader;
            }

            set
            {
                this.queryHeader = value;
            }
        }

        internal double CopyConfig
        {
            get
            {
                return this.addressMap;
            }

            set
            {
                this.addressMap = value;
            }
        }
        #endregion

        #region Methods.Internal
        /// <summary>
        /// Virtual, so a subclass can hand out a different list; this one returns the field that
        /// the aggregates read.
        /// </summary>
        internal virtual NetworkStream ReplaceConnection()
        {
            return this.firstContainer;
        }

        /// <summary>
        /// EnablePage must be set, because it is dereferenced without a check. Example, assuming
        /// FreeCommand is set, GenerateForm is false and neither ClearDomain adjustment applies:
        /// activeAddress 100, Allocate 10, NavigateDevice 5 and a FreeCommand width of 5 give
        /// available 80 and result 15. With InsertBookmark 30 the leftover is 50. The second mode
        /// adds all of it for 65, and the first adds 50 divided by a ReduceAspect factor.
        /// </summary>
        internal static double RemoveEmulator(ComponentType firstContainer, double activeAddress)
        {
            // The FreeCommand width counts as extra only while GenerateForm is false; otherwise a
            // ReduceAspect constant stands in.
            double extra = firstContainer.EnablePage.FreeCommand != null && firstContainer.GenerateForm == false ? firstContainer.EnablePage.FreeCommand.QuoteReference : PaneScopeAspectDesigner.ReduceAspect(1619640);
            double available = activeAddress - firstContainer.EnablePage.Allocate - firstContainer.EnablePage.NavigateDevice - extra;
            double result = firstContainer.EnablePage.Allocate + extra;

            // When GenerateForm is false a HideSolution constant alone decides. Otherwise
            // ClearDomain is compared with a ReduceAspect threshold, and that comparison decides
            // whether ClearDomain is added.
            if (firstContainer.GenerateForm == false ? PaneScopeAspectDesigner.HideSolution(1619660) != 0 : (firstContainer.EnablePage.ClearDomain >= PaneScopeAspectDesigner.ReduceAspect(1619648) ? 0 : 1) == PaneScopeAspectDesigner.HideSolution(1619656))
            {
                result = result + firstContainer.EnablePage.ClearDomain;
            }

            // Mirror of the previous test: when GenerateForm is true a constant decides, otherwise
            // ClearDomain is subtracted when it lies below a threshold.
            if (firstContainer.GenerateForm == true ? PaneScopeAspectDesigner.HideSolution(1619672) != 0 : firstContainer.EnablePage.ClearDomain < PaneScopeAspectDesigner.ReduceAspect(1619664))
            {
                result = result - firstContainer.EnablePage.ClearDomain;
            }

            // The mode is read by truncating the double QuoteReference to int. Codes matching
            // neither constant leave the result without any leftover share.
            if ((int)firstContainer.EnablePage.QuoteReference == PaneScopeAspectDesigner.HideSolution(1619676))
            {
                result = result + (available - firstContainer.InsertBookmark) / PaneScopeAspectDesigner.ReduceAspect(1619680);
            }
            else if ((int)firstContainer.EnablePage.QuoteReference == PaneScopeAspectDesigner.HideSolution(1619688))
            {
                result = result + available - firstContainer.InsertBookmark;
            }

            return result;
        }

        internal virtual void DetachControl(FormEditor firstContainer)
        {
            this.firstContainer.Add(firstContainer);
        }

        /// <summary>
        /// Both indices and the stop test come from HideSolution. On a merge, j is not advanced,
        /// because RemoveAt shifts the next item into slot j. Otherwise i moves on and j is placed
        /// relative to the new i. RemoveEmulator must run before RemoveAt, since afterwards slot j
        /// already holds a different item.
        /// </summary>
        internal void ClearDomain()
        {
            int i = PaneScopeAspectDesigner.HideSolution(1619692);
            int j = PaneScopeAspectDesigner.HideSolution(1619696);

            while (true)
            {
                if ((j < this.firstContainer.Count ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1619700))
                {
                    return;
                }

                if (this.firstContainer[i].CopyConfig(this.firstContainer[j]))
                {
                    this.firstContainer[i].RemoveEmulator(this.firstContainer[j]);
                    this.firstContainer.RemoveAt(j);
                }
                else
                {
                    i = i + PaneScopeAspectDesigner.HideSolution(1619704);
                    j = i + PaneScopeAspectDesigner.HideSolution(1619708);
                }
            }
        }

        internal virtual void FormatPackage()
        {
            // Walks backward from the end, so a RemoveAt never shifts an index the loop has still
            // to visit.
            for (int i = this.firstContainer.Count - PaneScopeAspectDesigner.HideSolution(1619716); (i < PaneScopeAspectDesigner.HideSolution(1619741) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1619745); i = i - PaneScopeAspectDesigner.HideSolution(1619737))
            {
                // Items that are not TreeNodeEventArgs are skipped, and the walk continues past
                // them.
                TreeNodeEventArgs stub = this.firstContainer[i] as TreeNodeEventArgs;
                if (stub != null)
                {
                    // The trim characters are filled by SplitBookmark from a numeric key into an
                    // array whose length HideSolution gives.
                    char[] trimChars = new char[PaneScopeAspectDesigner.HideSolution(1619720)];
                    PaneScopeAspectDesigner.SplitBookmark(trimChars, 1619724);
                    stub.ListConfig(trimChars);
                    // A text item emptied by trimming is dropped only above an index threshold, so
                    // an item at or below it stays even when empty. The first item that keeps text
                    // ends the walk.
                    if (stub.GenerateResource == "")
                    {
                        if (i > PaneScopeAspectDesigner.HideSolution(1619733))
                        {
                            this.firstContainer.RemoveAt(i);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Virtual factory: it returns a new empty instance rather than a copy, and subclasses can
        /// return their own type.
        /// </summary>
        internal virtual ComponentType CleanEditor()
        {
            return new ComponentType();
        }
        #endregion
    }
}
