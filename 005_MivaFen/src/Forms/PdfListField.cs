using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Forms
{
	public abstract class PdfListField : PdfField
	{
		#region Fields

		/// <summary>
		/// Set when an editable field receives a string that matches no item; OpenPath then returns
		/// the base value instead of an item's value.
		/// </summary>
		protected bool isUnlistedValue;
		/// <summary>
		/// Filled from flag bit 18 in PopulateField; only when it is true does OpenPath keep a
		/// value that matches no item.
		/// </summary>
		protected bool edit;
		internal PdfListItemCollection filterAvailable;
		/// <summary>
		/// -1 means nothing is selected.
		/// </summary>
		protected int selectedIndex;
		/// <summary>
		/// Null when nothing is selected. When set through SelectedIndexes it holds the kept
		/// indexes in ascending order.
		/// </summary>
		protected int[] selectedIndexes;

		#endregion

		#region Constructors

		internal PdfListField(string fieldName) : base(fieldName)
		{
			edit = false;
			isUnlistedValue = false;
			filterAvailable = new PdfListItemCollection(this);
			selectedIndex = -1;
			selectedIndexes = null;
		}

		#endregion

		#region Properties

		public PdfListItemCollection Items
		{
			get => filterAvailable;
		}

		public bool Sort
		{
			get => (ConnectDeployment & (1 << 19)) == (1 << 19);
            set
			{
				var i = ConnectDeployment;
				if (value)
				{
					i |= (1 << 19);
				}
				else
				{
					i &= ~(1 << 19);
				}

				ConnectDeployment = i;
			}
		}

		public bool CommitOnSelectionChange
		{
			get => (ConnectDeployment & (1 << 26)) == (1 << 26);
            set
			{
				var i = ConnectDeployment;
				if (value)
				{
					i |= (1 << 26);
				}
				else
				{
					i &= ~(1 << 26);
				}

				ConnectDeployment = i;
			}
		}

		private int CurrentIndex
		{
			get => selectedIndex;
            set
			{
				// Does nothing when the index is unchanged, so widgets are not redrawn. Otherwise
				// the array is kept as the one-element form of the index.
				if (selectedIndex != value)
				{
					selectedIndex = value;
					selectedIndexes = value != -1 ? new int[] { value } : null;

					base.SetFieldValue(selectedIndex != -1 ? SelectedItem.Value : null);

					for (var i = 0; i < Widgets.Count; i++)
					{
						Widgets[i].UpdateAssistant(true);
					}
				}
			}
		}

		public int SelectedIndex
		{
			get => selectedIndex;
            set
			{
				// Accepts -1 through Count - 1; with 3 items that is -1, 0, 1 or 2.
				if (value < -1 || value >= filterAvailable.Count)
				{
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(137439), SelectionResolver.NavigateProcess(137466));
				}

				isUnlistedValue = false;

				CurrentIndex = value;

				PdfCosArray array = null;

				if (selectedIndex >= 0)
				{
					array = new PdfCosArray(new double[] { selectedIndex });
				}

				OrderForm[PdfNames.I] = array;
			}
		}

		public int[] SelectedIndexes
		{
			get => selectedIndexes;
            set
			{
				isUnlistedValue = false;

				PdfCosArray widgets = null;
				PdfCosArray array = null;

				var sel = new List<int>();

				selectedIndex = -1;
				selectedIndexes = null;

				if (value != null)
				{
					// Sorts the caller's array in place. Negative and out-of-range indexes are
					// dropped, and duplicates pass through. With 4 items, [5, -1, 2] gives I =
					// [2], V = [value of item 2] and SelectedIndex 2.
					Array.Sort(value);
					widgets = new PdfCosArray();
					array = new PdfCosArray();
					for (var i = 0; i < value.Length; i++)
					{
						if (value[i] < 0)
						{
							continue;
						}

						if (value[i] >= filterAvailable.Count)
						{
							continue;
						}

						widgets.Add(new PdfCosNumber(value[i]));
						array.Add(new PdfCosString(filterAvailable[value[i]].Value));
						sel.Add(value[i]);
					}

					if (widgets.Length == 0)
					{
						widgets = null;
					}

					if (array.Length == 0)
					{
						array = null;
					}

					// SelectedIndex becomes the smallest kept index.
					if (sel.Count != 0)
					{
						selectedIndex = sel[0];
						selectedIndexes = sel.ToArray();
					}
					else
					{
						selectedIndex = -1;
						selectedIndexes = null;
					}
				}

				// Both entries are written even when value is null, and they become null when no
				// index is valid.
				OrderForm[PdfNames.I] = widgets;
				OrderForm[PdfNames.V] = array;

				for (var i = 0; i < Widgets.Count; i++)
				{
					Widgets[i].UpdateAssistant(true);
				}
			}
		}

		public PdfListItem SelectedItem
		{
			get
			{
				if (selectedIndex == -1)
				{
					return null;
				}

				return filterAvailable[selectedIndex];
			}
            set
			{
				// A null item gives -1 and clears the selection; a non-null item that is not in
				// the list throws.
				var i = filterAvailable.IndexOf(value);

				if (i == -1)
				{
					if (value != null)
					{
						throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(137624), SelectionResolver.NavigateProcess(137649));
					}
				}

				isUnlistedValue = false;
				SelectedIndex = i;
			}
		}

		internal string OpenPath
		{
			get
			{
				// In the unlisted state the base value is returned, or an empty string when it is
				// null.
				if (isUnlistedValue is true)
				{
					if (value is null)
					{
						return string.Empty;
					}

					return value.ToString();
				}

				if (selectedIndex == -1)
				{
					return null;
				}

				return filterAvailable[selectedIndex].Value;
			}
            set
			{
				// Read-only fields ignore writes, which is why the group and print methods lift
				// ReadOnly first.
				if (ReadOnly)
				{
					return;
				}

				if (value is null)
				{
					isUnlistedValue = false;
					CurrentIndex = -1;
				}
				else
				{
					var found = false;
					var i = 0;
					// The first item with an equal Value is selected. On a miss, the selection is
					// cleared and the string is kept as an unlisted value only when edit is true.
					while (i < filterAvailable.Count)
					{
						if (filterAvailable[i].Value == value)
						{
							SelectedIndex = i;
							found = true;
							break;
						}

						i++;
					}

					if (!found)
					{
						CurrentIndex = -1;

						if (edit)
						{
							isUnlistedValue = true;
							base.SetFieldValue(value);
						}
					}
				}
			}
		}

		#endregion

		#region Methods

		protected internal void PopulateField()
		{
			var readFormValue = true;
			string value = null;
			var optValues = new List<string>();
			var indexes = new List<int>();
			var sel = new List<int>();

			if (OrderForm[PdfNames.V] is PdfCosString aValue)
			{
				value = aValue.Value;
				optValues.Add(value);
			}

			if (OrderForm[PdfNames.V] is PdfCosArray values)
			{
				readFormValue = false;
				for (var i = 0; i < values.Length; i++)
				{
					aValue = values[i] as PdfCosString;
					if (aValue != null)
					{
						optValues.Add(aValue.Value);
					}
				}
			}

			if (OrderForm[PdfNames.I] is PdfCosArray selected)
			{
				readFormValue = false;
				indexes.AddRange(selected.CheckFunction());
			}

			if (indexes.Count != optValues.Count)
			{
				indexes.Clear();
			}

			edit = (ConnectDeployment & (1 << 18)) == (1 << 18);

			// Sync is suspended because these items already exist in Opt; adding them through the
			// collection would insert them a second time.
			filterAvailable.DisconnectForm = true;

			if (OrderForm[PdfNames.Opt] is PdfCosArray options)
			{
				for (var i = 0; i < options.Length; i++)
				{
					PdfListItem listItem = null;
					// A pair's element 0 is the export value and element 1 is the display name. A
					// missing element copies the other, and an entry with neither is skipped. A
					// plain string entry is rewritten in Opt as a two-element pair.
					if (options.OpenNetwork(i) is PdfCosArray availableOption)
					{
						string markValue = null;
						string markName = null;

						if (availableOption.OpenNetwork(0) is PdfCosString name)
						{
							markValue = name.Value;
						}

						if (availableOption.OpenNetwork(1) is PdfCosString val)
						{
							markName = val.Value;
						}

                        if (markValue is null)
                        {
                            markValue = markName;
                        }

                        if (markName is null)
                        {
                            markName = markValue;
                        }

						if (markValue != null && markName != null)
						{
							listItem = new PdfListItem(markName, markValue);
						}
					}
					else if (options.OpenNetwork(i) is PdfCosString availableItem)
					{
						listItem = new PdfListItem(availableItem.Value, availableItem.Value);
						availableOption = new PdfCosArray();
						availableOption.Add(new PdfCosString(availableItem.Value));
						availableOption.Add(new PdfCosString(availableItem.Value));
						options[i] = availableOption;
					}

					if (listItem != null)
					{
						filterAvailable.Add(listItem);
					}
				}
			}

			// With a single V string and no I, matching items set selectedIndex directly, so when
			// several items share the value the last one wins. Otherwise an item is selected if
			// its index is in I, or by value only when no indexes were kept.
			for (var i = 0; i < filterAvailable.Count; i++)
			{
				if (readFormValue)
				{
					if (filterAvailable[i].Value == value)
					{
						selectedIndex = i;
						continue;
					}
				}

				if (indexes.Contains(i))
				{
					sel.Add(i);
				}
				else if (optValues.Contains(filterAvailable[i].Value))
				{
					if (indexes.Count == 0)
					{
						sel.Add(i);
					}
				}
			}

			// selectedIndexes is filled only here, so a single V string leaves it null.
			if (sel.Count > 0)
			{
				selectedIndex = sel[0];
				selectedIndexes = sel.ToArray();
			}

			filterAvailable.DisconnectForm = false;
		}

		/// <summary>
		/// An int goes to CurrentIndex without the range check SelectedIndex applies. An int array
		/// goes through SelectedIndexes, and any other value is matched as a string through
		/// OpenPath.
		/// </summary>
		protected override void SetFieldValue(object value)
		{
            if (value is null)
			{
				CurrentIndex = -1;
				selectedIndexes = null;
			}
            else if (value is int v)
			{
				CurrentIndex = v;
			}
            else if (value is int[] @set)
			{
				SelectedIndexes = @set;
			}
			else
			{
				OpenPath = value.ToString();
			}
		}

		#endregion

		#region Internal Methods

		internal override void ExitGroup(ActivityDesigner fieldData)
		{
			var readOnly = ReadOnly;
			ReadOnly = false;

			// A null BuildPage means a single value. Otherwise each string is mapped to an item
			// index, and if none match the selection is left unchanged.
			if (fieldData.BuildPage == null)
			{
				OpenPath = fieldData.DeleteAddin;
			}
			else
			{
				var indexes = new List<int>();
				var index = -1;
				for (var i = 0; i < fieldData.BuildPage.Length; i++)
				{
					index = filterAvailable.ResolveServer(fieldData.BuildPage[i]);
					if (index != -1)
					{
						indexes.Add(index);
					}
				}

				if (indexes.Count > 0)
				{
					SelectedIndexes = indexes.ToArray();
				}
			}

			ReadOnly = readOnly;
		}

		/// <summary>
		/// Same lookup as ExitGroup, over a plain array of values; unmatched values are skipped,
		/// and with no matches the selection is left unchanged.
		/// </summary>
		internal override void PrintControl(string[] itemValues)
		{
			var readOnly = ReadOnly;
			ReadOnly = false;

			var indexes = new List<int>();
			var index = -1;

			for (var i = 0; i < itemValues.Length; i++)
			{
				index = filterAvailable.ResolveServer(itemValues[i]);
				if (index != -1)
				{
					indexes.Add(index);
				}
			}

			if (indexes.Count > 0)
			{
				SelectedIndexes = indexes.ToArray();
			}

			ReadOnly = readOnly;
		}

		#endregion Internal Methods
	}
}
