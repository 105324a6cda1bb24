using System.Collections.Generic;
using System.Collections.ObjectModel;

using MivaFen.Core.Cos;

namespace MivaFen.Actions
{
    /// <summary>
    /// Represents a collection of <see cref="PdfAction" />.
    /// </summary>
    public class PdfActionCollection : Collection<PdfAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfActionCollection" /> class.
        /// </summary>
        public PdfActionCollection()
        {
            cosActions = new PdfCosArray();
        }

        /// <summary>
        /// The collection adopts the given array as its backing store, so insertions and removals
        /// are mirrored into the document's Next array.
        /// </summary>
        internal PdfActionCollection(PdfCosArray array, Dictionary<PdfCosDictionary, PdfAction> processedActions)
        {
            PdfAction action = null;
            this.cosActions = array;

            for (int i = 0; i < array.Length; i++)
            {
                PdfCosDictionary cosAction = array[i] as PdfCosDictionary;

                // Entries that are not dictionaries are skipped, so indices in this collection can
                // fall behind indices in the array.
                if (cosAction != null)
                {
                    // Dictionaries already met in this chain reuse their existing action, which
                    // keeps cyclic or shared Next references from being built twice.
                    if (processedActions.ContainsKey(cosAction))
                    {
                        action = processedActions[cosAction];
                    }
                    else
                    {
                        action = PdfAction.CreateAction(cosAction, processedActions);
                    }

                    // The base insert is called to bypass the override, because the dictionary is
                    // already present in the array.
                    base.InsertItem(Count, action);
                }
            }
        }

        internal PdfCosArray CosActions
        {
            get
            {
                return cosActions;
            }
        }

        private PdfCosArray cosActions;

        /// <summary>
        /// Inserts an action into the collection at the specified index. 
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="newAction" /> should be inserted.</param>
        /// <param name="newAction">The <see cref="T:PdfAction" /> to insert.</param>
        protected override void InsertItem(int index, PdfAction newAction)
        {
            base.InsertItem(index, newAction);

            // The dictionary is added only if absent, so one action can appear twice in the
            // collection but only once in the array.
            if (cosActions.IndexOf(newAction.CosAction) == -1)
            {
                cosActions.Insert(index, newAction.CosAction);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="action">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, PdfAction action)
        {
            PdfCosDictionary oldCosAction = this[index].CosAction;
            base.SetItem(index, action);

            int cosIndex = cosActions.IndexOf(oldCosAction);
            if (cosIndex != -1)
            {
                cosActions.Remove(oldCosAction);
                if (cosActions.IndexOf(action.CosAction) == -1)
                {
                    cosActions.Insert(cosIndex, action.CosAction);
                }
            }
        }

        /// <summary>
        /// Removes the element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The dictionary is fetched before removal, since the index is no longer valid
            // afterwards; the first matching array entry is the one removed.
            PdfCosDictionary cosAction = this[index].CosAction;
            base.RemoveItem(index);
            cosActions.Remove(cosAction);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            cosActions.Clear();
        }
    }
}
