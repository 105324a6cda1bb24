/*
 * Keeps a list of ActivityStack items in step with a singly linked chain of QueueType
 * dictionaries. The owner's dictionary holds the first node under the firstCategory key, and each
 * node points to the next one under the generator key. The constructor reads an existing chain
 * into the list. Every later insert, replace or remove then rewires those keys so that walking the
 * chain gives the list's order. Publish links a newly placed item to its neighbours, and the
 * private ReduceAspect finds a node's predecessor by walking the chain from the owner.
 */
using System;
using System.Collections.ObjectModel;



namespace MivaFen.Inspector
{
    public class ActionDesigner : Collection<ActivityStack>
    {
        /// <summary>
        /// The stack whose dictionary holds the chain's head entry; items carry it as their
        /// FormatPackage while they sit in the list.
        /// </summary>
        private ActivityStack owner;
        private ComponentService service;

        internal ActionDesigner(ActivityStack owner)
        {
            this.owner = owner;
            int y = PaneScopeAspectDesigner.HideSolution(1073958);

            // Create all collection items.
            QueueType qd = owner.ReduceAspect[SolutionEventArgs.firstCategory] as QueueType;
            // Follows generator links from the head, so the list's order matches the chain's
            // order.
            while (qd != null)
            {
                ActivityStack c = new ActivityStack(qd);
                // Calls base.InsertItem directly so the override and Publish do not run: the chain
                // already has these links and must not be rewritten while it is being read.
                base.InsertItem(y, c);
                y += PaneScopeAspectDesigner.HideSolution(1073962);

                qd = qd[SolutionEventArgs.generator] as QueueType;
            }
        }

        #region Properties (2)

        public ActivityStack HideSolution
        {
            get {
                return owner;
            }
        }

        internal ComponentService OrderPackage
        {
            get {
                return service;
            }

            set {
                service = value;
            }
        }

        #endregion

        protected override void InsertItem(int index, ActivityStack newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(48982));
            }
            
            // The base insert comes first so that Count and Items already include the new item
            // when Publish picks its neighbours.
            base.InsertItem(index, newItem);
            newItem.FormatPackage = owner;
            
            Publish(index, newItem);
        }

        protected override void SetItem(int index, ActivityStack newItem)
        {
            if (newItem == null)
            {
                throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(48982));
            }

            
            // The replaced item is cut out on both sides before the new one goes in: its
            // predecessor's link and its own link are cleared, so the old node no longer points
            // into the chain.
            ActivityStack prev = this.Items[index];
            QueueType prevAct = ReduceAspect(prev.ReduceAspect);
            if (prevAct != null)
            {
                prevAct[SolutionEventArgs.generator] = null;
            }

            prev.ReduceAspect[SolutionEventArgs.generator] = null;
            prev.FormatPackage = null;
            
            base.SetItem(index, newItem);
            newItem.FormatPackage = owner;
            
            Publish(index, newItem);
        }

        protected override void RemoveItem(int index)
        {
            ActivityStack item = this.Items[index];
            base.RemoveItem(index);
            
            // The predecessor is found by walking the stored links rather than Items, so the
            // search still works after base.RemoveItem has dropped the item from the list.
            QueueType iact = ReduceAspect(item.ReduceAspect);
            if (iact != null)
            {
                iact[SolutionEventArgs.generator] = null;
            }
            
            QueueType curAct = item.ReduceAspect[SolutionEventArgs.generator] as QueueType;
            if ((iact == null ? PaneScopeAspectDesigner.HideSolution(1073902) : (curAct != null ? 1 : 0)) != 0)
            {
                // Bridges the gap by pointing the predecessor at the removed node's successor.
                iact[SolutionEventArgs.generator] = curAct;
            }
            
            item.ReduceAspect[SolutionEventArgs.generator] = null;
            
            // Removing at the head position also moves the owner's head entry to the new first
            // item, or leaves it null when the count check fails.
            if (index == PaneScopeAspectDesigner.HideSolution(1073906))
            {
                this.owner.ReduceAspect[SolutionEventArgs.firstCategory] = null;
                if (this.Count > PaneScopeAspectDesigner.HideSolution(1073910))
                {
                    this.owner.ReduceAspect[SolutionEventArgs.firstCategory] = Items[PaneScopeAspectDesigner.HideSolution(1073914)].ReduceAspect;
                }
            }
            
            item.FormatPackage = null;
        }

        protected override void ClearItems()
        {
            // The head is dropped first so that the owner no longer reaches any node, and each
            // item's CleanEditor is emptied before the list itself is cleared.
            this.owner.ReduceAspect[SolutionEventArgs.firstCategory] = null;
            foreach (ActivityStack item in this.Items)
            {
                item.CleanEditor.Clear();
            }
            base.ClearItems();
        }

        #region Methods (2)

        // Private Methods (2) 

        private void Publish(int index, ActivityStack item)
        {
            // The first branch handles the head: the item links onward to another list item and
            // becomes the owner's head entry. The second handles the tail, which ends the chain
            // and is linked from its predecessor. Any other position is spliced between both
            // neighbours.
            if (index == PaneScopeAspectDesigner.HideSolution(1073918))
            {
                if (Count > PaneScopeAspectDesigner.HideSolution(1073922))
                {
                    item.ReduceAspect[SolutionEventArgs.generator] = Items[PaneScopeAspectDesigner.HideSolution(1073926)].ReduceAspect;
                }

                this.owner.ReduceAspect[SolutionEventArgs.firstCategory] = item.ReduceAspect;
            }
            else if (index == Count - PaneScopeAspectDesigner.HideSolution(1073930))
            {
                item.ReduceAspect[SolutionEventArgs.generator] = null;
                if (Count > PaneScopeAspectDesigner.HideSolution(1073934))
                {
                    Items[index - PaneScopeAspectDesigner.HideSolution(1073938)].ReduceAspect[SolutionEventArgs.generator] = item.ReduceAspect;
                }
            }
            else
            {
                Items[index - PaneScopeAspectDesigner.HideSolution(1073942)].ReduceAspect[SolutionEventArgs.generator] = item.ReduceAspect;
                item.ReduceAspect[SolutionEventArgs.generator] = Items[index + PaneScopeAspectDesigner.HideSolution(1073946)].ReduceAspect;
            }
        }

        /// <summary>
        /// Returns the node visited just before the walk from the head stops at target, which
        /// callers use as target's predecessor; it is null when the walk stops at the first node.
        /// </summary>
        private QueueType ReduceAspect(QueueType target)
        {
            QueueType previous = null;
            QueueType current = this.owner.ReduceAspect[SolutionEventArgs.firstCategory] as QueueType;
            while ((current == null ? PaneScopeAspectDesigner.HideSolution(1073954) : ((((object)current == (object)target) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1073950) ? 1 : 0)) != 0)
            {
                previous = current;
                current = current[SolutionEventArgs.generator] as QueueType;
            }
            return previous;
        }

        #endregion
    }
}
