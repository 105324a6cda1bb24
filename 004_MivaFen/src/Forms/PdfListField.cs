using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Annotations;
using MivaFen.Xamarin.Android;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents PDF list box and combo box field.
    /// </summary>
    public abstract class PdfListField : PdfField
    {
        /// <summary>
        /// A new field starts with no selection (index -1, null index array), no unlisted text and
        /// editing off.
        /// </summary>
        internal PdfListField (string versionCache)
            : base (versionCache)
        {
            edit = false;
            isUnlistedValue = false;
            parentValues = new PdfListItemCollection (this);
            selectedIndex = -1;
            selectedIndexes = null;
        }

        /// <summary>
        /// True only while the current value is free text that matches no item. TestOptions sets
        /// it, and only when edit is on.
        /// </summary>
        protected bool isUnlistedValue = false;
        /// <summary>
        /// Copied from flag bit 18 (value 262144) in PopulateField; it decides whether unmatched
        /// text may be kept as the value.
        /// </summary>
        protected bool edit = false;

        /// <summary>
        /// Created with a reference to this field so that Add, Insert, set and Remove also update
        /// the Opt array in SearchView.
        /// </summary>
        internal PdfListItemCollection parentValues;

        /// <summary>
        /// Gets a collection of items that belongs to the list or combo box.
        /// </summary>
        public PdfListItemCollection Items
        {
            get
            {
                return this.parentValues;
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether to sort the items.
        /// </summary>
        public bool Sort
        {
            get
            {
                int whereCancelSplit = PrintCommand;
                // Bit 19 (value 524288) of the flags integer.
                return (whereCancelSplit & (1 << 19)) == (1 << 19);
            }

            set
            {
                int whereCancelSplit = PrintCommand;
                if (value) whereCancelSplit |= (1 << 19);
                else whereCancelSplit &= ~(1 << 19);

                PrintCommand = whereCancelSplit;
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether to commit selection of list items immediatly.
        /// </summary>
        public bool CommitOnSelectionChange
        {
            get
            {
                int whereCancelSplit = PrintCommand;
                // Bit 26 (value 67108864) of the flags integer.
                return (whereCancelSplit & (1 << 26)) == (1 << 26);
            }

            set
            {
                int whereCancelSplit = PrintCommand;
                if (value) whereCancelSplit |= (1 << 26);
                else whereCancelSplit &= ~(1 << 26);

                PrintCommand = whereCancelSplit;
            }
        }

        protected int selectedIndex;
        protected int[] selectedIndexes;

        private int SplitXmlFile
        {
            get
            {
                return this.selectedIndex;
            }

            set
            {
                // Assigning the current index does nothing at all, so the value and widgets are
                // not rewritten.
                if (this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    // The index array is kept in step: index 2 gives {2}, and -1 gives null.
                    this.selectedIndexes = value != -1 ? new int[] { value } : null;

                    // selectedIndex is already updated here, so SelectedItem returns the newly
                    // chosen item.
                    string result = this.selectedIndex == -1 ? null : SelectedItem.Value;

                    // base.SetFieldValue is called directly; calling the override here would route
                    // an int back into this setter.
                    base.SetFieldValue (result);

                    for (int x = 0; x < Widgets.Count; x++)
                        Widgets[x].PublishPartition (true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the zero-based index of the currently selected item
        /// A value of –1 indicates that no item is selected.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }
            set
            {
                // Allowed range is -1 to Count - 1; with 3 items, 3 or -2 throws.
                if (value < -1 || value >= this.parentValues.Count)
                    throw new ArgumentOutOfRangeException (FunctionResolver.OpenNode (137439), FunctionResolver.OpenNode (137466));

                this.isUnlistedValue = false;

                SplitXmlFile = value;

                PdfCosArray rootView = null;
                if (this.selectedIndex >= 0)
                    rootView = new PdfCosArray (new double[] { this.selectedIndex });

                this.SearchView[PdfNames.I] = rootView;
            }
        }

        /// <summary>
        /// Gets or sets the zero-based indexes of selected items.
        /// </summary>
        public int[] SelectedIndexes
        {
            get
            {
                return selectedIndexes;
            }
            set
            {
                this.isUnlistedValue = false;

                PdfCosArray rootView = null, fileTemplate = null;
                var rootContainer = new List<int>();

                if (value != null)
                {
                    // Array.Sort reorders the caller's array in place.
                    Array.Sort (value);

                    rootView = new PdfCosArray ();
                    fileTemplate = new PdfCosArray ();

                    for (int x = 0; x < value.Length; x++)
                    {
                        // Negative and too-large indexes are skipped silently, and duplicates are
                        // kept. With 3 items, {2, -1, 5, 0} sorts to {-1, 0, 2, 5} and yields I [0
                        // 2], V with the values of items 0 and 2, and selectedIndex 0.
                        if (value[x] >= 0)
                        {
                            if (value[x] < this.parentValues.Count)
                            {
                                rootView.Add (new PdfCosNumber (value[x]));
                                fileTemplate.Add (new PdfCosString (this.parentValues[value[x]].Value));
                                rootContainer.Add (value[x]);
                            }
                        }
                    }

                    if (rootView.Length == 0)
                        rootView = null;

                    if (fileTemplate.Length == 0)
                        fileTemplate = null;

                    if (rootContainer.Count != 0)
                    {
                        // The lowest valid index becomes selectedIndex because the input was
                        // sorted.
                        this.selectedIndex = rootContainer[0];
                        this.selectedIndexes = rootContainer.ToArray ();
                    }
                    else
                    {
                        this.selectedIndex = -1;
                        this.selectedIndexes = null;
                    }
                }
                else
                {
                    this.selectedIndex = -1;
                    this.selectedIndexes = null;
                }

                this.SearchView[PdfNames.I] = rootView;
                this.SearchView[PdfNames.V] = fileTemplate;

                // Widgets are refreshed on every assignment, even when the selection is unchanged.
                for (int x = 0; x < Widgets.Count; x++)
                    Widgets[x].PublishPartition (true);
            }
        }

        /// <summary>
        /// Gets or sets the currently selected item. Returns null (Nothing in Visual Basic) if no item is selected.
        /// </summary>
        public PdfListItem SelectedItem
        {
            get
            {
                if (selectedIndex == -1)
                    return null;

                return parentValues[selectedIndex];
            }
            set
            {
                // PdfListItem does not override Equals, so IndexOf matches by reference; a
                // different object with the same name and value is not found.
                int autoskip = this.parentValues.IndexOf (value);

                // A null value gives -1 and clears the selection, while a non-null item that is
                // not in Items throws.
                if (autoskip == -1)
                {
                    if (value != null)
                        throw new ArgumentOutOfRangeException (FunctionResolver.OpenNode (137624), FunctionResolver.OpenNode (137649));
                }

                this.isUnlistedValue = false;

                SelectedIndex = autoskip;
            }
        }

        internal string TestOptions
        {
            get
            {
                // For unlisted text the raw value member is returned, with "" in place of null.
                if (isUnlistedValue)
                {
                    if (value == null)
                        return "";
                    else
                        return value.ToString ();
                }
                else
                {
                    if (this.selectedIndex == -1)
                        return null;
                    else
                        return this.parentValues[this.selectedIndex].Value;
                }
            }

            set
            {
                // Writes are ignored while ReadOnly is true, which is why the import methods clear
                // ReadOnly first.
                if (!this.ReadOnly)
                {
                    if (value == null)
                    {
                        this.isUnlistedValue = false;
                        this.SplitXmlFile = -1;
                    }
                    else
                    {
                        bool test = false;

                        for (int x = 0; x < this.parentValues.Count; x++)
                        {
                            if (this.parentValues[x].Value == value)
                            {
                                this.SelectedIndex = x;
                                test = true;
                                break;
                            }
                        }

                        // Text that matches no item clears the selection. It is kept as the field
                        // value only when edit is on; otherwise the field ends up empty.
                        if (!test)
                        {
                            this.SplitXmlFile = -1;

                            if (this.edit)
                            {
                                this.isUnlistedValue = true;
                                base.SetFieldValue (value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds Items and the selection from the dictionary. It must run once, on a field whose
        /// collection is still empty, because items are appended.
        /// </summary>
        protected internal void PopulateField ()
        {
            bool blankTemplate = true;
            string version = null;

            var overpunch = new List<string>();
            var ordering = new List<int>();

            var parentIndexList = new List<int>();

            // V may be one string or an array of strings; both forms are collected into overpunch.
            var bindingXpath = this.SearchView[PdfNames.V] as PdfCosString;
            if (bindingXpath != null)
            {
                version = bindingXpath.Value;
                overpunch.Add (version);
            }

            var extension = this.SearchView[PdfNames.V] as PdfCosArray;
            if (extension != null)
            {
                blankTemplate = false;

                for (int x = 0; x < extension.Length; x++)
                {
                    bindingXpath = extension[x] as PdfCosString;
                    if (bindingXpath != null)
                        overpunch.Add (bindingXpath.Value);
                }
            }

            var rootUri = this.SearchView[PdfNames.I] as PdfCosArray;
            if (rootUri != null)
            {
                blankTemplate = false;
                ordering.AddRange (rootUri.AttachTemplate ());
            }

            if (ordering.Count != overpunch.Count)
                ordering.Clear ();

            this.edit = (PrintCommand & (1 << 18)) == (1 << 18);
            // This stops the collection from writing to Opt while it is rebuilt from Opt, which
            // would otherwise insert each entry a second time.
            this.parentValues.NavigateMenuItem = true;

            var snapshotDB = this.SearchView[PdfNames.Opt] as PdfCosArray;
            if (snapshotDB != null)
            {
                for (int x = 0; x < snapshotDB.Length; x++)
                {
                    PdfListItem item = null;
                    PdfCosArray payload = null;

                    // An array entry is read as [export value, display text]. If one part is
                    // missing the other is used for both, and if both are missing the entry is
                    // skipped.
                    var procedure = snapshotDB.InsertBookmark (x) as PdfCosArray;
                    if (procedure != null)
                    {
                        string context = null;
                        string scheme = null;

                        var buffer = procedure.InsertBookmark (0) as PdfCosString;
                        if (buffer != null)
                            context = buffer.Value;

                        var offset = procedure.InsertBookmark (1) as PdfCosString;
                        if (offset != null)
                            scheme = offset.Value;

                        if (context == null) context = scheme;
                        if (scheme == null) scheme = context;

                        if (context != null && scheme != null)
                            item = new PdfListItem (scheme, context);
                    }
                    else
                    {
                        // A plain string entry becomes an item whose name and value are the same.
                        // The Opt entry is then rewritten as a two-element array so it has the
                        // same form as the collection writes.
                        var queue = snapshotDB.InsertBookmark (x) as PdfCosString;
                        if (queue != null)
                        {
                            item = new PdfListItem (queue.Value, queue.Value);
                            payload = new PdfCosArray ();
                            payload.Add (new PdfCosString (queue.Value));
                            payload.Add (new PdfCosString (queue.Value));
                            snapshotDB[x] = payload;
                        }
                    }

                    if (item != null)
                        this.parentValues.Add (item);
                }
            }

            for (int x = 0; x < this.parentValues.Count; x++)
            {
                // In single-value mode, every item whose Value equals V sets selectedIndex, so the
                // last match wins and selectedIndexes stays null.
                if (blankTemplate)
                {
                    if (this.parentValues[x].Value == version)
                    {
                        this.selectedIndex = x;
                        continue;
                    }
                }

                if (ordering.Contains (x))
                    parentIndexList.Add (x);
                else if (overpunch.Contains (this.parentValues[x].Value))
                {
                    if (ordering.Count == 0)
                        parentIndexList.Add (x);
                }
            }

            if (parentIndexList.Count > 0)
            {
                this.selectedIndex = parentIndexList[0];
                this.selectedIndexes = parentIndexList.ToArray ();
            }

            // Syncing to Opt is turned back on, so later edits to Items update the dictionary
            // again.
            this.parentValues.NavigateMenuItem = false;
        }

        protected override void SetFieldValue (object value)
        {
            if (value == null)
            {
                this.SplitXmlFile = -1;
                // Clearing the array here also covers the case where the index was already -1 and
                // SplitXmlFile changed nothing.
                this.selectedIndexes = null;
            }
            else
            {
                if (value is int)
                    this.SplitXmlFile = (int)value;
                else if (value is int[])
                    this.SelectedIndexes = (int[])value;
                else
                    this.TestOptions = value.ToString ();
            }
        }

        internal override void OpenReference (DatabaseList versionCache)
        {
            bool autoschematron = ReadOnly; // set predefined value.
            ReadOnly = false;

            // Same pattern as the list box import. A null EnableMenu means a single value in
            // ExtractDisk; otherwise each string maps to the first item with that Value, and
            // unmatched strings are dropped.
            if (versionCache.EnableMenu == null)
                TestOptions = versionCache.ExtractDisk;
            else
            {
                var indexList = new List<int>();
                int autoschematronIndex = -1;

                for (int x = 0; x < versionCache.EnableMenu.Length; x++)
                {
                    autoschematronIndex = this.parentValues.OrderMenuItem (versionCache.EnableMenu[x]);
                    if (autoschematronIndex != -1)
                        indexList.Add (autoschematronIndex);
                }

                if (indexList.Count > 0)
                    SelectedIndexes = indexList.ToArray ();
            }

            ReadOnly = autoschematron;
        }

        /// <summary>
        /// Selects every item whose value appears in the array. If none match, the existing
        /// selection is left unchanged, and ReadOnly is lifted only for the duration of the call.
        /// </summary>
        internal override void SortContext (string[] versionCache)
        {
            bool autoschematron = ReadOnly; // set predefined value.
            ReadOnly = false;

            var indexList = new List<int>();
            int autoschematronIndex = -1;

            for (int x = 0; x < versionCache.Length; x++)
            {
                autoschematronIndex = this.parentValues.OrderMenuItem (versionCache[x]);
                if (autoschematronIndex != -1)
                    indexList.Add (autoschematronIndex);
            }

            if (indexList.Count > 0)
                SelectedIndexes = indexList.ToArray ();

            ReadOnly = autoschematron;
        }
    }
}
