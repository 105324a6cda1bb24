using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represent PDF list field widget.
    /// </summary>
    public abstract class PdfListField : PdfField
	{
        /// <summary>
        /// True when the field's value is text that matches no item, which is allowed only when
        /// edit is set; SortControl then returns the base value instead of an item Value.
        /// </summary>
        protected bool isUnlistedValue;
        /// <summary>
        /// Copied from bit 18 of EditDatabase by PopulateField; the SortControl setter keeps
        /// unmatched text only when this is true.
        /// </summary>
        protected bool edit;
        internal PdfListItemCollection nameHandle;
        /// <summary>
        /// -1 means nothing is selected, and selectedIndexes is then null; otherwise the setters
        /// here make the first element of selectedIndexes equal to selectedIndex.
        /// </summary>
        protected int selectedIndex;
        protected int[] selectedIndexes;

        /// <summary>
        /// Creates instance of PdfListField class.
        /// </summary>
        internal PdfListField(string name)
            : base(name)
        {
            edit = false;
            isUnlistedValue = false;

            // The collection keeps a back reference so its insert, set and remove overrides can
            // update this field's Opt array.
            this.nameHandle = new PdfListItemCollection(this);
            selectedIndex = -1;
            selectedIndexes = null;
        }

        /// <summary>
        /// Gets collection of items for list field.
        /// </summary>
        public PdfListItemCollection Items
        {
            get { return nameHandle; }
        }

        /// <summary>
        /// Gets or flags whether to sort list items.
        /// </summary>
        public bool Sort
        {
            // Bit 19 (524288) of EditDatabase; the setter changes only that bit.
            get { return (EditDatabase & (1 << 19)) == (1 << 19); }
            set
            {
                int num = EditDatabase;

                if (value)
                {
                    num = num | (1 << 19);
                }
                else
                {
                    num = num & ~(1 << 19);
                }

                EditDatabase = num;
            }
        }

        /// <summary>
        /// Gets or sets whether to just commit the selection data rather than the field's value when the current selection in a list box changes.
        /// </summary>
        public bool CommitOnSelectionChange
        {
            // Bit 26 (67108864) of EditDatabase, handled the same way as Sort.
            get { return (EditDatabase & (1 << 26)) == (1 << 26); }
            set
            {
                int num = EditDatabase;

                if (value)
                {
                    num = num | (1 << 26);
                }
                else
                {
                    num = num & ~(1 << 26);
                }

                EditDatabase = num;
            }
        }

        /// <summary>
        /// Sets selected index. Caller must validate -1 &lt;= index &lt; nameHandle.Count.
        /// </summary>
        private int InternalSelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex != value)
                {
                    selectedIndex = value;

                    selectedIndexes = ((value == -1) ? null : new int[] { value });

                    base.SetFieldValue((selectedIndex != -1 ? SelectedItem.Value : null));

                    for (int i = 0; i < Widgets.Count; i++)
                    {
                        Widgets[i].ToggleStream(true);
                    }
                }
            }
        }

        /// <summary>
        /// Gets index of selected item.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // -1 clears the selection, and anything outside -1 to Count - 1 throws; with 3
                // items, 3 throws and 2 is accepted.
                if (value < -1 || value >= nameHandle.Count)
                    throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(170328), ActivatorEditor.ConnectActivity(170355));

                this.isUnlistedValue = false;

                this.InternalSelectedIndex = value;

                PdfCosArray indexes = null;

                if (selectedIndex >= 0)
                {
                    indexes = new PdfCosArray(selectedIndex);
                }

                IncreaseSelection[PdfNames.I] = indexes;
            }
        }

        /// <summary>
        /// Gets indexes of selected items.
        /// </summary>
        public int[] SelectedIndexes
        {
            get { return selectedIndexes; }
            set
            {
                isUnlistedValue = false;

                PdfCosArray indexArray = null;
                PdfCosArray valueArray = null;
                List<int> indexes = new List<int>();

                if (value != null)
                {
                    // Array.Sort sorts the caller's array in place, so the stored order is
                    // ascending and the first kept index becomes selectedIndex.
                    Array.Sort(value);

                    indexArray = new PdfCosArray();
                    valueArray = new PdfCosArray();

                    for (int i = 0; i < value.Length; i++)
                    {
                        // Out-of-range indexes are dropped and duplicates are kept. With 3 items,
                        // {5, 1, -2} sorts to {-2, 1, 5} and only 1 is stored, giving I [1] and a
                        // V array holding item 1's Value.
                        if (value[i] >= 0 && value[i] < nameHandle.Count)
                        {
                            indexArray.Add(new PdfCosNumber(value[i]));
                            valueArray.Add(new PdfCosString(nameHandle[value[i]].Value));

                            indexes.Add(value[i]);
                        }
                    }

                    if (indexArray.Length == 0)
                    {
                        indexArray = null;
                    }

                    if (valueArray.Length == 0)
                    {
                        valueArray = null;
                    }

                    // If every index was dropped, the selection is cleared just as for a null
                    // argument.
                    if (indexes.Count != 0)
                    {
                        selectedIndex = indexes[0];
                        selectedIndexes = indexes.ToArray();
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

                IncreaseSelection[PdfNames.I] = indexArray;
                IncreaseSelection[PdfNames.V] = valueArray;

                for (int i = 0; i < Widgets.Count; i++)
                {
                    Widgets[i].ToggleStream(true);
                }
            }
        }

        /// <summary>
        /// Gets selected item. If SelectedIndex = -1 SelectedItem = null.
        /// </summary>
        public PdfListItem SelectedItem
        {
            get
            {
                if (selectedIndex == -1) return null;
                return nameHandle[selectedIndex];
            }
            set
            {
                // IndexOf compares items by reference, since PdfListItem does not override Equals,
                // so a separate item with the same Name and Value is not found.
                int valueIndex = nameHandle.IndexOf(value);

                if (valueIndex == -1)
                {
                    // A null item gives -1 and clears the selection; a non-null item that is not
                    // in Items throws.
                    if (value != null)
                    {
                        throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(170513), ActivatorEditor.ConnectActivity(170538));
                    }
                }

                isUnlistedValue = false;

                SelectedIndex = valueIndex;
            }
        }

        /// <summary>
        /// Gets or sets value for list box. If SelectedIndex = -1 value = null.
        /// </summary>
        internal string SortControl
        {
            get
            {
                // An unlisted value is returned as the string of the base value, or "" when that
                // is null.
                if (isUnlistedValue)
                {
                    return value == null ? "" : value.ToString();
                }

                if (selectedIndex == -1)
                {
                    return null;
                }

                return nameHandle[selectedIndex].Value;
            }
            set
            {
                // A read-only field ignores assignments entirely, which is why the fill-in methods
                // lift ReadOnly first.
                if (!ReadOnly)
                {
                    if (value == null)
                    {
                        isUnlistedValue = false;
                        InternalSelectedIndex = -1;

                        return;
                    }

                    bool found = false;

                    // The first item whose Value equals the text wins; it is selected through
                    // SelectedIndex, which also rewrites I.
                    for (int i = 0; i < nameHandle.Count; i++)
                    {
                        if (nameHandle[i].Value == value)
                        {
                            SelectedIndex = i;
                            found = true;

                            break;
                        }
                    }

                    // No match clears the selection, and only an editable field keeps the text, as
                    // an unlisted value passed to base.SetFieldValue.
                    if (!found)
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

        /// <summary>
        /// Method pouplates list field from PDF widget.
        /// </summary>
        protected internal void PopulateField()
        {
            bool checkValue = true;
            
            string selectedValue = null;
            List<string> selectedValues = new List<string>();
            List<int> selectedIndices = new List<int>();
            List<int> indices = new List<int>();

            PdfCosString val1 = IncreaseSelection[PdfNames.V] as PdfCosString;

            if (val1 != null)
            {
                selectedValue = val1.Value;
                selectedValues.Add(selectedValue);
            }

            PdfCosArray val2 = IncreaseSelection[PdfNames.V] as PdfCosArray;

            if (val2 != null)
            {
                checkValue = false;

                for (int i = 0; i < val2.Length; i++)
                {
                    val1 = val2[i] as PdfCosString;

                    if (val1 != null)
                    {
                        selectedValues.Add(val1.Value);
                    }
                }
            }

            PdfCosArray val3 = IncreaseSelection[PdfNames.I] as PdfCosArray;

            if (val3 != null)
            {
                checkValue = false;
                indices.AddRange(val3.FormatCondition());
            }

            if (indices.Count != selectedValues.Count)
            {
                indices.Clear();
            }
            
            edit = (EditDatabase & (1 << 18)) == (1 << 18);

            // Setting RegisterClient to true stops the item collection from writing to Opt while
            // items are loaded from it. It is reset at the end so later public edits update Opt
            // again.
            nameHandle.RegisterClient = true;

            PdfCosArray opt = IncreaseSelection[PdfNames.Opt] as PdfCosArray;

            if (opt != null)
            {
                for (int i = 0; i < opt.Length; i++)
                {
                    PdfListItem item = null;
                    
                    // An Opt entry is either a two-element array or a plain string used for both
                    // parts. An array is read with the Value at 0 and the Name at 1, and a missing
                    // side is copied from the other.
                    PdfCosArray optInfo = opt.PrintDialog(i) as PdfCosArray;

                    if (optInfo != null)
                    {
                        string value = null;
                        string name = null;

                        PdfCosString optValue = optInfo.PrintDialog(0) as PdfCosString;

                        if (optValue != null)
                        {
                            value = optValue.Value;
                        }

                        PdfCosString optExportedValue = optInfo.PrintDialog(1) as PdfCosString;

                        if (optExportedValue != null)
                        {
                            name = optExportedValue.Value;
                        }

                        if (value == null)
                        {
                            value = name;
                        }

                        if (name == null)
                        {
                            name = value;
                        }

                        if (value != null && name != null)
                        {
                            item = new PdfListItem(name, value);
                        }
                    }
                    else
                    {
                        PdfCosString valueString = opt.PrintDialog(i) as PdfCosString;

                        if (valueString != null)
                        {
                            item = new PdfListItem(valueString.Value, valueString.Value);

                            optInfo = new PdfCosArray();

                            optInfo.Add(new PdfCosString(valueString.Value));
                            optInfo.Add(new PdfCosString(valueString.Value));

                            // A plain string entry is replaced in place by a pair of that string,
                            // the same two-element form the collection writes.
                            opt[i] = optInfo;
                        }
                    }

                    if(item != null)
                    {
                        nameHandle.Add(item);
                    }
                }
            }

            for (int i = 0; i < nameHandle.Count; i++)
            {
                if (checkValue)
                {
                    // Items whose Value equals the single V string are selected, and with
                    // duplicates the last match ends up in selectedIndex. Item Values are never
                    // null because PdfListItem rejects them, so a missing V matches nothing.
                    if (nameHandle[i].Value == selectedValue)
                    {
                        selectedIndex = i;
                        selectedIndexes = new int[] { i };
                        continue;
                    }
                }

                if (indices.Contains(i))
                {
                    selectedIndices.Add(i);
                }
                else if (selectedValues.Contains(nameHandle[i].Value))
                {
                    if (indices.Count == 0)
                    {
                        selectedIndices.Add(i);
                    }
                }
            }

            if (selectedIndices.Count > 0)
            {
                selectedIndex = selectedIndices[0];
                selectedIndexes = selectedIndices.ToArray();
            }

            // An editable field whose single V string matched no item keeps that text as an
            // unlisted value.
            if (edit && checkValue && selectedValue != null && selectedIndex == -1)
            {
                isUnlistedValue = true;
            }

            nameHandle.RegisterClient = false;
        }

        /// <summary>
        /// Sets field value.
        /// </summary>
        protected override void SetFieldValue(object value)
        {
            if (value == null)
            {
                InternalSelectedIndex = -1;
                selectedIndexes = null;

                return;
            }

            if (value is int)
            {
                InternalSelectedIndex = (int)value;
                return;
            }

            if (value is int[])
            {
                SelectedIndexes = (int[])value;
                return;
            }

            SortControl = value.ToString();
        }

        /// <summary>
        /// Method used to update list box with new values.
        /// </summary>
        /// <param name="changeResult">Form fill in status with new values.</param>
        internal override void AllocatePartition(ContextDesigner changeResult)
        {
            // ReadOnly is lifted so that SortControl accepts the value, and it is restored
            // afterwards.
            bool tempReadOnly = ReadOnly;
            ReadOnly = false;

            if (changeResult.GenerateToolbar == null)
            {
                SortControl = changeResult.DisconnectMemory;
            }
            else
            {
                List<int> indexes = new List<int>();

                int num = -1;

                // Values are matched to the first item with an equal Value; unmatched values are
                // skipped, and if none match, the selection is unchanged.
                for (int i = 0; i < changeResult.GenerateToolbar.Length; i++)
                {
                    num = nameHandle.OrderDockingPane(changeResult.GenerateToolbar[i]);

                    if (num != -1)
                    {
                        indexes.Add(num);
                    }
                }

                if (indexes.Count > 0)
                {
                    SelectedIndexes = indexes.ToArray();
                }
            }

            ReadOnly = tempReadOnly;
        }

        /// <summary>
        /// Method used to update list box with new values.
        /// </summary>
        /// <param name="submitedDataGroup">Form fill in status with new values.</param>
        internal override void OrderEditor(string[] submitedDataGroup)
        {
            bool tempReadOnly = ReadOnly;
            ReadOnly = false;

            List<int> indexes = new List<int>();

            int num = -1;

            // Uses the same matching as AllocatePartition but only from a value array; no match,
            // or an empty array, leaves the current selection as it is.
            for (int i = 0; i < submitedDataGroup.Length; i++)
            {
                num = nameHandle.OrderDockingPane(submitedDataGroup[i]);

                if (num != -1)
                {
                    indexes.Add(num);
                }
            }

            if (indexes.Count > 0)
            {
                SelectedIndexes = indexes.ToArray();
            }

            ReadOnly = tempReadOnly;
        }
    }
}
