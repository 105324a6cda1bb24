using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents the base class for list field of a PDF interactive form.
	/// </summary>
	public abstract class PdfListField : PdfField
	{
		#region Protected Fields
		/// <summary>
		/// Indicator that current value not found in the list.
		/// </summary>
		protected bool isUnlistedValue;

		/// <summary>
		/// Edit indicator.
		/// </summary>
		protected bool edit;

		/// <summary>
		/// List items collection.
		/// </summary>
		internal PdfListItemCollection colorCount;        

		/// <summary>
		/// Current value, lastly selected index in list.
		/// </summary>
		protected int selectedIndex;

		/// <summary>
		/// Currently selected indexes in list.
		/// </summary>
		protected int[] selectedIndexes;
		#endregion

		#region Constructors
		internal PdfListField(string name) : base(name)
		{
			this.edit = false;
			this.isUnlistedValue = false;
			// The collection keeps a reference to this field so that its add, set and remove
			// overrides can edit the Opt array of FindPlugin.
			this.colorCount = new PdfListItemCollection(this);
			this.selectedIndex = -1;
			this.selectedIndexes = null;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the list items collection associated with this field.
		/// </summary>
		public PdfListItemCollection Items
		{
			get { return this.colorCount; }
		}

        /// <summary>
        /// Gets and sets a value indicating whether items in list sorted by name.
        /// </summary>
        public bool Sort
        {
            // 524288 is 1 << 19; only that bit of ExitActivity is read or changed.
            get { return (this.ExitActivity & 524288) == 524288; }
            set
            {
                int fontSize = this.ExitActivity;

                if (value == true)
                {                    
                    fontSize = fontSize | 524288;
                }
                else
                {
                    fontSize = fontSize & -524289; // 0xFFF7FFFF                    
                }

                this.ExitActivity = fontSize;
            }
        }

        /// <summary>
        /// Gets and sets a value indicating whether the new value is committed as soon as a selection is made.
        /// </summary>
        public bool CommitOnSelectionChange
        {
            // 67108864 is 1 << 26; only that bit of ExitActivity is read or changed.
            get { return (this.ExitActivity & 67108864) == 67108864; }
            set
            {
                int fontSize = this.ExitActivity;

                if (value == true)
                {
                    fontSize = fontSize | 67108864;
                }
                else
                {
                    fontSize = fontSize & -67108865; // 0xFBFFFFFF
                }

                this.ExitActivity = fontSize;
            }
        }

        /// <summary>
        /// Gets or sets the zero-based index of the currently selected item in list.
        /// </summary>
        int CurrentIndex
        {
            get { return this.selectedIndex; }
            set
            {
                // Nothing happens when the index is unchanged, so in that case selectedIndexes,
                // the base value and the widgets are left as they were.
                if (this.selectedIndex != value)
                {
                    this.selectedIndex = value;
                    this.selectedIndexes = (value != -1) ? new int[1] { value } : null;
                    base.SetFieldValue((this.selectedIndex != -1) ? this.SelectedItem.Value : null);

                    for (int i = 0; i < this.Widgets.Count; i++)
                    {
                        this.Widgets[i].ToggleAssembly(true);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the zero-based index of the currently selected item in list.
        /// </summary>
        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                // Valid values are −1, which clears the selection, through Count − 1; with an
                // empty list, only −1 passes.
                if (value < -1 || value >= this.colorCount.Count)
                {
					throw new ArgumentOutOfRangeException(MivaFen.Mono.ClientSettings.CloneDirectory(137535), MivaFen.Mono.ClientSettings.CloneDirectory(137562));
                }

                this.isUnlistedValue = false;
                this.CurrentIndex = value;

                PdfCosArray optionIndexesArr = null;

                if (this.selectedIndex >= 0)
                {
                    optionIndexesArr = new PdfCosArray(this.selectedIndex);
                }

                this.FindPlugin[PdfNames.I] = optionIndexesArr;
            }
        }

        /// <summary>
        /// Gets or sets array of zero-based indexes of the currently selected items in list. Set single index for single item selection.
        /// </summary>
        public int[] SelectedIndexes
        {
            get { return this.selectedIndexes; }
            set
            {
                this.isUnlistedValue = false;

                PdfCosArray indexesArr = null;
                PdfCosArray valuesArr = null;
                List<int> selectedIndexesList = new List<int>();
                this.selectedIndex = -1;
                this.selectedIndexes = null;

                if (value != null)
                {
                    // The caller's array is sorted in place, so the caller sees the new order.
                    Array.Sort<int>(value);

                    indexesArr = new PdfCosArray();
                    valuesArr = new PdfCosArray();

                    // Negative and too-large indexes are skipped and duplicates are kept. For
                    // example, [3, −1, 1, 9] with 4 items sorts to [−1, 1, 3, 9] and selects [1,
                    // 3], with I = [1, 3], V set to the Values of items 1 and 3, and selectedIndex
                    // 1.
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (value[i] >= 0)
                        {
                            if (value[i] < this.colorCount.Count)
                            {
                                indexesArr.Add(new PdfCosNumber(value[i]));
                                valuesArr.Add(new PdfCosString(this.colorCount[value[i]].Value));
                                selectedIndexesList.Add(value[i]);
                            }
                        }
                    }

                    if (indexesArr.Length == 0)
                    {
                        indexesArr = null;
                    }

                    if (valuesArr.Length == 0)
                    {
                        valuesArr = null;
                    }
                    
                    if (selectedIndexesList.Count == 0)
                    {
                        this.selectedIndex = -1;
                        this.selectedIndexes = null;
                    }
                    else
                    {
                        this.selectedIndex = selectedIndexesList[0];
                        this.selectedIndexes = selectedIndexesList.ToArray();
                    }
                }

                this.FindPlugin[PdfNames.I] = indexesArr;
                this.FindPlugin[PdfNames.V] = valuesArr;

                // The widgets are rebuilt on every set, even when the selection did not change.
                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    this.Widgets[i].ToggleAssembly(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the currently selected item in list.
        /// </summary>
        public PdfListItem SelectedItem
        {
            get 
            {                
                if (this.selectedIndex == -1)
                {
                    return null;
                }

                return this.colorCount[this.selectedIndex]; 
            }
            set
            {
                // IndexOf falls back to reference equality, because PdfListItem does not override
                // Equals, so only an instance already held in Items is found. Null gives −1, which
                // clears the selection.
                int index = this.colorCount.IndexOf(value);

                if (index == -1 && value != null)
                {
					throw new ArgumentOutOfRangeException(MivaFen.Mono.ClientSettings.CloneDirectory(137720), MivaFen.Mono.ClientSettings.CloneDirectory(137745));
                }

                this.isUnlistedValue = false;
                this.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Gets or sets the field's value.
        /// </summary>
        internal string ReduceResource
        {
            get
            {
                // An unlisted value is reported as its stored text, or "" when none is stored;
                // with no selection the result is null; otherwise it is the selected item's Value.
                if (this.isUnlistedValue == true)
                {
                    if (this.value == null)
                    {
                        return "";
                    }

                    return this.value.ToString();
                }

                if (this.selectedIndex == -1)
                {
                    return null;
                }

                return this.colorCount[this.selectedIndex].Value;
            }
            set
            {
                // Sets are ignored while ReadOnly is true, which is why the callers below clear
                // ReadOnly first.
                if (this.ReadOnly == false)
                {
                    if (value == null)
                    {
                        this.isUnlistedValue = false;
                        this.CurrentIndex = -1;
                    }
                    else
                    {
                        bool find = false;

                        for (int i = 0; i < this.colorCount.Count; i++)
                        {
                            if (this.colorCount[i].Value == value)
                            {
                                this.SelectedIndex = i;
                                find = true;
                                break;
                            }
                        }

                        // With no match the selection is cleared; the text is kept as an unlisted
                        // value only when the field is editable, and is otherwise dropped.
                        if (find == false)
                        {
                            this.CurrentIndex = -1;

                            if (this.edit == true) // unlisted value is allowed only in edit listbox or dropdown list fields
                            {
                                this.isUnlistedValue = true;
                                base.SetFieldValue(value);
                            }
                        }
                    }
                }
            }
        }
		#endregion

		#region Protected or Internal Methods
		/// <summary>
		/// Populates field data from the loaded dictionary data.
		/// </summary>
		protected internal void PopulateField()
		{
			bool findOnlyAttributeValue = true;
			string attributeValue = null;
            List<string> valuesList = new List<string>();
			List<int> indexesList = new List<int>();

			List<int> selectedIndexesList = new List<int>();

			PdfCosString strObj = this.FindPlugin[PdfNames.V] as PdfCosString;

			if (strObj != null)
			{
				attributeValue = strObj.Value;
				valuesList.Add(attributeValue);
			}

			PdfCosArray valuesArray = this.FindPlugin[PdfNames.V] as PdfCosArray;

			if (valuesArray != null)
			{
				findOnlyAttributeValue = false;

				for (int i = 0; i < valuesArray.Length; i++)
				{
					strObj = valuesArray[i] as PdfCosString;

					if (strObj != null)
					{
						valuesList.Add(strObj.Value);
					}
				}
			}

			PdfCosArray indexesArray = this.FindPlugin[PdfNames.I] as PdfCosArray;

			if (indexesArray != null)
			{
				findOnlyAttributeValue = false;
				indexesList.AddRange(indexesArray.InsertEmulator());
			}

			if (indexesList.Count != valuesList.Count)
			{
				indexesList.Clear();
			}

			// 262144 is 1 << 18; this bit decides whether an unmatched value may be kept.
			this.edit = ((this.ExitActivity & 262144) == 262144);

			// Loading mode stops the collection from inserting into Opt while items are being
			// added from Opt itself.
			this.colorCount.Register = true;

			PdfCosArray optionsArr = this.FindPlugin[PdfNames.Opt] as PdfCosArray;

			if (optionsArr != null)
			{
				for (int i = 0; i < optionsArr.Length; i++)
				{
					PdfListItem listItem = null;
					// An array entry gives the item's Value from element 0 and its Name from
					// element 1. If one of them is missing, the other is copied into it; if both
					// are missing, the entry is skipped.
					PdfCosArray optionValuesArr = optionsArr.DisconnectToolbar(i) as PdfCosArray;
					
					if (optionValuesArr != null)
					{
						string opt2 = null;
						string opt1 = null;
						strObj = optionValuesArr.DisconnectToolbar(0) as PdfCosString;

						if (strObj != null)
						{
							opt2 = strObj.Value;
						}

						strObj = optionValuesArr.DisconnectToolbar(1) as PdfCosString;

						if (strObj != null)
						{
							opt1 = strObj.Value;
						}

						if (opt2 == null)
						{
							opt2 = opt1;
						}

						if (opt1 == null)
						{
							opt1 = opt2;
						}

						if (opt2 != null && opt1 != null)
						{
							listItem = new PdfListItem(opt1, opt2);
						}
					}
					else
					{
						// A plain string entry becomes an item with the same name and value, and
						// its Opt slot is rewritten as a two-element array so that later code
						// finds the array form.
						strObj = optionsArr.DisconnectToolbar(i) as PdfCosString;

						if (strObj != null)
						{
							listItem = new PdfListItem(strObj.Value, strObj.Value);
							optionValuesArr = new PdfCosArray();
							optionValuesArr.Add(new PdfCosString(strObj.Value));
							optionValuesArr.Add(new PdfCosString(strObj.Value));
							optionsArr[i] = optionValuesArr;
						}
					}

					if (listItem != null)
					{
						this.colorCount.Add(listItem);
					}
				}
			}

			// get selected index line

			for (int i = 0; i < this.colorCount.Count; i++)
			{
				// With only a V string, every item whose Value matches sets a single selection, so
				// the last match wins; item values are never null, so an absent V matches nothing.
				if (findOnlyAttributeValue == true)
				{
					if (this.colorCount[i].Value == attributeValue)
					{
						this.selectedIndex = i;
						this.selectedIndexes = new int[1] { i };
						continue;
					}
				}

				if (indexesList.Contains(i))
				{
					selectedIndexesList.Add(i);
				}
				else if (valuesList.Contains(this.colorCount[i].Value))
				{
					if (indexesList.Count == 0)
					{
						selectedIndexesList.Add(i);
					}
				}
			}

			if (selectedIndexesList.Count > 0)
			{
				this.selectedIndex = selectedIndexesList[0];
				this.selectedIndexes = selectedIndexesList.ToArray();
			}

			// A V string that matched no item in an editable field is marked as unlisted, so
			// ReduceResource returns it.
			if (this.edit == true && this.selectedIndex == -1 && attributeValue != null)
			{
				this.isUnlistedValue = true;
			}

			// Loading mode is switched off at the end, so later Items edits update Opt again.
			this.colorCount.Register = false;
		}

        protected override void SetFieldValue(object value)
        {
            if (value == null)
            {
                this.CurrentIndex = -1;
                // CurrentIndex clears selectedIndexes only when the index changes, so this line
                // also clears it when the index was already −1.
                this.selectedIndexes = null;
                return;
            }

            if (value is int)
            {
                // Unlike SelectedIndex, this path checks no range and does not write I.
                this.CurrentIndex = (int)value;
                return;
            }

            if (value is int[])
            {
                this.SelectedIndexes = (int[])value;
                return;
            }

            // Any other object is matched by its string form through ReduceResource, which does
            // nothing while the field is ReadOnly.
            this.ReduceResource = value.ToString();
        }

		internal override void ResolveActivity(MivaFen.Mono.DeploymentTree data)
		{
			bool readOnlyValue = this.ReadOnly;   // we must have writte access to set form value

			this.ReadOnly = false;

			// With no DisconnectFile, the single ListPage string is applied through
			// ReduceResource. Otherwise each string is matched to an item index by Value,
			// unmatched strings are dropped, and if none match the selection is left unchanged.
			if (data.DisconnectFile == null)
			{
				this.ReduceResource = data.ListPage;
			}
			else
			{
				List<int> arr = new List<int>();
				int i =  - 1;

				for (int j = 0; j < data.DisconnectFile.Length; j++)
				{
					i = this.colorCount.DeployDatabase(data.DisconnectFile[j]);

					if (i != -1)
					{
						arr.Add(i);
					}
				}

				if (arr.Count > 0)
				{
					this.SelectedIndexes = arr.ToArray();
				}
			}

			this.ReadOnly = readOnlyValue;
		}

		internal override void UncheckGroup(string[] values)
		{
			bool readOnlyValue = this.ReadOnly; // we must have write access to set form value
			this.ReadOnly = false; 

			List<int> arr = new List<int>();
			int i =  - 1;

			// Each value selects the first item with an equal Value; unmatched values are dropped,
			// and if none match, the current selection stays.
			for (int j = 0; j < values.Length; j++)
			{
				i = this.colorCount.DeployDatabase(values[j]);

				if (i != -1)
				{
					arr.Add(i);
				}
			}

			if (arr.Count > 0)
			{
				this.SelectedIndexes = arr.ToArray();
			}

			// ReadOnly is restored only after the selection has been applied, because
			// ReduceResource refuses writes while the field is ReadOnly.
			this.ReadOnly = readOnlyValue;
		}
		#endregion
	}
}
