namespace MivaFen.Graphics.OptionalContent
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.CompilerServices;
    using MivaFen.Core.Cos;

    /// <summary>
    /// Represents optional content group collection.
    /// </summary>
    public class PdfOptionalContentGroupCollection : Collection<PdfOptionalContentGroup>
    {
        /// <summary>
        /// Insertion is blocked by default. Internal code turns the flag on around its own
        /// additions, so the public API cannot add, replace or remove groups.
        /// </summary>
        private bool itemInsertionAllowed;
        private Dictionary<string, PdfOptionalContentGroup> keyedGroups;

        internal PdfOptionalContentGroupCollection()
        {
            this.itemInsertionAllowed = false;
            this.keyedGroups = new Dictionary<string, PdfOptionalContentGroup>();
        }

        internal bool ItemInsertionAllowed
        {
            get
            {
                return this.itemInsertionAllowed;
            }

            set
            {
                this.itemInsertionAllowed = value;
            }
        }

        [IndexerName("KeyedGroup")]
        internal PdfOptionalContentGroup this[string ocgCosName]
        {
            // Returns null for an unknown name instead of throwing.
            get
            {
                PdfOptionalContentGroup group = null;
                this.keyedGroups.TryGetValue(ocgCosName, out group);
                return group;
            }
        }

        /// <summary>
        /// Add runs first and throws unless insertion is allowed, so the name key is recorded only
        /// for a group that was actually added.
        /// </summary>
        internal void AddKeyedOptionalContentGroup(string ocgCosName, PdfOptionalContentGroup group)
        {
            this.Add(group);
            this.keyedGroups[ocgCosName] = group;
        }

        /// <summary>
        /// Inserts an element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The index at which to insert the item.</param>
        /// <param name="item">The item to insert.</param>
        protected override void InsertItem(int index, PdfOptionalContentGroup item)
        {
            if (!this.itemInsertionAllowed)
            {
                throw new System.NotSupportedException("Optional content groups cannot be inserted in the collection.");
            }

            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, PdfOptionalContentGroup item)
        {
            if (!this.itemInsertionAllowed)
            {
                throw new System.NotSupportedException("Optional content groups cannot be inserted in the collection.");
            }

            base.SetItem(index, item);
        }

        /// <summary>
        /// Clears collection.
        /// </summary>
        protected override void ClearItems()
        {
            throw new System.NotSupportedException("Optional content groups cannot be removed.");
        }

        /// <summary>
        /// Removes an element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The index of the item that should be removed.</param>
        protected override void RemoveItem(int index)
        {
            throw new System.NotSupportedException("Optional content groups cannot be removed.");
        }
    }
}
