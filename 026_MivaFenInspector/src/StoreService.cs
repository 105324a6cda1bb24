/*
 * A Collection<string> whose items are mirrored, index for index, into a backing store: a
 * SolutionList, or a single DriveLoader when built from one item. The collection holds trimmed
 * text while the backing holds each item prefixed and encoded with VectorAttribute.AttachDrive.
 * The override hooks check the item, switch a single-item backing to a list first, then update the
 * collection and the backing at the same index so the two stay aligned. SaveLine exposes whichever
 * backing exists.
 */
namespace MivaFen.Inspector
{
    using System;

    public class StoreService : System.Collections.ObjectModel.Collection<String>
    {
        private SolutionList dictionary;
        private DriveLoader singleItem;

        /// <summary>
        /// Initializes a new instance of the StoreService class.
        /// </summary>
        public StoreService()
        {
            this.dictionary = new SolutionList();
        }

        internal StoreService(SolutionList dictionary)
        {
            this.dictionary = dictionary;
            // Fills the collection through base.InsertItem directly, bypassing the override so
            // nothing is written back into the list; items that are not DriveLoader values become
            // null entries.
            for (int i = PaneManagerContextEditor.SaveLine(1074151); i < dictionary.OpenQueue; i += PaneManagerContextEditor.SaveLine(1074155))
            {
                DriveLoader ai = dictionary[i] as DriveLoader;
                if (ai != null)
                {
                    base.InsertItem(i, ai.AddMethod);
                }
                else
                {
                    base.InsertItem(i, null);
                }
            }
        }

        internal StoreService(DriveLoader dictionary)
        {
            // Only this constructor leaves the list null; the first edit through an override turns
            // the single item into a one-item list.
            this.singleItem = dictionary;
            base.InsertItem(PaneManagerContextEditor.SaveLine(1074159), dictionary.AddMethod);
        }

        internal OptionsConverter SaveLine
        {
            get
            {
                return this.dictionary ?? (OptionsConverter)this.singleItem;
            }
        }


        /// <summary>
        /// Inserts an element into the Collection at the specified index.
        /// </summary>
        protected override void InsertItem(int index, String newItem)
        {
            // Null or empty items throw ArgumentNullException; whitespace-only text passes this
            // check and is trimmed to an empty string.
            if (String.IsNullOrEmpty(newItem))
            {
                throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49771));
            }
            // With no list, a present single item is moved into a new list; with a list, a
            // configured flag decides whether it is replaced by a fresh one seeded from
            // singleItem.
            if (this.dictionary != null ? PaneManagerContextEditor.SaveLine(1074131) != 0 : this.singleItem != null)
            {
                this.dictionary = new SolutionList();
                this.dictionary.ExtractOutline(this.singleItem);
                this.singleItem = null;
            }

            newItem = newItem.Trim();
            // The collection gets the trimmed text before the prefix and encoding are applied;
            // only the backing list holds the encoded form.
            base.InsertItem(index, newItem);
            if ((newItem.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074135))
            {
                newItem = IconConverterContextEditor.NavigateXmlFile(1671) + newItem;
            }

            newItem = VectorAttribute.AttachDrive(newItem, PaneManagerContextEditor.SaveLine(1074139) != 0);

            this.dictionary.AddAspect(index, new DriveLoader(newItem));
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        protected override void SetItem(int index, String newItem)
        {
            if (String.IsNullOrEmpty(newItem))
            {
                throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(49771));
            }

            this.PromoteSingleItem();
            newItem = newItem.Trim();
            base.SetItem(index, newItem);
            if ((newItem.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1074143))
            {
                newItem = IconConverterContextEditor.NavigateXmlFile(1671) + newItem;
            }

            newItem = VectorAttribute.AttachDrive(newItem, PaneManagerContextEditor.SaveLine(1074147) != 0);

            // This goes straight to the array; a single backing name has already been promoted
            // above.
            this.dictionary[index]= new DriveLoader(newItem);
        }

        /// <summary>
        /// Removes the element at the specified index of the Collection.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            this.PromoteSingleItem();
            // Collection and list are cut at the same index, so removing index 1 of three items
            // leaves two in each, still aligned.
            base.RemoveItem(index);
            this.dictionary.TestSelection(index);
        }

        /// <summary>
        /// Removes all elements from the Collection.
        /// </summary>
        protected override void ClearItems()
        {
            this.PromoteSingleItem();
            base.ClearItems();
            // After promotion the list exists, so both sides are emptied together.
            this.dictionary.DeployNode();
        }

        /// <summary>
        /// Turns the single DriveLoader into a one-item SolutionList and drops the single
        /// reference; does nothing when a list already exists.
        /// </summary>
        private void PromoteSingleItem()
        {
            if (this.dictionary == null)
            {
                this.dictionary = new SolutionList();
                this.dictionary.ExtractOutline(this.singleItem);
                this.singleItem = null;
            }
        }


    }
}
