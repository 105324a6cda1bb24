/*
 * Wraps a keyed property store in a typed model, and keeps a list of such models in step with a
 * backing list. ResourceSerializer reads and writes double arrays as SolutionList entries under
 * SelectionLoader keys of its store. CopyLine picks a concrete subclass from a code held in that
 * store. PartitionStream builds one model per entry of a SolutionList, then writes inserts,
 * replacements, removals and clears back into that list so positions in both sequences line up.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public abstract class ResourceSerializer
    {
        /// <summary>
        /// The backing store: the properties below read and write through it via EditSymbol instead
        /// of keeping fields of their own.
        /// </summary>
        private AddinHelper lineAvailable;
        /// <summary>
        /// Wraps a store that already holds data, as CopyLine does, so nothing is written during
        /// construction.
        /// </summary>
        internal ResourceSerializer(AddinHelper lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceSerializer"/> class.
        /// </summary>
        public ResourceSerializer()
        {
            // Creates a new store of its own, unlike the internal constructor, which shares the
            // one passed in.
            lineAvailable = new AspectStack();
        }

        internal AddinHelper EditSymbol
        {
            get
            {
                return lineAvailable;
            }

            set
            {
                lineAvailable = value;
            }
        }

        internal int AttachNetwork
        {
            get
            {
                // The ReduceDialog length divided by a looked-up divisor, or a looked-up fallback
                // when no ReduceDialog is stored; integer division drops any remainder.
                return ReduceDialog != null ? ReduceDialog.Length / PaneManagerContextEditor.SaveLine(1631632) : PaneManagerContextEditor.SaveLine(1631628);
            }
        }

        internal virtual int AttachDrive
        {
            get
            {
                // Same scheme applied to JoinEmulator; virtual so FormCollection can replace some
                // results with lengths of its own arrays.
                return JoinEmulator != null ? JoinEmulator.Length / PaneManagerContextEditor.SaveLine(1631640) : PaneManagerContextEditor.SaveLine(1631636);
            }
        }

        public double[] ReduceDialog
        {
            get
            {
                double[] returnValue = null;

                // The as-cast yields null when the key is missing or holds an entry that is not a
                // SolutionList, and the getter then returns null.
                SolutionList dataTypeMember = EditSymbol[SelectionLoader.syncObjectCollection] as SolutionList;
                if (dataTypeMember != null)
                {
                    returnValue = dataTypeMember.SavePage();
                }

                return returnValue;
            }

            set
            {
                // Unlike JoinEmulator, this array cannot be cleared: null is rejected, and
                // FormCollection.ToggleDatabase reads its elements without a null check.
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100957));
                }

                EditSymbol[SelectionLoader.syncObjectCollection] = (OptionsConverter)new SolutionList(value);
            }
        }

        public double[] JoinEmulator
        {
            get
            {
                double[] returnValue = null;

                SolutionList dataTypeMember = EditSymbol[SelectionLoader.lastOutput] as SolutionList;
                if (dataTypeMember != null)
                {
                    returnValue = dataTypeMember.SavePage();
                }

                return returnValue;
            }

            set
            {
                if (value != null)
                {
                    EditSymbol[SelectionLoader.lastOutput] = (OptionsConverter)new SolutionList(value);
                }
                else
                {
                    // Storing null makes the getter return null, so AttachDrive falls back and
                    // FormCollection.ToggleDatabase skips its per-element clamp.
                    EditSymbol[SelectionLoader.lastOutput] = null;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ResourceSerializer CopyLine(AddinHelper lineAvailable)
        {
            ResourceSerializer loopBuffer = null;

            // The subclass code is read with a looked-up fallback for when it is absent; codes 0,
            // 2, 3 and 4 map to subclasses, and any other code, 1 included, leaves the result
            // null.
            int modeID = lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(181311), PaneManagerContextEditor.SaveLine(1631644));
            switch (modeID)
            {
                case 0:
                    loopBuffer = new CommandCollection(lineAvailable);
                    break;
                case 2:
                    loopBuffer = new FormCollection(lineAvailable);
                    break;
                case 3:
                    loopBuffer = new DomainAttribute(lineAvailable);
                    break;
                case 4:
                    loopBuffer = new AspectInvoker(lineAvailable);
                    break;
            }

            return loopBuffer;
        }

        internal virtual void EditConfig(SolutionOptions lineAvailable)
        {
        }

        /// <summary>
        /// Interpolates by the specified x.
        /// </summary>
        /// <param name="lineAvailable">The x.</param>
        /// <returns>System.Double.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual double[] ToggleDatabase(double[] lineAvailable)
        {
            // Base models have no mapping and return null, so callers must handle that.
            return null;
        }
    }

    public class PartitionStream : System.Collections.ObjectModel.Collection<ResourceSerializer>
    {
        private SolutionList lineAvailable;
        /// <summary>
        /// Builds one model per store entry in store order, resolving references through the
        /// store first; entries that resolve to neither are skipped.
        /// </summary>
        internal PartitionStream(SolutionList lineAvailable)
        {
            this.lineAvailable = lineAvailable;
            for (int dataProcessor = PaneManagerContextEditor.SaveLine(1631652); dataProcessor < lineAvailable.OpenQueue; dataProcessor += PaneManagerContextEditor.SaveLine(1631656))
            {
                AspectStack controlMember = lineAvailable[dataProcessor] as AspectStack;
                if (controlMember == null)
                {
                    AddinHelper expressionSyntax = lineAvailable.PublishPane(dataProcessor) as AddinHelper;
                    if (expressionSyntax != null)
                    {
                        controlMember = expressionSyntax.AttachSymbol();
                    }
                }

                if (controlMember != null)
                {
                    // base.InsertItem bypasses the override below, so entries that already live in
                    // the backing list are not inserted into it a second time.
                    ResourceSerializer debugAgent = ResourceSerializer.CopyLine(controlMember);
                    base.InsertItem(Count, debugAgent);
                }
            }
        }

        /// <summary>
        /// Performs an insert
        /// </summary>
        /// <param name="index">The item.</param>
        /// <param name="newItem">The new item.</param>
        protected override void InsertItem(int index, ResourceSerializer newItem)
        {
            base.InsertItem(index, newItem);
            // The item's store is added to the backing list at the same index only when
            // AttachBitmap's result for it equals a looked-up value; otherwise the backing list is
            // left unchanged.
            if (lineAvailable.AttachBitmap(newItem.EditSymbol) == PaneManagerContextEditor.SaveLine(1631648))
            {
                lineAvailable.AddAspect(index, newItem.EditSymbol);
            }
        }

        /// <summary>
        /// Performs a set.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newItem">The new item.</param>
        protected override void SetItem(int index, ResourceSerializer newItem)
        {
            base.SetItem(index, newItem);

            // Overwrites the backing entry at the same index, keeping the two sequences aligned.
            lineAvailable[index] = newItem.EditSymbol;
        }

        /// <summary>
        /// Performs a remove.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            // Captured first because after base.RemoveItem this index holds the next item; the
            // backing list is then trimmed by store value, not by index.
            ResourceSerializer removedItem = this[index];
            base.RemoveItem(index);
            lineAvailable.QuoteWindow(removedItem.EditSymbol);
        }

        /// <summary>
        /// Clears the collection.
        /// </summary> 
        protected override void ClearItems()
        {
            base.ClearItems();

            lineAvailable.DeployNode();
        }
    }
}
