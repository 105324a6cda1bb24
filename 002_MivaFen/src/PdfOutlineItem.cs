/*
 * Maps an outline tree onto PDF outline dictionaries. Each PdfOutlineItem wraps one dictionary and
 * exposes its /Title, /C, /F, /Count, /A and /Dest entries; setting an action or a destination
 * clears the other. Each item owns a PdfOutlineItemCollection of children. The collection with a
 * null owner stands for the top level and works on the catalog's /Outlines dictionary through its
 * document. Every change to a collection rewires the /Prev, /Next and /Parent links of the
 * affected dictionaries and the parent's /First, /Last and /Count, so the dictionaries form a
 * doubly linked chain in list order.
 */
using System.Collections.ObjectModel;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen
{
    public class PdfOutlineItem
    {
        /// <summary>
        /// A new item starts with /Count 0, which reads as expanded.
        /// </summary>
        public PdfOutlineItem()
            : this((PdfCosDictionary)new PdfCosDictionaryContainer())
        {
            this.cosDictionary[PdfNames.Count] = new PdfCosNumber(0);
        }
        /// <summary>
        /// Rebuilds the action and destination objects from an existing dictionary; the child
        /// collection starts empty here.
        /// </summary>
        internal PdfOutlineItem(PdfCosDictionary outlineDictionary)
        {
            this.items = new PdfOutlineItemCollection(this);
            this.cosDictionary = outlineDictionary;

            if (outlineDictionary[PdfNames.A] != null)
            {
                this.action = PdfAction.CreateAction(outlineDictionary[PdfNames.A] as PdfCosDictionary);
            }

            if (outlineDictionary[PdfNames.Dest] != null)
            {
                PdfCosArray destination = outlineDictionary[PdfNames.Dest] as PdfCosArray;
                if (destination != null)
                {
                    // An array whose first element is a number targets a page by number; any other
                    // first element is taken as a direct page destination.
                    if (destination[0] is PdfCosNumber)
                    {
                        this.destination = new PdfPageNumberDestination(destination);
                    }
                    else
                    {
                        this.destination = new PdfPageDirectDestination(destination);
                    }
                }
                else
                {
                    // A string /Dest and a name /Dest both become a named destination; the name's
                    // value is copied into a new string.
                    PdfCosString destinationName = outlineDictionary[PdfNames.Dest] as PdfCosString;
                    if (destinationName != null)
                    {
                        this.destination = new PdfNamedDestination();
                        ((PdfNamedDestination)this.destination).NameObject = destinationName;
                    }
                    else
                    {
                        PdfCosName destinationNameAlternative = outlineDictionary[PdfNames.Dest] as PdfCosName;
                        if (destinationNameAlternative != null)
                        {
                            this.destination = new PdfNamedDestination();
                            ((PdfNamedDestination)this.destination).NameObject = new PdfCosString(destinationNameAlternative.Value);
                        }
                    }
                }
            }
        }

        internal PdfCosDictionary OutlineDictionary
        {
            get
            {
                return this.cosDictionary;
            }
            set
            {
                this.cosDictionary = value;
            }
        }

        public PdfCosDictionary CosDictionary
        {
            get
            {
                return this.cosDictionary;
            }
        }

        public string Title
        {
            get
            {
                // Returns null when /Title is absent.
                return this.cosDictionary.GetKeyValueAsString("/Title", null);
            }
            set
            {
                if (value == null)
                {
                    this.cosDictionary[PdfNames.Title] = null;
                }
                else
                {
                    this.cosDictionary[PdfNames.Title] = new PdfCosString(value);
                }
            }
        }
        public PdfOutlineItem Parent
        {
            get
            {
                return this.parent;
            }
            internal set
            {
                // Only a real change touches /Parent, which gets the parent's dictionary or null.
                if (value != this.parent)
                {
                    this.parent = value;
                    if (this.parent != null)
                    {
                        this.cosDictionary[PdfNames.Parent] = this.parent.OutlineDictionary;
                    }
                    else
                    {
                        this.cosDictionary[PdfNames.Parent] = null;
                    }
                }
            }
        }
        public PdfOutlineItemCollection Items
        {
            get
            {
                return this.items;
            }
        }
        public PdfRgbColor Color
        {
            get
            {
                PdfCosArray color = this.cosDictionary[PdfNames.C] as PdfCosArray;
                if (color != null)
                {
                    // Only a three-component /C is read. Each 0..1 component is scaled to a byte
                    // with rounding, so 0.5 gives 127.5 + 0.5, truncated to 128. Any other shape
                    // reads as black.
                    if (color.Length == 3)
                    {
                        double[] c = color.ToDoubleArray();
                        return new PdfRgbColor((byte)((255.0 * c[0]) + 0.5),
                            (byte)((255.0 * c[1]) + 0.5),
                            (byte)((255.0 * c[2]) + 0.5));
                    }
                }
                return new PdfRgbColor(0, 0, 0);
            }
            set
            {
                if (value != null)
                {
                    this.cosDictionary[PdfNames.C] =
                        new PdfCosArray(value.Components);
                }
                else
                {
                    this.cosDictionary[PdfNames.C] = null;
                }
            }
        }
        public PdfOutlineItemVisualStyle VisualStyle
        {
            get
            {
                // A stored value above 3 reads as 0.
                int style = this.cosDictionary.GetKeyValueAsInteger("/F", 0);
                if (style > 3)
                {
                    style = 0;
                }
                return (PdfOutlineItemVisualStyle)style;
            }
            set
            {
                // Writes only when the style changes; a value outside 0..3 is stored as 0.
                if (value != this.VisualStyle)
                {
                    int n = (int)value;
                    if ((n < 0) || (n > 3))
                    {
                        n = 0;
                    }
                    this.cosDictionary[PdfNames.F] = new PdfCosNumber(n);
                }
            }
        }
        public PdfAction Action
        {
            get
            {
                return this.action;
            }
            set
            {
                if (this.action != value)
                {
                    this.action = value;
                    if (this.action == null)
                    {
                        this.cosDictionary[PdfNames.A] = null;
                    }
                    else
                    {
                        // Setting an action clears the destination, both in the dictionary and in
                        // the field, so the item keeps only one target.
                        this.cosDictionary[PdfNames.A] = this.action.CosAction;
                        this.cosDictionary[PdfNames.Dest] = null;
                        this.destination = null;
                    }
                }
            }
        }
        public PdfDestination Destination
        {
            get
            {
                return this.destination;
            }
            set
            {
                if (this.destination != value)
                {
                    this.destination = value;
                    if (this.destination == null)
                    {
                        this.cosDictionary[PdfNames.Dest] = null;
                    }
                    else
                    {
                        // A named destination is stored as its name string and any other
                        // destination as its array; /A and the cached action are then cleared.
                        PdfNamedDestination named = value as PdfNamedDestination;
                        if (named != null)
                        {
                            this.cosDictionary[PdfNames.Dest] = named.NameObject;
                        }
                        else
                        {
                            this.cosDictionary[PdfNames.Dest] = this.destination.CosArray;
                        }
                        this.cosDictionary[PdfNames.A] = null;
                        this.action = null;
                    }
                }
            }
        }
        public bool Expanded
        {
            get
            {
                // A negative /Count means closed; zero or positive means expanded.
                return (this.Count >= 0);
            }
            set
            {
                if (value != this.Expanded)
                {
                    // Toggling negates /Count: 4 becomes -4. With /Count 0 the negation is still
                    // 0, so the item keeps reading as expanded.
                    this.Count = -(this.Count);
                }
            }
        }
        /// <summary>
        /// Signed /Count of this item's dictionary, read as 0 when absent and written only when it
        /// changes.
        /// </summary>
        internal int Count
        {
            get
            {
                return this.cosDictionary.GetKeyValueAsInteger("/Count", 0);
            }
            set
            {
                if (value != this.Count)
                {
                    this.cosDictionary[PdfNames.Count] = new PdfCosNumber(value);
                }
            }
        }

        public override string ToString()
        {
            // Returns null when the item has no title.
            return this.Title;
        }

        /// <summary>
        /// The wrapped outline dictionary; every property reads and writes it directly.
        /// </summary>
        private PdfCosDictionary cosDictionary;
        private PdfOutlineItem parent;
        private PdfOutlineItemCollection items;
        /// <summary>
        /// Cached objects that the Action and Destination setters keep in step with /A and /Dest.
        /// </summary>
        private PdfAction action;
        private PdfDestination destination;
    }
    public class PdfOutlineItemCollection : Collection<PdfOutlineItem>
    {
        /// <summary>
        /// owner is the item whose children this list holds. A null owner marks the top-level list,
        /// which needs Document set before any change, because it reaches the catalog's /Outlines
        /// through it.
        /// </summary>
        internal PdfOutlineItemCollection(PdfOutlineItem owner)
        {
            this.owner = owner;
            this.countFrozen = false;
        }

        internal PdfOutlineItem Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                this.owner = value;
            }
        }
        internal PdfFixedDocument Document
        {
            get
            {
                return this.document;
            }
            set
            {
                this.document = value;
            }
        }
        /// <summary>
        /// When true, InsertItem leaves the parent's /Count alone; RemoveItem updates /Count
        /// regardless.
        /// </summary>
        internal bool CountFrozen
        {
            get
            {
                return this.countFrozen;
            }
            set
            {
                this.countFrozen = value;
            }
        }

        protected override void InsertItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
            {
                throw new System.ArgumentNullException("outline");
            }

            // The base insert runs first so that Count and Items already include the new item when
            // LinkItem picks its neighbours.
            base.InsertItem(index, newItem);
            // At the top level owner is null, so LinkItem sets /Parent instead.
            newItem.Parent = this.owner;

            this.LinkItem(index, newItem);

            PdfCosDictionary options = null;
            if (this.owner != null)
            {
                options = this.owner.OutlineDictionary;
            }
            else
            {
                options = this.document.InternalFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
            }

            if (this.countFrozen == false)
            {
                int count = options.GetKeyValueAsInteger("/Count", 0);
                // /Count keeps its sign so the open or closed state of the parent is preserved; 0
                // counts as open, so 0 becomes 1.
                if (count >= 0)
                {
                    ++count;
                }
                else
                {
                    // A closed parent grows away from zero: -2 becomes -3.
                    --count;
                }
                options[PdfNames.Count] = new PdfCosNumber(count);
            }
        }
        protected override void SetItem(int index, PdfOutlineItem newItem)
        {
            if (newItem == null)
            {
                throw new System.ArgumentNullException("outline");
            }

            // The replaced item is unlinked from its neighbours and parent before the new one
            // takes its slot. LinkItem then points the neighbours, and at either end /First or
            // /Last, at the new item; /Count is unchanged because the size is the same.
            PdfOutlineItem oldItem = this.Items[index];
            oldItem.OutlineDictionary[PdfNames.Prev] = null;
            oldItem.OutlineDictionary[PdfNames.Next] = null;
            oldItem.Parent = null;

            base.SetItem(index, newItem);
            newItem.Parent = this.owner;

            this.LinkItem(index, newItem);
        }
        protected override void RemoveItem(int index)
        {
            PdfOutlineItem oldItem = this.Items[index];
            // The old item is read before the base removal; after it, Count and Items reflect the
            // shorter list.
            base.RemoveItem(index);

            PdfCosDictionary prev = oldItem.OutlineDictionary[PdfNames.Prev] as PdfCosDictionary;
            if (prev != null)
            {
                // The neighbours' links to the removed item are cleared, then rejoined to each
                // other when it had both, so the chain skips it.
                prev[PdfNames.Next] = null;
            }

            PdfCosDictionary next = oldItem.OutlineDictionary[PdfNames.Next] as PdfCosDictionary;
            if (next != null)
            {
                next[PdfNames.Prev] = null;
            }

            if ((prev != null) && (next != null))
            {
                prev[PdfNames.Next] = oldItem.OutlineDictionary[PdfNames.Next];
                next[PdfNames.Prev] = oldItem.OutlineDictionary[PdfNames.Prev];
            }
            oldItem.OutlineDictionary[PdfNames.Prev] = null;
            oldItem.OutlineDictionary[PdfNames.Next] = null;

            // Update main node.
            PdfCosDictionary options = null;
            if (this.owner != null)
            {
                options = this.owner.OutlineDictionary;
            }
            else
            {
                options = this.document.InternalFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
            }

            // If first item was deleted, update first item node.
            if (index == 0)
            {
                options[PdfNames.First] = null;
                if (this.Count > 0)
                {
                    options[PdfNames.First] = this.Items[0].OutlineDictionary;
                }
            }

            // An index equal to the new Count means the last item was removed: with three items,
            // removing index 2 leaves Count 2, so Items[1] becomes /Last.
            if (index == this.Count)
            {
                options[PdfNames.Last] = null;
                if (this.Count > 0)
                {
                    options[PdfNames.Last] = this.Items[this.Count - 1].OutlineDictionary;
                }
            }

            // Update count.
            int count = options.GetKeyValueAsInteger("/Count", 0);
            // The size moves toward zero and keeps its sign: 3 becomes 2 and -3 becomes -2.
            if (count > 0)
            {
                --count;
            }
            else
            {
                ++count;
            }
            options[PdfNames.Count] = new PdfCosNumber(count);


            // Parent is cleared last, after the neighbour links are fixed.
            oldItem.Parent = null;
        }
        protected override void ClearItems()
        {
            PdfCosDictionary options = null;
            if (this.owner != null)
            {
                options = this.owner.OutlineDictionary;
            }
            else
            {
                options = this.document.InternalFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
            }

            // The parent is reset to no children before the list is emptied.
            options[PdfNames.First] = null;
            options[PdfNames.Last] = null;
            options[PdfNames.Count] = new PdfCosNumber(0);

            // Each child clears its own children first, which resets that child's /First, /Last
            // and /Count the same way, down the whole subtree.
            foreach (PdfOutlineItem outline in this.Items)
            {
                outline.Items.Clear();
            }

            base.ClearItems();
        }

        /// <summary>
        /// Runs after the item is already at index. It covers first, last and middle positions.
        /// With a single item, both the first and last branches run, leaving /Prev and /Next null
        /// and the item as both /First and /Last.
        /// </summary>
        private void LinkItem(int index, PdfOutlineItem item)
        {
            if (this.owner == null)
            {
                // Top-level items get /Parent pointing at the /Outlines root when the catalog has
                // one.
                PdfCosDictionary outlinesRoot = this.document.InternalFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
                if (outlinesRoot != null)
                {
                    item.OutlineDictionary[PdfNames.Parent] = outlinesRoot;
                }
            }

            if (index == 0)
            {
                item.OutlineDictionary[PdfNames.Prev] = null;

                // Count above 1 means the former first item now sits at 1 and is chained after the
                // new one.
                if (this.Count > 1)
                {
                    item.OutlineDictionary[PdfNames.Next] = this.Items[1].OutlineDictionary;
                    this.Items[1].OutlineDictionary[PdfNames.Prev] = item.OutlineDictionary;
                    this.Items[1].OutlineDictionary.MayContainReferences = false;
                }
                else
                {
                    item.OutlineDictionary[PdfNames.Next] = null;
                }

                PdfCosDictionary options = null;
                if (this.owner != null)
                {
                    options = this.owner.OutlineDictionary;
                }
                else
                {
                    options = this.document.InternalFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
                }
                options[PdfNames.First] = item.OutlineDictionary;
            }

            // An index equal to Count - 1 is an append; the former last item at index - 1 is
            // chained before it.
            if (index == this.Count - 1)
            {
                item.OutlineDictionary[PdfNames.Next] = null;

                if (this.Count > 1)
                {
                    item.OutlineDictionary[PdfNames.Prev] = this.Items[index - 1].OutlineDictionary;
                    this.Items[index - 1].OutlineDictionary[PdfNames.Next] = item.OutlineDictionary;
                    this.Items[index - 1].OutlineDictionary.MayContainReferences = false;
                }
                else
                {
                    item.OutlineDictionary[PdfNames.Prev] = null;
                }

                PdfCosDictionary options = null;
                if (this.owner != null)
                {
                    options = this.owner.OutlineDictionary;
                }
                else
                {
                    options = this.document.InternalFile.Catalog[PdfNames.Outlines] as PdfCosDictionary;
                }
                options[PdfNames.Last] = item.OutlineDictionary;


            }

            if (index > 0)
            {
                // A middle insert, for example at 1 into [A, C], gives [A, B, C] and links A to B
                // and B to C in both directions.
                if (index < this.Count - 1)
                {
                    item.OutlineDictionary[PdfNames.Prev] = this.Items[index - 1].OutlineDictionary;
                    this.Items[index - 1].OutlineDictionary[PdfNames.Next] = item.OutlineDictionary;
                    this.Items[index - 1].OutlineDictionary.MayContainReferences = false;

                    item.OutlineDictionary[PdfNames.Next] = this.Items[index + 1].OutlineDictionary;
                    this.Items[index + 1].OutlineDictionary[PdfNames.Prev] = item.OutlineDictionary;
                    this.Items[index + 1].OutlineDictionary.MayContainReferences = false;
                }
            }
        }

        private PdfOutlineItem owner;
        /// <summary>
        /// Document whose catalog /Outlines dictionary the top-level list uses when owner is null.
        /// </summary>
        private PdfFixedDocument document;
        private bool countFrozen;
    }
}
