using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using System.Collections.Generic;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Forms
{	
	public abstract class PdfListField : PdfField
	{
		/// <summary>
		/// True when an editable field holds a value that matches no item; OpenStream then reports
		/// that value instead of an item's.
		/// </summary>
		protected bool isUnlistedValue;
		/// <summary>
		/// Mirrors the Edit flag; it is read from the flags only in PopulateField.
		/// </summary>
		protected bool edit;
		internal PdfListItemCollection variableCount;		
		/// <summary>
		/// -1 means no selection. Wherever both are assigned here, selectedIndexes is either null
		/// or starts with selectedIndex.
		/// </summary>
		protected int selectedIndex;	
		protected int[] selectedIndexes;

		internal PdfListField(string name)
			: base(name)
		{
			edit = false;
			
			isUnlistedValue = false;

			variableCount = new PdfListItemCollection(this);

			selectedIndex = -1;

			selectedIndexes = null;
		}

		public PdfListItemCollection Items
        {
            get { return variableCount; }
        }

		public bool Sort
		{
			get
			{
				return (BatchBuildTemplate & (int)PdfFieldFlags.Sort) == (int)PdfFieldFlags.Sort;
			}
			set
			{
				int flags = BatchBuildTemplate;

				if (value)
				{
					flags |=  (int)PdfFieldFlags.Sort;
				}
				else
				{
					flags &= ~((int)PdfFieldFlags.Sort);
				}

                BatchBuildTemplate = flags;
			}
		}

		public bool CommitOnSelectionChange
		{
			get
			{
				return (BatchBuildTemplate & (int)PdfFieldFlags.CommitOnSelectionChange) == (int)PdfFieldFlags.CommitOnSelectionChange;
			}
			set
			{
				int flags = BatchBuildTemplate;

				if (value)
				{
					flags |= (int)PdfFieldFlags.CommitOnSelectionChange;
				}
				else
				{
					flags &= ~((int)PdfFieldFlags.CommitOnSelectionChange);
				}
				
				BatchBuildTemplate = flags;
			}
		}

		private int InternalSelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				// Nothing happens when the index is unchanged, so repeating a value neither
				// rewrites the value nor redraws. Otherwise the multi-selection collapses to this
				// one index, the base value becomes the item's export value (or null), and every
				// widget redraws. There is no range check here.
				if (selectedIndex != value)
				{
					selectedIndex = value;

					selectedIndexes = value != -1 ? new int[] { value } : null;

					base.SetFieldValue(selectedIndex != -1 ? SelectedItem.Value : null);

					for (int i = 0; i < Widgets.Count; i++)
					{
						Widgets[i].UnregisterAddin(true);
					}
				}
			}
		}

		public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				// -1 clears the selection, and any other value must address an existing item, so
				// an empty list accepts only -1.
				if (value < -1 || value >= variableCount.Count)
				{
					throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(137439), FileCollection.DetachQueue(137466));
				}

				isUnlistedValue = false;

				InternalSelectedIndex = value;

				PdfCosArray indexArray = null;

				if (selectedIndex >= 0)
				{
					indexArray = new PdfCosArray(new double[] { selectedIndex });
				}

				AllocateResource[MivaFen.Core.PdfNames.I] = indexArray;
			}
		}

		public int[] SelectedIndexes
		{
			get
			{
				return selectedIndexes;
			}
			set
			{
				isUnlistedValue = false;

				PdfCosArray indexArray = null;

				PdfCosArray valueArray = null;

				List<int> validIndexes = new List<int>();

				if (value != null)
				{
					// Array.Sort reorders the caller's array in place, so the stored selection is
					// ascending and its smallest valid index becomes selectedIndex.
					Array.Sort<int>(value);

					indexArray = new PdfCosArray();

					valueArray = new PdfCosArray();
					
					// Out-of-range indexes are skipped silently and duplicates are kept. With 6
					// items, {5, 1, 9} becomes I = [1 5], with V holding the export values of
					// items 1 and 5, and selectedIndex 1.
					for (int i = 0; i < value.Length; i++)
					{
						if (value[i] >= 0 && value[i] < variableCount.Count)
						{
							indexArray.Add(new PdfCosNumber(value[i]));

							valueArray.Add(new PdfCosString(variableCount[value[i]].Value));

							validIndexes.Add(value[i]);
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
	
					if (validIndexes.Count != 0)
					{
						selectedIndex = validIndexes[0];

						selectedIndexes = validIndexes.ToArray();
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

				AllocateResource[MivaFen.Core.PdfNames.I] = indexArray;

				AllocateResource[MivaFen.Core.PdfNames.V] = valueArray;				

				for (int i = 0; i < Widgets.Count; i++)
				{
					Widgets[i].UnregisterAddin(true);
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

				return variableCount[selectedIndex];
			}
			set
			{
				// When IndexOf returns -1, null clears the selection and any other item throws.
				int index = variableCount.IndexOf(value);

				if (index == -1)
				{
					if (value != null)
					{
						throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(137624), FileCollection.DetachQueue(137649));
					}
				}

				isUnlistedValue = false;

				SelectedIndex = index;
			}
		}

        internal string OpenStream
		{ 
			get
			{ 
				// An unlisted value is returned as text, or as an empty string when null.
				// Otherwise the result is the selected item's export value, or null when nothing
				// is selected.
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

				return variableCount[selectedIndex].Value;
			}
			set
			{
				// Writes are ignored on a read-only field, which is why the import methods lift
				// ReadOnly around them.
				if (!ReadOnly)
				{
					if (value == null)
					{		
						isUnlistedValue = false;

						InternalSelectedIndex = -1;

						return;
					}

					bool found = false;

					// The first item whose export value matches with ordinal string equality is
					// selected.
					for (int i = 0; i < variableCount.Count; i++)
					{
						if (variableCount[i].Value == value)
						{
							SelectedIndex = i;

							found = true;

							break;
						}
					}

					if (!found)
					{
						// A value that is not in the list is kept only when the field is editable;
						// in both cases no item stays selected.
						if (edit)
						{
							isUnlistedValue = true;

							base.SetFieldValue(value);
						}
						
						InternalSelectedIndex = -1;
					}
				}
			} 
        }

		protected internal void PopulateField()
		{		
			bool singleValue = true;

			string currentValue = null;

			List<string> values = new List<string>();

			List<int> indexes = new List<int>();

			List<int> selection = new List<int>();

			PdfCosString stringValue = AllocateResource[MivaFen.Core.PdfNames.V] as PdfCosString;

			if (stringValue != null)
			{
				currentValue = stringValue.Value;

				values.Add(currentValue);
			}

			PdfCosArray valueArray = AllocateResource[MivaFen.Core.PdfNames.V] as PdfCosArray;

			if (valueArray != null)
			{
				singleValue = false;

				for (int j = 0; j < valueArray.Length; j++)
				{
					stringValue = valueArray[j] as PdfCosString;

					if (stringValue != null)
					{
						values.Add(stringValue.Value);						
					}
				}
			}

			PdfCosArray indexArray = AllocateResource[MivaFen.Core.PdfNames.I] as PdfCosArray;
			
			if (indexArray != null)
			{
				singleValue = false;

				indexes.AddRange(indexArray.DetachConnection());
			}
			
			if (indexes.Count != values.Count)
			{
				indexes.Clear();
			}
			
			edit = (BatchBuildTemplate & (int)PdfFieldFlags.Edit) == (int)PdfFieldFlags.Edit;

			// Sync is suspended while loading, so adding items does not append duplicate entries
			// to the Opt array being read.
			variableCount.ExtractWindow = true;

			PdfCosArray options = AllocateResource[MivaFen.Core.PdfNames.Opt] as PdfCosArray;

			if (options != null)
			{
				for (int j = 0; j < options.Length; j++)
				{
					PdfListItem item = null;

					// An Opt entry is either a pair of export value and display name, or a single
					// string. A missing half of a pair is copied from the other half, and a pair
					// with neither string is skipped.
					PdfCosArray option = options.DisconnectSymbol(j) as PdfCosArray;

					if (option != null)
					{
						string itemValue = null;

						string itemName = null;

						PdfCosString valueString = option.DisconnectSymbol(0) as PdfCosString;

						if (valueString != null)
						{
							itemValue = valueString.Value;
						}

						PdfCosString nameString = option.DisconnectSymbol(1) as PdfCosString;

						if (nameString != null)
						{
							itemName = nameString.Value;
						}

						if (itemValue == null)
						{
							itemValue = itemName;
						}

						if (itemName == null)
						{
							itemName = itemValue;
						}

						if (itemValue != null && itemName != null)
						{
							item = new PdfListItem(itemName, itemValue);
						}
					}
					else
					{
						// A plain string entry is rewritten in place as a two-element pair, the
						// same shape the collection writes for new items.
						PdfCosString optionString = options.DisconnectSymbol(j) as PdfCosString;

						if (optionString != null)
						{
							item = new PdfListItem(optionString.Value, optionString.Value);

							option = new PdfCosArray();

							option.Add(new PdfCosString(optionString.Value));

							option.Add(new PdfCosString(optionString.Value));

							options[j] = option;
						}
					}

					if (item != null)
					{
						variableCount.Add(item);
					}
				}
			}
			
			for (int j = 0; j < variableCount.Count; j++)
			{
				// With a single V string, each item whose value equals it becomes selectedIndex,
				// so the last match wins and selectedIndexes is not touched.
				if (singleValue)
				{
					if (variableCount[j].Value == currentValue)
					{
						selectedIndex = j;

						continue;
					}
				}
				
				if (indexes.Contains(j))
				{
					selection.Add(j);
				}
				else if (values.Contains(variableCount[j].Value))
				{
					if (indexes.Count == 0)
					{						
						selection.Add(j);
					}
				}
			}

			// Multi-value matching sets selectedIndex to the lowest matching item, since items are
			// scanned in order.
			if (selection.Count > 0)
			{
				selectedIndex = selection[0];

				selectedIndexes = selection.ToArray();
			}

			variableCount.ExtractWindow = false;
		}

		protected override void SetFieldValue(object value)
		{
			// Null clears both fields directly. An int goes to InternalSelectedIndex, bypassing
			// the range check of SelectedIndex; an int array goes through SelectedIndexes;
			// anything else is matched as text through OpenStream.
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

			OpenStream = value.ToString();
		}

		internal override void TestStub(ActivityProvider data)
		{
			bool wasReadOnly = ReadOnly;

			ReadOnly = false;

			// With no value array, the single value goes through OpenStream. Otherwise values
			// become item indexes by export value, unmatched ones are dropped, and if none match
			// the selection is left unchanged.
			if (data.PrintServer == null)
			{
				OpenStream = data.ChangeNode;
			}
			else
			{
				List<int> indexes = new List<int>();
				
				int index = -1;
			
				for (int i = 0; i < data.PrintServer.Length; i++)
				{
					index = variableCount.JoinPlugin(data.PrintServer[i]);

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

			ReadOnly = wasReadOnly;
		}

		internal override void ToggleForm(string[] values)
		{
			// ReadOnly is cleared for the update and restored afterwards. Values are matched as in
			// TestStub, and an array with no match leaves the selection as it was.
			bool wasReadOnly = ReadOnly;

			ReadOnly = false;

			List<int> indexes = new List<int>();
				
			int index = -1;
			
			for (int i = 0; i < values.Length; i++)
			{
				index = variableCount.JoinPlugin(values[i]);

				if (index != -1)
				{
					indexes.Add(index);
				}
			}

			if (indexes.Count > 0)
			{
				SelectedIndexes = indexes.ToArray();
			}

			ReadOnly = wasReadOnly;
		}
	}
}
