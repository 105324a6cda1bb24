using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Forms
{
	public abstract class PdfListField : PdfField
	{
		/// <summary>
		/// True while the field value is free text that matches no item.
		/// </summary>
		protected bool isUnlistedValue;
		/// <summary>
		/// Set only by PopulateField from the Edit flag; decides whether unmatched text is accepted
		/// as the value.
		/// </summary>
		protected bool edit;
		internal PdfListItemCollection lastOutput;
		/// <summary>
		/// -1 means nothing is selected, the same -1 that SelectedIndex accepts as "clear".
		/// </summary>
		protected int selectedIndex;
		protected int[] selectedIndexes;

		internal PdfListField(string name)
			: base(name)
		{
			this.edit = false;
			this.isUnlistedValue = false;
			this.lastOutput = new PdfListItemCollection(this);
			this.selectedIndex = -1;
			this.selectedIndexes = null;
		}

		public PdfListItemCollection Items
		{
			get { return this.lastOutput; }
		}

		/// <summary>
		/// Sort and CommitOnSelectionChange each map to one bit of HideDialog; their setters leave
		/// the other bits untouched.
		/// </summary>
		public bool Sort
		{
			get { return ((this.HideDialog & (int)PdfFieldFlags.Sort) == (int)PdfFieldFlags.Sort); }
			set
			{
				int flags = this.HideDialog;
				if (value)
				{
					flags |= (int)PdfFieldFlags.Sort;
				}
				else
				{
					flags &= ~((int)PdfFieldFlags.Sort);
				}
				this.HideDialog = flags;
			}
		}

		public bool CommitOnSelectionChange
		{
			get { return ((this.HideDialog & (int)PdfFieldFlags.CommitOnSelChange) == (int)PdfFieldFlags.CommitOnSelChange); }
			set
			{
				int flags = this.HideDialog;
				if (value)
				{
					flags |= (int)PdfFieldFlags.CommitOnSelChange;
				}
				else
				{
					flags &= ~((int)PdfFieldFlags.CommitOnSelChange);
				}
				this.HideDialog = flags;
			}
		}

		/// <summary>
		/// Acts only on a real change: the index list becomes a one-element array or null, the base
		/// value becomes the item's export value, and every widget redraws. It does not touch I,
		/// which SelectedIndex writes itself.
		/// </summary>
		private int SelectedIndexInternal
		{
			get { return this.selectedIndex; }
			set
			{
				if (this.selectedIndex != value)
				{
					this.selectedIndex = value;
					this.selectedIndexes = (value != -1 ? new int[] { value } : null);
					base.SetFieldValue(this.selectedIndex != -1 ? this.SelectedItem.Value : null);
					for (int i = 0; i < this.Widgets.Count; i++)
					{
						this.Widgets[i].ShowNode(true);
					}
				}
			}
		}

		public int SelectedIndex
		{
			get { return this.selectedIndex; }
			set
			{
				if (value < -1 || value >= this.lastOutput.Count)
				{
					throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(137698), MemoryInfo.BatchBuildMethod(137725));
				}
				this.isUnlistedValue = false;
				this.SelectedIndexInternal = value;
				PdfCosArray indexArray = null;
				if (this.selectedIndex >= 0)
				{
					indexArray = new PdfCosArray(new double[] { this.selectedIndex });
				}
				this.OpenToolbar[PdfNames.I] = indexArray;
			}
		}

		public int[] SelectedIndexes
		{
			get { return this.selectedIndexes; }
			set
			{
				this.isUnlistedValue = false;
				PdfCosArray indexArray = null;
				PdfCosArray valueArray = null;
				List<int> validIndexes = new List<int>();

				if (value != null)
				{
					// Sorts the caller's array in place. Negative or too-large indexes are dropped
					// and duplicates kept; for example {5, -1, 2} with 4 items gives I [2], V
					// holding item 2's value, and SelectedIndex 2.
					Array.Sort(value);

					indexArray = new PdfCosArray();
					valueArray = new PdfCosArray();
					for (int i = 0; i < value.Length; i++)
					{
						if (value[i] >= 0)
						{
							if (value[i] < this.lastOutput.Count)
							{
								indexArray.Add(new PdfCosNumber(value[i]));
								valueArray.Add(new PdfCosString(this.lastOutput[value[i]].Value));
								validIndexes.Add(value[i]);
							}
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
						this.selectedIndex = validIndexes[0];
						this.selectedIndexes = validIndexes.ToArray();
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
				this.OpenToolbar[PdfNames.I] = indexArray;
				this.OpenToolbar[PdfNames.V] = valueArray;
				for (int i = 0; i < this.Widgets.Count; i++)
				{
					this.Widgets[i].ShowNode(true);
				}
			}
		}

		public PdfListItem SelectedItem
		{
			get
			{
				if (this.selectedIndex == -1)
				{
					return null;
				}
				return this.lastOutput[this.selectedIndex];
			}
			set
			{
				// Null yields index -1 and clears the selection; an item not in the list throws.
				int num = this.lastOutput.IndexOf(value);
				if (num == -1 && value != null)
				{
					throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(137883), MemoryInfo.BatchBuildMethod(137908));
				}
				this.isUnlistedValue = false;
				this.SelectedIndex = num;
			}
		}

		/// <summary>
		/// Returns the free text while an unlisted value is set, the selected item's export value
		/// otherwise, or null when nothing is selected.
		/// </summary>
		internal string ReduceDisk
		{
			get
			{
				if (this.isUnlistedValue)
				{
					if (value == null)
					{
						return "";
					}
					return value.ToString();
				}
				if (this.selectedIndex == -1)
				{
					return null;
				}
				return this.lastOutput[this.selectedIndex].Value;
			}
			set
			{
				// Writes are ignored while ReadOnly is set, which is why the merge methods lift it
				// first.
				if (!this.ReadOnly)
				{
					if (value == null)
					{
						this.isUnlistedValue = false;
						this.SelectedIndexInternal = -1;
						return;
					}
					bool found = false;

					// The first item with a matching export value wins, so duplicate values always
					// select the lowest index.
					for (int i = 0; i < this.lastOutput.Count; i++)
					{
						if (this.lastOutput[i].Value == value)
						{
							this.SelectedIndex = i;
							found = true;
							break;
						}
					}
					// With no match the selection is cleared, and the text becomes the field value
					// only if the Edit flag was set.
					if (!found)
					{
						this.SelectedIndexInternal = -1;
						if (this.edit)
						{
							this.isUnlistedValue = true;
							base.SetFieldValue(value);
						}
					}
				}
			}
		}

		protected internal void PopulateField()
		{
			bool isSingleValue = true;
			string singleValue = null;
			List<string> values = new List<string>();
			List<int> indexes = new List<int>();

			List<int> selection = new List<int>();
			PdfCosString cosString = this.OpenToolbar[PdfNames.V] as PdfCosString;
			if (cosString != null)
			{
				singleValue = cosString.Value;
				values.Add(singleValue);
			}
			PdfCosArray valueArray = this.OpenToolbar[PdfNames.V] as PdfCosArray;
			if (valueArray != null)
			{
				isSingleValue = false;
				for (int i = 0; i < valueArray.Length; i++)
				{
					cosString = valueArray[i] as PdfCosString;
					if (cosString != null)
					{
						values.Add(cosString.Value);
					}
				}
			}
			PdfCosArray indexArray = this.OpenToolbar[PdfNames.I] as PdfCosArray;
			if (indexArray != null)
			{
				isSingleValue = false;
				indexes.AddRange(indexArray.DeleteDialog());
			}
			if (indexes.Count != values.Count)
			{
				indexes.Clear();
			}
			this.edit = (this.HideDialog & (int)PdfFieldFlags.Edit) == (int)PdfFieldFlags.Edit;

			// GenerateIcon suppresses mirroring into Opt while items are being read from Opt
			// itself.
			this.lastOutput.GenerateIcon = true;
			PdfCosArray options = this.OpenToolbar[PdfNames.Opt] as PdfCosArray;
			if (options != null)
			{
				for (int i = 0; i < options.Length; i++)
				{
					PdfListItem item = null;
					// An option pair is [export, display]. A missing part takes the other part's
					// value, and an option with neither part is skipped.
					PdfCosArray option = options.OrderTeltanex(i) as PdfCosArray;
					if (option != null)
					{
						string exportValue = null;
						string displayName = null;
						PdfCosString exportString = option.OrderTeltanex(0) as PdfCosString;
						if (exportString != null)
						{
							exportValue = exportString.Value;
						}
						PdfCosString nameString = option.OrderTeltanex(1) as PdfCosString;
						if (nameString != null)
						{
							displayName = nameString.Value;
						}
						if (exportValue == null)
						{
							exportValue = displayName;
						}
						if (displayName == null)
						{
							displayName = exportValue;
						}

						if (exportValue != null && displayName != null)
						{
							item = new PdfListItem(displayName, exportValue);
						}
					}
					else
					{
						// A plain string option becomes an item whose name and value are equal,
						// and Opt is rewritten to the pair form at the same index.
						PdfCosString optionString = options.OrderTeltanex(i) as PdfCosString;
						if (optionString != null)
						{
							item = new PdfListItem(optionString.Value, optionString.Value);
							option = new PdfCosArray();
							option.Add(new PdfCosString(optionString.Value));
							option.Add(new PdfCosString(optionString.Value));
							options[i] = option;
						}
					}
					if (item != null)
					{
						this.lastOutput.Add(item);
					}
				}
			}

			for (int i = 0; i < this.lastOutput.Count; i++)
			{
				if (isSingleValue)
				{
					if (this.lastOutput[i].Value == singleValue)
					{
						this.selectedIndex = i;
						continue;
					}
				}
				if (indexes.Contains(i))
				{
					selection.Add(i);
				}
				else if (values.Contains(this.lastOutput[i].Value) && indexes.Count == 0)
				{
					selection.Add(i);
				}
			}
			// A non-empty list sets both fields, and its first entry becomes selectedIndex.
			if (selection.Count > 0)
			{
				this.selectedIndex = selection[0];
				this.selectedIndexes = selection.ToArray();
			}
			this.lastOutput.GenerateIcon = false;
		}

		/// <summary>
		/// Null clears everything; an int goes through SelectedIndex, an int array through
		/// SelectedIndexes, and anything else is matched as text.
		/// </summary>
		protected override void SetFieldValue(object value)
		{
			if (value == null)
			{
				this.isUnlistedValue = false;
				this.SelectedIndexInternal = -1;
				this.selectedIndexes = null;
				base.SetFieldValue(null);
				return;
			}
			if (value is int)
			{
				this.SelectedIndex = (int)value;
				return;
			}
			if (value is int[])
			{
				this.SelectedIndexes = (int[])value;
				return;
			}
			this.ReduceDisk = value.ToString();

		}

		/// <summary>
		/// Takes either one text value or an array of export values. Unmatched values are dropped,
		/// and an array where nothing matches leaves the selection unchanged. ReadOnly is lifted so
		/// that ReduceDisk accepts the write.
		/// </summary>
		internal override void DeletePath(ConnectionFactory source)
		{
			bool readOnly = this.ReadOnly;
			this.ReadOnly = false;
			if (source.SelectActivator == null)
			{
				this.ReduceDisk = source.ConnectPath;

			}
			else
			{

				List<int> indexes = new List<int>();
				int index = -1;
				for (int i = 0; i < source.SelectActivator.Length; i++)
				{
					index = this.lastOutput.AttachEmulator(source.SelectActivator[i]);
					if (index != (-1))
					{
						indexes.Add(index);
					}
				}
				if (indexes.Count > 0)
				{
					this.SelectedIndexes = indexes.ToArray();
				}
			}
			this.ReadOnly = readOnly;
		}

		/// <summary>
		/// Uses the same matching as the array branch of DeletePath.
		/// </summary>
		internal override void OpenDevice(string[] values)
		{
			bool readOnly = this.ReadOnly;
			this.ReadOnly = false;
			List<int> indexes = new List<int>();
			int index = -1;
			for (int i = 0; i < values.Length; i++)
			{
				index = this.lastOutput.AttachEmulator(values[i]);
				if (index != (-1))
				{
					indexes.Add(index);
				}
			}
			if (indexes.Count > 0)
			{
				this.SelectedIndexes = indexes.ToArray();
			}
			this.ReadOnly = readOnly;
		}
	}
}
