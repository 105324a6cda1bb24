using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents base class for ListBox and ComboBox form fields.
    /// </summary>
    public abstract class PdfListField : PdfField
    {
        /// <summary>
        /// True while the field holds a value that is not among the items; only Deploy sets it, and
        /// each public selection setter clears it.
        /// </summary>
        protected Boolean isUnlistedValue;
        /// <summary>
        /// Mirrors the Edit field flag (1 &lt;&lt; 18) read in PopulateField; it decides whether an
        /// unmatched value is kept.
        /// </summary>
        protected Boolean edit;
        /// <summary>
        /// The item collection returned by Items; it writes item changes into the Opt array unless
        /// its load switch is on.
        /// </summary>
        internal PdfListItemCollection addressInitialized;
        /// <summary>
        /// -1 means no selection; otherwise this is the first selected index.
        /// </summary>
        protected Int32 selectedIndex;
        /// <summary>
        /// Null when nothing is selected; otherwise it holds either the single selected index or
        /// the selected indexes in ascending order.
        /// </summary>
        protected Int32[] selectedIndexes;

        internal PdfListField(String fieldName)
            : base(fieldName)
        {
            edit = false;
            isUnlistedValue = false;
            addressInitialized = new PdfListItemCollection(this);
            selectedIndex = -1;
            selectedIndexes = null;
        }

        /// <summary>
        /// Gets the Items.
        /// </summary>
        public PdfListItemCollection Items
        {
            get
            {
                return addressInitialized;
            }
        }

        /// <summary>
        /// Gets or sets the state indicating whether field items are sorted.
        /// </summary>
        public Boolean Sort
        {
            get
            {
                // Bit 1 << 19 is the PDF Sort field flag, and 1 << 26 in the next property is
                // CommitOnSelChange; each setter edits only its own bit.
                return (ShowPlugin & (1 << 19)) == (1 << 19);
            }
            set
            {
                Int32 flags = ShowPlugin;

                if (value)
                {
                    flags |= 1 << 19;
                }
                else
                {
                    flags &= ~(1 << 19);
                }

                ShowPlugin = flags;
            }
        }

        /// <summary>
        /// Gets or sets the state indicating whether field commits on selection change.
        /// </summary>
        public Boolean CommitOnSelectionChange
        {
            get
            {
                return (ShowPlugin & (1 << 26)) == (1 << 26);
            }
            set
            {
                Int32 flags = ShowPlugin;

                if (value)
                {
                    flags |= 1 << 26;
                }
                else
                {
                    flags &= ~(1 << 26);
                }

                ShowPlugin = flags;
            }
        }

        private Int32 InternalSelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                // Only a real change does work: it resets selectedIndexes to match, passes the
                // selected item's Value (or null) to the base value setter, and regenerates each
                // widget's appearance. Writing the same index twice does nothing, including no
                // redraw.
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    selectedIndexes = (value != -1 ? new Int32[] { value } : null);
                    base.SetFieldValue(selectedIndex != -1 ? SelectedItem.Value : null);
                    for (int i = 0; i < Widgets.Count; i++)
                    {
                        Widgets[i].CleanContext(true);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected index. Returns -1 if no items are selected.
        /// </summary>
        public Int32 SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                // The valid range is -1 to Items.Count - 1; on an empty list only -1 is accepted.
                if ((value < -1) || (value >= addressInitialized.Count))
                {
                    throw new ArgumentOutOfRangeException("SelectedIndex", "SelectedIndex can not be lower than -1 or greater than or equal to Items.Count");
                }

                isUnlistedValue = false;

                InternalSelectedIndex = value;

                PdfCosArray selectedIndexesArray = null;

                if (selectedIndex >= 0)
                {
                    selectedIndexesArray = new PdfCosArray(new Double[] { selectedIndex });
                }

                SortImage[PdfNames.I] = selectedIndexesArray;
            }
        }

        /// <summary>
        /// Gets or sets the selected indexes. Returns null if no items are selected.
        /// </summary>
        public Int32[] SelectedIndexes
        {
            get
            {
                return selectedIndexes;
            }
            set
            {
                isUnlistedValue = false;

                PdfCosArray selectedIndexesArray = null;
                PdfCosArray selectedValuesArray = null;

                List<Int32> selectedValues = new List<Int32>();

                if (value != null)
                {
                    // Array.Sort reorders the caller's array in place. Entries below 0 or at or
                    // past Items.Count are dropped and duplicates are kept; for example, {5, -1,
                    // 2} with four items gives I [2], V [Value of item 2] and SelectedIndex 2.
                    Array.Sort(value);

                    selectedIndexesArray = new PdfCosArray();

                    selectedValuesArray = new PdfCosArray();

                    for (int i = 0; i < value.Length; i++)
                    {
                        if (value[i] >= 0)
                        {
                            if (value[i] < addressInitialized.Count)
                            {
                                selectedIndexesArray.Add(new PdfCosNumber(value[i]));
                                selectedValuesArray.Add(new PdfCosString(addressInitialized[value[i]].Value));
                                selectedValues.Add(value[i]);
                            }
                        }
                    }

                    if (selectedIndexesArray.Length == 0)
                    {
                        selectedIndexesArray = null;
                    }

                    if (selectedValuesArray.Length == 0)
                    {
                        selectedValuesArray = null;
                    }

                    // This path assigns the fields directly instead of going through
                    // InternalSelectedIndex, so the base value setter is not called here.
                    if (selectedValues.Count != 0)
                    {
                        selectedIndex = selectedValues[0];
                        selectedIndexes = selectedValues.ToArray();
                    }
                    else
                    {
                        selectedIndex = -1;
                        selectedIndexes = null;
                    }
                }
                else
                {
                    selectedIndex = -1;
                    selectedIndexes = null;
                }

                SortImage[PdfNames.I] = selectedIndexesArray;
                SortImage[PdfNames.V] = selectedValuesArray;

                // Widgets are redrawn every time, even when the selection did not change.
                for (int i = 0; i < Widgets.Count; i++)
                {
                    Widgets[i].CleanContext(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected items.
        /// </summary>
        public PdfListItem SelectedItem
        {
            get
            {
                if (selectedIndex == -1)
                {
                    return null;
                }
                return addressInitialized[selectedIndex];
            }
            set
            {
                // A null value yields -1 from IndexOf and clears the selection; a non-null item
                // not in Items throws.
                Int32 selectedIndex = addressInitialized.IndexOf(value);
                if (selectedIndex == -1)
                {
                    if (value != null)
                    {
                        throw new ArgumentOutOfRangeException("SelectedItem", "The item does not exist in the field.");
                    }
                }
                isUnlistedValue = false;
                SelectedIndex = selectedIndex;
            }
        }

        internal String Deploy
        {
            get
            {
                // In the unlisted state the stored value is returned as text, with null turned
                // into the empty string.
                if (isUnlistedValue)
                {
                    if (value == null)
                    {
                        return "";
                    }
                    return value.ToString();
                }

                if (selectedIndex == -1)
                {
                    return null;
                }
                return addressInitialized[selectedIndex].Value;
            }
            set
            {
                // Writes are ignored while ReadOnly is set; the import methods lift the flag
                // around their calls.
                if (!ReadOnly)
                {
                    if (value == null)
                    {
                        isUnlistedValue = false;
                        InternalSelectedIndex = -1;
                        return;
                    }

                    Boolean selected = false;

                    // Matching is ordinal string equality on item Value and the first match wins,
                    // so with duplicate values the lower index is selected.
                    for (int i = 0; i < addressInitialized.Count; i++)
                    {
                        if (addressInitialized[i].Value == value)
                        {
                            SelectedIndex = i;
                            selected = true;
                            break;
                        }
                    }

                    // An unmatched value clears the selection; only an editable field then keeps
                    // it as an unlisted value.
                    if (!selected)
                    {
                        InternalSelectedIndex = -1;
                        if (edit)
                        {
                            isUnlistedValue = true;
                            base.SetFieldValue(value);
                        }
                    }
                }
            }
        }

        protected internal void PopulateField()
        {
            Boolean singleValue = true;

            String leadValue = null;

            List<String> actualValues = new List<String>();

            List<Int32> indexes = new List<Int32>();
            List<Int32> foundIndexes = new List<Int32>();

            PdfCosString stringValue = SortImage[PdfNames.V] as PdfCosString;

            if (stringValue != null)
            {
                leadValue = stringValue.Value;
                actualValues.Add(leadValue);
            }

            PdfCosArray values = SortImage[PdfNames.V] as PdfCosArray;
            if (values != null)
            {
                singleValue = false;
                for (int i = 0; i < values.Length; i++)
                {
                    stringValue = values[i] as PdfCosString;
                    if (stringValue != null)
                    {
                        actualValues.Add(stringValue.Value);
                    }
                }
            }

            PdfCosArray selectedIndexes = SortImage[PdfNames.I] as PdfCosArray;
            if (selectedIndexes != null)
            {
                singleValue = false;
                indexes.AddRange(selectedIndexes.UncheckOptions());
            }

            if (indexes.Count != actualValues.Count)
            {
                indexes.Clear();
            }

            edit = ((ShowPlugin & (1 << 18)) == (1 << 18));

            // The collection's load switch stops Add from writing the parsed items back into Opt.
            addressInitialized.EnableClient = true;

            PdfCosArray options = SortImage[PdfNames.Opt] as PdfCosArray;

            if (options != null)
            {
                for (int i = 0; i < options.Length; i++)
                {
                    PdfListItem currentItem = null;

                    // A two-element entry gives an item whose Value is element 0 and whose Name is
                    // element 1, with a missing side copied from the other; an entry where neither
                    // is a string is skipped.
                    PdfCosArray optionsValueArray = options.QuoteMenuItem(i) as PdfCosArray;

                    if (optionsValueArray != null)
                    {
                        String name = null;
                        String value = null;

                        PdfCosString optionsValueName = optionsValueArray.QuoteMenuItem(0) as PdfCosString;
                        if (optionsValueName != null)
                        {
                            name = optionsValueName.Value;
                        }

                        PdfCosString optionsValueValue = optionsValueArray.QuoteMenuItem(1) as PdfCosString;
                        if (optionsValueValue != null)
                        {
                            value = optionsValueValue.Value;
                        }

                        if (name == null)
                        {
                            name = value;
                        }

                        if (value == null)
                        {
                            value = name;
                        }

                        if (name != null && value != null)
                        {
                            currentItem = new PdfListItem(value, name);
                        }
                    }
                    else
                    {
                        // A bare string becomes an item with equal name and value, and its Opt
                        // entry is rewritten as a two-string array in the same position.
                        PdfCosString optionsString = options.QuoteMenuItem(i) as PdfCosString;
                        if (optionsString != null)
                        {
                            currentItem = new PdfListItem(optionsString.Value, optionsString.Value);
                            optionsValueArray = new PdfCosArray();
                            optionsValueArray.Add(new PdfCosString(optionsString.Value));
                            optionsValueArray.Add(new PdfCosString(optionsString.Value));
                            options[i] = optionsValueArray;
                        }
                    }

                    if (currentItem != null)
                    {
                        addressInitialized.Add(currentItem);
                    }
                }
            }

            for (int i = 0; i < addressInitialized.Count; i++)
            {
                // In single-value mode a match sets selectedIndex and skips the rest, so the last
                // matching item wins and selectedIndexes stays null.
                if (singleValue)
                {
                    if (addressInitialized[i].Value == leadValue)
                    {
                        selectedIndex = i;
                        continue;
                    }
                }

                if (indexes.Contains(i))
                {
                    foundIndexes.Add(i);
                }
                else
                {
                    if (actualValues.Contains(addressInitialized[i].Value))
                    {
                        if (indexes.Count == 0)
                        {
                            foundIndexes.Add(i);
                        }
                    }
                }
            }

            // The first found index becomes selectedIndex; when nothing was found, the selection
            // is left as it was before the loop.
            if (foundIndexes.Count > 0)
            {
                selectedIndex = foundIndexes[0];
                this.selectedIndexes = foundIndexes.ToArray();
            }

            addressInitialized.EnableClient = false;
        }

        protected override void SetFieldValue(Object value)
        {
            // Null clears the selection and the base value; selectedIndexes is reset here as well,
            // since InternalSelectedIndex skips its reset when the index was already -1.
            if (value == null)
            {
                isUnlistedValue = false;
                InternalSelectedIndex = -1;
                base.SetFieldValue(null);
                selectedIndexes = null;
                return;
            }
            else
            {
                // An Int32 goes to InternalSelectedIndex without the range check and without
                // writing I; an Int32[] goes through SelectedIndexes; any other value is matched
                // as text through Deploy.
                if (value is Int32)
                {
                    InternalSelectedIndex = (Int32)value;
                    return;
                }

                if (value is Int32[])
                {
                    SelectedIndexes = (Int32[])value;
                    return;
                }
            }

            Deploy = value.ToString();
        }

        internal override void UnregisterStub(ControlEditor fieldData)
        {
            // Follows the same pattern as BatchBuildDrive in PdfListBoxField: ReadOnly is lifted,
            // a single RebuildActivity string goes through Deploy, and a RegisterView array
            // replaces the selection only when at least one string matches an item Value.
            Boolean readOnlyPreserved = ReadOnly;
            ReadOnly = false;
            if (fieldData.RegisterView == null)
            {
                Deploy = fieldData.RebuildActivity;
            }
            else
            {
                List<Int32> selectedIndexes = new List<Int32>();

                Int32 selectedIndex = -1;

                for (int i = 0; i < fieldData.RegisterView.Length; i++)
                {
                    selectedIndex = addressInitialized.ToggleView(fieldData.RegisterView[i]);

                    if (selectedIndex != -1)
                    {
                        selectedIndexes.Add(selectedIndex);
                    }
                }

                if (selectedIndexes.Count > 0)
                {
                    SelectedIndexes = selectedIndexes.ToArray();
                }
            }
            ReadOnly = readOnlyPreserved;
        }

        internal override void ReduceComponent(String[] values)
        {
            // Each string is looked up by item Value; unmatched strings are ignored, and when none
            // match, the current selection is left untouched.
            Boolean readOnlyPreserved = ReadOnly;
            ReadOnly = false;
            List<Int32> selectedIndexes = new List<Int32>();
            Int32 selectedIndex = -1;
            for (Int32 i = 0; i < values.Length; i++)
            {
                selectedIndex = addressInitialized.ToggleView(values[i]);

                if (selectedIndex != -1)
                {
                    selectedIndexes.Add(selectedIndex);
                }
            }

            if (selectedIndexes.Count > 0)
            {
                SelectedIndexes = selectedIndexes.ToArray();
            }
            ReadOnly = readOnlyPreserved;
        }
    }
}
