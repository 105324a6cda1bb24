using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a PDF Listbox field.
	/// </summary>
	///
	public class PdfListBoxField : PdfListField
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfListBoxField"/> class.
		/// </summary>
		///
		/// <param name="name">The field name.</param>
		public PdfListBoxField(string name) : base(name)
		{
			ValidateName(name);
			Type = PdfFieldType.ListBox;
			FieldDictionary[PdfNames.FT] = PdfNames.Ch;
			FieldDictionary[PdfNames.Type] = PdfNames.Annot;
			FieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
			FieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			FieldDictionary[PdfNames.F] = new PdfCosNumber(4);
			FieldDictionary[PdfNames.T] = new PdfCosString(name);
			FieldDictionary[PdfNames.Opt] = new PdfCosArray();

			PdfCosDictionary appearanceCharacteristicsDictionary = new PdfCosDictionary();
			appearanceCharacteristicsDictionary[PdfNames.S] = PdfNames.S;
			appearanceCharacteristicsDictionary[PdfNames.W] = new PdfCosNumber(1);
			FieldDictionary[PdfNames.BS] = appearanceCharacteristicsDictionary;

			RootDictionary = FormFieldHelper.ExpandDottedName(FieldDictionary);

			LoadWidgets();
			Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
		}

		internal PdfListBoxField(string fieldName, PdfCosDictionary fieldDictionary, bool assignName) : base(fieldName) 
		{
			Type = PdfFieldType.ListBox;
            if (!(fieldDictionary[PdfNames.Opt] is PdfCosArray pdfCosArray))
            {
                pdfCosArray = new PdfCosArray();
                fieldDictionary[PdfNames.Opt] = pdfCosArray;
            }
            FieldDictionary = fieldDictionary;

            if (assignName)
            {
                name = fieldName;
                RootDictionary = FormFieldHelper.ExpandDottedName(FieldDictionary);
            }

			LoadWidgets();
			PopulateField();
		}

		/// <summary>
		/// Gets or sets a value that determines whether multiple items can be selected from an item list.
		/// </summary>
		///
		/// <value>
		/// <b>true</b> to allow multiple item selection;
		/// otherwise <b>false</b>, to allow only a single item to be selected. The default value is <b>false</b>.
		/// </value>
		///
		public bool MultiSelect
		{
			// Bit 2097152 (1 << 21) of FieldFlags holds the multiple-selection flag; the setter
			// changes only that bit and leaves the other flags as they are.
			get { return (FieldFlags & 2097152) == 2097152 ? true : false; }
			set
			{
                int flags = FieldFlags;
                if (value)
                {
                    flags |= 2097152;
                }
                else
                {
                    flags &= ~2097152;
                }
                FieldFlags = flags;
			}
		}

		internal override void ApplyFieldFlags(FdfField context) 
		{
            // ReadOnly is cleared for the update so the value setters below are not ignored, and
            // it is restored before the base update runs.
            bool readOnlyFlag = ReadOnly;
            ReadOnly = false;

            if (context.Values == null) 
			{
				// With no template the single value goes through SelectedValue, which selects the
				// matching item, or with edit set keeps it as an unlisted value.
				SelectedValue = context.Value;
			}
			else
			{
                List<int> selectedIndexesCollection = new List<int>();
                int selectedIndex = -1;
                int index = 0;

                while (index < context.Values.Length)
				{
					// Values that match no item return -1 and are dropped, so for example ["a",
					// "zz"] with only "a" listed selects just one index.
					selectedIndex = valuesInstance.IndexOfValue(context.Values[index]);
					if (selectedIndex != -1)
					{
						selectedIndexesCollection.Add(selectedIndex);
					}
					index ++;
				}
				// If nothing matched, the earlier selection stays as it was and is not cleared.
				if (selectedIndexesCollection.Count > 0)
				{
					SelectedIndexes = selectedIndexesCollection.ToArray();
				}
			}

			ReadOnly = readOnlyFlag;

			base.ApplyFieldFlags(context);

			// long.MaxValue marks FieldFlags as unset; in that case the other context values
			// decide which branch updates Sort and CommitOnSelectionChange.
			if (context.FieldFlags != long.MaxValue)
			{
				// Bit 524288 (1 << 19) drives Sort and bit 67108864 (1 << 26) drives
				// CommitOnSelectionChange, the same bits their properties use on FieldFlags.
				Sort = (context.FieldFlags & 524288) == 524288 ? true : false;
				CommitOnSelectionChange = (context.FieldFlags & 67108864) == 67108864 ? true : false;
			}
			else
			{
				if (context.SetFieldFlags != long.MaxValue)
				{
					// A set bit sets the property; a clear bit leaves it as it is.
					if ((context.SetFieldFlags & 524288) == 524288) Sort = true;
					if ((context.SetFieldFlags & 67108864) == 67108864) CommitOnSelectionChange = true;
				}
				if (context.ClearFieldFlags != long.MaxValue)
				{
					// A set bit clears the property; a clear bit leaves it as it is.
					if ((context.ClearFieldFlags & 524288) == 524288) Sort = false;
					if ((context.ClearFieldFlags & 67108864) == 67108864) CommitOnSelectionChange = false;
				}
			}
		}
	}

	/// <summary>
	/// Represents a list box widget annotation.
	/// </summary>
	///
	public class PdfListBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfListBoxWidget"/> class.
		/// </summary>
		///
		public PdfListBoxWidget() : base()
		{
		}

		internal PdfListBoxWidget(PdfCosDictionary option) : base(option)
		{
		}

		internal PdfListBoxField ListBoxField
		{
			get { return Field as PdfListBoxField; }
		}

		internal override void GenerateAppearance()
		{
			// When the rectangle's SelectStore is true nothing is drawn and any earlier appearance
			// is left in place.
			if (StandardRectangle.IsEmpty)
			{
				return;
			}
            PdfStandardRectangle rect = StandardRectangle;

            int rotation = Rotation;
            double width = rect.Width;
            double height = rect.Height;

            // At quarter-turn rotations width and height trade places, so the appearance box is
            // built in the widget's unrotated frame; for example 100x20 at 90 degrees becomes
            // 20x100.
            if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
            {
                double tmp = width;
                width = height;
                height = tmp;
            }

            NormalAppearance = new PdfAnnotationAppearance(width, height);
            NormalAppearance.Graphics.ClearContent();

            // The matrix from GetRotationMatrix is stored on the appearance stream so the rotation is
            // applied when the appearance is shown.
            PdfCosArray matrixArray = GetRotationMatrix();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrixArray;

            // Append default resources.
            CreateBackgroundAppearance(appearance);

            double[] borders = AddBorder(appearance, false);

            // The content is clipped to the area inside the borders, so selection bars and text
            // can't spill over them.
            ContentOperatorWriter.Rectangle(appearance.Graphics.ContentStream.InternalStream, borders[0], borders[1], width - borders[0] - borders[2], height - borders[1] - borders[3], 0);
            ContentOperatorWriter.Clip(appearance.Graphics.ContentStream.InternalStream);

            // With no font only the empty, clipped appearance is written, and no /DR or /DA
            // entries are added.
            if (Font == null)
            {
                return;
            }

            // Add required resources. Required in /DR in AcroForm and in appearance dictionary.
            PdfCosDictionary acroFormResources = CosAnnotation[PdfNames.DR] as PdfCosDictionary;
            if (acroFormResources == null)
            {
                acroFormResources = new PdfCosDictionary();
                CosAnnotation[PdfNames.DR] = acroFormResources;
            }

            // A new font dictionary replaces any existing /DR /Font entry, so fonts already listed
            // there are dropped.
            PdfCosDictionary acroFormFontResources = new PdfCosDictionary();
            acroFormResources[PdfNames.Font] = acroFormFontResources;
            acroFormFontResources[Font.TrimmedBaseFont] = Font.FontDictionary;

            string da = CreateDAContent(Font, TextColor);
            // /DA receives the same font and colour string that is written into the text block
            // below, so the two stay in agreement.
            CosAnnotation[PdfNames.DA] = new PdfCosString(da);

            PdfCosDictionary appearanceResources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (appearanceResources == null)
            {
                appearanceResources = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = appearanceResources;
            }
            PdfCosDictionary appearanceFontResources = appearanceResources[PdfNames.Font] as PdfCosDictionary;
            if (appearanceFontResources == null)
            {
                appearanceFontResources = new PdfCosDictionary();
                appearanceResources[PdfNames.Font] = appearanceFontResources;
            }
            appearanceFontResources[Font.TrimmedBaseFont] = Font.FontDictionary;

            PdfCosArray procedureSetResources = new PdfCosArray();
            procedureSetResources.Add(PdfNames.PDF);
            procedureSetResources.Add(PdfNames.Text);
            procedureSetResources.Add(PdfNames.ImageC);
            procedureSetResources.Add(PdfNames.ImageB);
            procedureSetResources.Add(PdfNames.ImageI);
            appearanceResources[PdfNames.ProcSet] = procedureSetResources;

            //note: use a 1.2 line spacing.
            double leading = 1.2f;
            // For example a 10 pt font gives a 12 pt line height.
            double lineHeight = Font.Size * leading;
            double y = height - borders[3] - Font.Size;
            // When the box is shorter than one font size, the first baseline is set to 1 so it
            // doesn't go negative.
            if (y < 0)
            {
                y = 1;
            }
            // The number of lines that fit is rounded down, so a partial line at the bottom is not
            // counted; for example 50 pt of inner height at 12 pt lines gives 4.
            var lineCount = (int)(((height - borders[1] - borders[3]) / lineHeight));
            var firstExtendedNibs = 0;
            var lastIntersect = ListBoxField.Items.Count - 1;
            // With more items than lines, the visible window starts at the top, and if the single
            // selected index falls below it the window scrolls so that index is the last line; for
            // example 4 lines with index 6 selected shows items 3 to 6.
            if (lineCount < ListBoxField.Items.Count)
            {
                if (ListBoxField.SelectedIndex != -1)
                {
                    if (ListBoxField.SelectedIndex >= lineCount)
                    {
                        lastIntersect = ListBoxField.SelectedIndex;
                        firstExtendedNibs = lastIntersect - lineCount + 1;
                    }
                    else
                    {
                        lastIntersect = lineCount - 1;
                    }
                }
                else
                {
                    lastIntersect = lineCount - 1;
                }
            }

            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\n");

            // When there is no multi-selection array, the single selected index stands in for it,
            // and -1 means nothing is highlighted.
            int[] selectedIndexes = ListBoxField.SelectedIndexes ?? (ListBoxField.SelectedIndex == -1 ? null : new int[] { ListBoxField.SelectedIndex });
            if (selectedIndexes != null)
            {
                for (int index = 0; index < selectedIndexes.Length; index++)
                {
                    // Selection bars are placed relative to the first visible item; the window is
                    // chosen from SelectedIndex alone, so with several selections some bars can
                    // land outside the clipped area.
                    int visibleIndex = selectedIndexes[index] - firstExtendedNibs;
                    double selectionY = height - borders[3] * 2 - lineHeight - visibleIndex * lineHeight;
                    var selectionBrush = new PdfBrush(new PdfRgbColor(0, 0, 224));
                    appearance.Graphics.DrawRectangle(selectionBrush, 0, selectionY, width, lineHeight);
                }
            }
            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "BT\n");
            string fontProperties = CreateDAContent(Font, TextColor);
            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, fontProperties);
            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "\n");

            double relativeY = y;
            double relative = System.Math.Max(borders[0] * 2, 2);
            // The first Td moves to an absolute start point; after that each Td moves by (0,
            // -lineHeight), since Td offsets are relative to the start of the previous line.
            for (int index = firstExtendedNibs; index <= lastIntersect; index++)
            {
                ContentStreamWriter.WriteNumbers(appearance.Graphics.ContentStream.InternalStream, new[] { relative, relativeY });
                ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "Td\n");
                // The item's display Name is encoded with the widget's font and written as is,
                // followed by the Tj operator.
                byte[] buffer = Font.EncodeText(ListBoxField.Items[index].Name, false);
                appearance.Graphics.ContentStream.InternalStream.Write(buffer, 0, buffer.Length);
                ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, " Tj\n");
                relative = 0;
                relativeY = -(Font.Size * leading);
            }

            ContentStreamWriter.WriteText(appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");
            appearance.Graphics.CompressAndClose();
		}
	}

	///<summary>
	/// Represents a PDF list field.
	///</summary>
	///
	public abstract class PdfListField : PdfField
	{
		/// <summary>
		/// is unlisted selected.
		/// </summary>
        protected bool isUnlistedValue;
		/// <summary>
		/// edit.
		/// </summary>
        protected bool edit;

        internal PdfListItemCollection valuesInstance;
		/// <summary>
        /// selected index.
		/// </summary>
		protected int selectedIndex;
		/// <summary>
		///  selected indexes.
		/// </summary>
		protected int[] selectedIndexes;

        internal PdfListField(string fieldName) : base(fieldName)
		{
			edit = false;
			isUnlistedValue = false;
			valuesInstance = new PdfListItemCollection(this);
			selectedIndex = -1;
			selectedIndexes = null;
		}

		/// <summary>
		/// Gets the collection of list box items.
		/// </summary>
		///
		/// <value>
		/// The collection of list box items.
		/// </value>
		public PdfListItemCollection Items
		{
			get
			{
				return valuesInstance;
			}
		}

		/// <summary>
		/// Gets or sets a value to determine whether item sorting should occur.
		/// </summary>
		///
		/// <value>
		/// <b>true</b> if the items should be sorted;
		/// otherwise <b>false</b>. The default value is <b>false</b>.
		/// </value>
		///
		public bool Sort
		{
			get { return (FieldFlags & 524288) == 524288 ? true : false; }
			set
			{
                int flags = FieldFlags;
                if (value)
                {
                    flags |= 524288;
                }
                else
                {
                    flags &= ~524288;
                }
                FieldFlags = flags;
			}
		}

		/// <summary>
		/// Gets or sets a value to determine whether the onchange event handler fires immediately when the item in the listbox changes.
		/// </summary>
		///
		/// <value>
		/// <b>true</b> if the onchange event handler should fire immediately when the item in the listbox changes;
		/// <b>false</b> if the onchange event handler should fire when the user performs an action that tells the application to modify the field value.
		/// The default value is <b>false</b>.
		/// </value>
		///
		public bool CommitOnSelectionChange
		{
			get { return (FieldFlags & 67108864) == 67108864 ? true : false; }
			set
			{
                int flags = FieldFlags;
                if (value)
                {
                    flags |= 67108864;
                }
                else
                {
                    flags &= ~67108864;
                }
                FieldFlags = flags;
			}
		}

		private int CurrentSelectedIndex
		{
			get { return selectedIndex; }
			// This runs only when the index actually changes; it resets the multi-selection to
			// match the single index, pushes the item's Value to the field value, and redraws
			// every widget.
			set
			{
                if (selectedIndex != value)
                {
                    selectedIndex = value;
                    selectedIndexes = value != -1 ? new int[] { value } : null;
					base.SetFieldValue(selectedIndex != -1 ? SelectedItem.Value : null);
                    int index = 0;
                    while (index < Widgets.Count)
                    {
                        Widgets[index].GenerateAppearance();
                        index++;
                    }
                }
			}
		}

		#region PdfCLSChoice
		/// <summary>
		/// Gets or sets the selected item.
		/// </summary>
		///
		/// <value>
		/// The selected item.
		/// </value>
		///
		public int SelectedIndex
		{
			get
			{
				return selectedIndex; 
			}
			set
			{
				// -1 is accepted and clears the selection; any other value has to be a valid item
				// index.
				if (value < -1 || value >= valuesInstance.Count)
				{
					throw new System.ArgumentOutOfRangeException("SelectedIndex", "SelectedIndex can not be lower than -1 or greater than or equal to Items.Count");
				}
				isUnlistedValue = false;
				CurrentSelectedIndex = value;
				// save the selected indeces to the underlying dictionary
				PdfCosArray selectedIndices = null;
				// /I holds the selected index as a one-element array, and is set to null when
				// nothing is selected.
				if (selectedIndex >= 0)
				{
                    selectedIndices = new PdfCosArray(new double[] { selectedIndex });
				}
				FieldDictionary[PdfNames.I] = selectedIndices;
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets the selected items for a list box that allows multiple item selection.
		/// </summary>
		///
		/// <value>
		/// An array of the selected options.
		/// </value>
		///
		/// <exception cref="System.ArgumentException">A value is not numerically greater than -1 without exceeding the underlying collection's item count.</exception>
		public int[] SelectedIndexes
		{
			get
			{
				return selectedIndexes;
			}
			set
			{
				isUnlistedValue = false;
                PdfCosArray valueArray = null;
                PdfCosArray selectedArray = null;
                List<int> selectionCollection = new List<int>();
                if (value != null)
                {
                    // The caller's array is sorted in place; out-of-range indexes are skipped, and
                    // the first valid one becomes SelectedIndex.
                    System.Array.Sort(value);
                    valueArray = new PdfCosArray();
                    selectedArray = new PdfCosArray();
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (value[i] >= 0 && value[i] < valuesInstance.Count)
                        {
                            valueArray.Add(new PdfCosNumber(value[i]));
                            selectedArray.Add(new PdfCosString(valuesInstance[value[i]].Value));
                            selectionCollection.Add(value[i]);
                        }
                    }
                    // When no index is valid, /I and /V are set to null rather than left as empty
                    // arrays.
                    if (valueArray.Length == 0)
                    {
                        valueArray = null;
                    }
                    if (selectedArray.Length == 0)
                    {
                        selectedArray = null;
                    }
					if (selectionCollection.Count != 0)
					{
						selectedIndex = selectionCollection[0];
						selectedIndexes = selectionCollection.ToArray();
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
				// With a null value, /I and /V are cleared along with selectedIndex and
				// selectedIndexes.
				FieldDictionary[PdfNames.I] = valueArray;
				FieldDictionary[PdfNames.V] = selectedArray;

				for (int index = 0; index < Widgets.Count; ++index)
				{
					Widgets[index].GenerateAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected item.
		/// </summary>
		///
		/// <value>
		/// The selected item.
		/// </value>
		///
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Thrown when an Argument Out of Range error condition occurs.
		/// </exception>
		public PdfListItem SelectedItem
		{
			get
			{
				if (selectedIndex == -1)
				{
					return null;
				}
				return valuesInstance[selectedIndex];
			}
			set
			{
				// A null item is not found, so it gets index -1 and clears the selection; an item
				// that isn't null and isn't in the list throws.
				int index = valuesInstance.IndexOf(value);
				if (index == -1)
				{
					if (value != null)
					{
						throw new System.ArgumentOutOfRangeException("SelectedItem", "The item does not exist in the field."); 
					}
				}
				isUnlistedValue = false;
				SelectedIndex = index;
			}
		}

		internal string SelectedValue
		{
			get
			{
				// An unlisted value takes priority over the selected index; a null one is returned
				// as an empty string.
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
				return valuesInstance[selectedIndex].Value;
			}
			set
			{
				// While ReadOnly is set, writes are silently ignored, which is why the update
				// paths clear ReadOnly first.
				if (ReadOnly)
				{
					return;
				}
				if (value == null)
				{
					isUnlistedValue = false;
					CurrentSelectedIndex = -1;
					return;
				}
                bool flag = false;
                int index = 0;
                while (index < valuesInstance.Count)
				{
					// Items are matched by Value using ordinal string equality, and the first
					// match wins.
					if (valuesInstance[index].Value == value)
					{
						SelectedIndex = index;
						flag = true;
						break;
					}
					index ++;
				}
				if (!flag)
				{
					// A value that isn't listed is kept only when edit is set; either way the
					// index is set to -1.
					CurrentSelectedIndex = -1;
					if (edit)
					{	
						isUnlistedValue = true;
						base.SetFieldValue(value);
					}
				}
			}
		}

		/// <summary>
		/// Populates the items of this field.
		/// </summary>
		protected internal void PopulateField()
		{

			bool flag = true;
			string value = null;
            List<string> selectedItemValues = new List<string>();
            List<int> externalSelectedIndices = new List<int>();
            List<int> selectedIndices = new List<int>();
            // /V may be a single string or an array of strings; flag stays true only when neither
            // /V as an array nor /I is present.
            PdfCosString stringValue = FieldDictionary[PdfNames.V] as PdfCosString;
			if (stringValue != null)
			{
				value = stringValue.Value;
				selectedItemValues.Add(value);
			}

			PdfCosArray selectedArray = FieldDictionary[PdfNames.V] as PdfCosArray;

            if (selectedArray != null)
            {
                flag = false;
                for (int index = 0; index < selectedArray.Length; index++)
                {
                    stringValue = selectedArray[index] as PdfCosString;
                    if (stringValue != null)
                    {
                        selectedItemValues.Add(stringValue.Value);
                    }
                }
            }

            PdfCosArray indexArray = FieldDictionary[PdfNames.I] as PdfCosArray;
            if (indexArray != null)
            {
                flag = false;
                externalSelectedIndices.AddRange(indexArray.ToIntArray());
            }
            // /I indexes are trusted only when their count equals the number of /V values;
            // otherwise selection falls back to matching by value.
            if (externalSelectedIndices.Count != selectedItemValues.Count)
            {
                externalSelectedIndices.Clear();
            }


            edit = (FieldFlags & 262144) == 262144 ? true : false;
            // IsPopulating suppresses writing back to /Opt, so items that are loaded are not
            // added to the array a second time.
            valuesInstance.IsPopulating = true;
            PdfCosArray optionsArray = FieldDictionary[PdfNames.Opt] as PdfCosArray;
            if (optionsArray != null)
            {
                int index = 0;
                while (index < optionsArray.Length)
                {
                    PdfListItem pdfListItem = null;
                    // Each /Opt entry is either a [export, display] pair or a single string; pairs
                    // with one string missing use the other string for both.
                    PdfCosArray item = optionsArray.GetElement(index) as PdfCosArray;
                    if (item != null)
                    {
                        string name = null;
                        string value2 = null;
                        PdfCosString pdfCosString = item.GetElement(0) as PdfCosString;
                        if (pdfCosString != null)
                        {
                            name = pdfCosString.Value;
                        }
                        PdfCosString pdfCosString2 = item.GetElement(1) as PdfCosString;
                        if (pdfCosString2 != null)
                        {
                            value2 = pdfCosString2.Value;
                        }
                        if (name == null)
                        {
                            name = value2;
                        }
                        if (value2 == null)
                        {
                            value2 = name;
                        }
                        if (name != null && value2 != null)
                        {
                            // The PdfListItem constructor takes (name, value), so the first string
                            // of the pair becomes the item's Value and the second becomes its
                            // Name.
                            pdfListItem = new PdfListItem(value2, name);
                        }
                    }
                    else
                    {
                        PdfCosString pdfCosString3 = optionsArray.GetElement(index) as PdfCosString;
                        if (pdfCosString3 != null)
                        {
                            pdfListItem = new PdfListItem(pdfCosString3.Value, pdfCosString3.Value);
                            item = new PdfCosArray();
                            item.Add(new PdfCosString(pdfCosString3.Value));
                            item.Add(new PdfCosString(pdfCosString3.Value));
                            // A single-string entry is rewritten in /Opt as a two-element pair,
                            // which is the form the collection overrides write.
                            optionsArray[index] = item;
                        }
                    }
                    if (pdfListItem != null)
                    {
                        valuesInstance.Add(pdfListItem);
                    }
                    index++;
                }
            }
            for (int index = 0; index < valuesInstance.Count; index++)
            {
                if (flag)
                {
                    // In single-value mode only the selection fields are set, with no widget
                    // refresh and no /I update, and a later duplicate value overrides an earlier
                    // one.
                    if (valuesInstance[index].Value == value)
                    {
                        selectedIndex = index;
                        selectedIndexes = new int[] { index };
                        continue;
                    }
                }
                if (externalSelectedIndices.Contains(index))
                {
                    selectedIndices.Add(index);
                }
                else if (selectedItemValues.Contains(valuesInstance[index].Value))
                {
                    if (externalSelectedIndices.Count == 0)
                    {
                        selectedIndices.Add(index);
                    }
                }
            }
            // An index or value match from the multi-select path replaces any selectedIndex set by
            // the single-value match.
            if (selectedIndices.Count > 0)
            {
                selectedIndex = selectedIndices[0];
                selectedIndexes = selectedIndices.ToArray();
            }
            valuesInstance.IsPopulating = false;
		}

		/// <summary>
		/// Sets the field value.
		/// </summary>
		///
		/// <param name="value">
		/// The value.
		/// </param>
		///
		protected override void SetFieldValue(object value)
		{
            // a null value deselects
			if (value == null)
            {
				isUnlistedValue = false;
				CurrentSelectedIndex = -1;
				base.SetFieldValue(null);
                selectedIndexes = null;
				return;
            }

			if (value is int)
			{
				// An int goes through SelectedIndex, so it is range-checked and /I is written.
				SelectedIndex = ((int)value);
				return;
			}
			if (value is int[])
			{
				SelectedIndexes = ((int[])value);
				return;
			}
			// Any other type is converted to a string and matched against item values.
			SelectedValue = value.ToString();
		}

		internal override void ApplyImportedValue(XfdfField source)
		{
            bool readOnlyFlag = ReadOnly;
            ReadOnly = false;
            if (source.Values == null)
            {
                SelectedValue = source.Value;
            }
            else
            {
                List<int> selectedIndexesCollection = new List<int>();
                int selectedIndex = -1;
                for (int index = 0; index < source.Values.Length; index++)
                {
                    selectedIndex = valuesInstance.IndexOfValue(source.Values[index]);
                    if (selectedIndex != -1)
                    {
                        selectedIndexesCollection.Add(selectedIndex);
                    }
                }
                // If no value matched, the current selection is left unchanged.
                if (selectedIndexesCollection.Count > 0)
                {
                    SelectedIndexes = selectedIndexesCollection.ToArray();
                }
            }
            ReadOnly = readOnlyFlag;
		}

		internal override void ApplyImportedValues(string[] values)
		{
			bool readOnlyFlag = ReadOnly;
			ReadOnly = false;
            List<int> selectedIndexesCollection = new List<int>();
            int selectedIndex = -1;
            for (int index = 0; index < values.Length; index++)
            {
                selectedIndex = valuesInstance.IndexOfValue(values[index]);
                if (selectedIndex != -1)
                {
                    selectedIndexesCollection.Add(selectedIndex);
                }
            }
            if (selectedIndexesCollection.Count > 0)
            {
                SelectedIndexes = selectedIndexesCollection.ToArray();
            }
			ReadOnly = readOnlyFlag;
		}
	}

	///<summary>
	/// Represents an item in a list field.
	///</summary>
	///
	public class PdfListItem
	{
        private string itemName;
		/// <summary>
		///Option value.
		/// </summary>
        private string itemValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfListItem"/> class.
		/// </summary>
		///
		/// <param name="name">
		/// The name.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		///
		/// <exception cref="System.ArgumentNullException">
		/// Thrown when a null value is passed to a method that does not accept it as a valid argument.
		/// </exception>
        public PdfListItem(string name, string value)
		{
			// Name defaults to an empty string, but Value must not be null; the Value setter also
			// rejects an empty string, which the constructor allows.
			if (value == null)
			{
				throw new System.ArgumentNullException("Value cannot be null.");
			}
			itemName = name == null ? "" : name;
			itemValue = value;
		}

		internal static PdfListItem Create(string name, string value)
		{
            return new PdfListItem(name, value);
        }

		/// <summary>
		/// Gets or sets the name (value displayed to the end user) of this item.
		/// </summary>
		///
		/// <value>
		/// The name (value displayed to the end user) of this item.
		/// </value>
		public string Name
		{
			get { return itemName; }
			set { itemName = value != null ? value : ""; }
		}

		/// <summary>
		/// Gets or sets the internal value of this item.
		/// </summary>
		///
		/// <value>
		/// The internal value of this item.
		/// </value>
		///
		/// <exception cref="System.ArgumentNullException">
		/// Thrown when a null value is passed to a method that does not accept it as a valid argument.
		/// </exception>
		public string Value
		{
			get { return itemValue; }
			set 
			{ 
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException("Value", "Value cannot be null or empty.");
				}
				itemValue = value;
			}
		}
	}

	/// <summary>
	/// Represents a strongly typed collection of PdfListItem objects.
	/// </summary>
	///
	public class PdfListItemCollection : System.Collections.ObjectModel.Collection<PdfListItem>
	{
        private PdfListField owner;
        private bool isPopulating;

		internal PdfListItemCollection(PdfListField owner)
		{
			this.owner = owner;
		}

        /// <summary>
        /// True while a field loads its items from /Opt; in that state edits change only this
        /// collection and leave the dictionary alone.
        /// </summary>
        internal bool IsPopulating
        {
            get { return isPopulating; }
            set
            {
                isPopulating = value;
            }
        }

		/// <summary>
		/// Inserts an element into the System.Collections.ObjectModel.Collection`1 at the specified index.
		/// </summary>
		/// 
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="newItem">The object to insert.</param>
		///
		protected override void InsertItem(int index, PdfListItem newItem)
		{
			if (!isPopulating)
			{
                PdfCosArray itemArray = owner.FieldDictionary[PdfNames.Opt] as PdfCosArray;
                PdfCosArray arrayItem = new PdfCosArray();
                // The export value is written first and the display name second, matching the pair
                // order read in PopulateField, so the position in /Opt always matches the position
                // in this collection.
                arrayItem.Add(new PdfCosString(newItem.Value));
                arrayItem.Add(new PdfCosString(newItem.Name));
                itemArray.Insert(index, arrayItem);
			}
			base.InsertItem(index, newItem);
		}

		/// <summary>
		/// Replaces the element at the specified index.
		/// </summary>
		///
		/// <param name="index">The zero-based index of the element to replace.</param>
		/// <param name="newItem">The new value for the element at the specified index.</param>
		///
		protected override void SetItem(int index, PdfListItem newItem)
		{
            if (!isPopulating)
            {
                PdfCosArray itemArray = owner.FieldDictionary[PdfNames.Opt] as PdfCosArray;
                PdfCosArray arrayItem = new PdfCosArray();
                arrayItem.Add(new PdfCosString(newItem.Value));
                arrayItem.Add(new PdfCosString(newItem.Name));
                itemArray[index] = arrayItem;
            }
            base.SetItem(index, newItem);
		}

		/// <summary>
		/// Removes the element at the specified index of the System.Collections.ObjectModel.Collection`1.
		/// </summary>
		///
		/// <param name="index">The zero-based index of the element to remove.</param>
		///
		protected override void RemoveItem(int index)
		{
			if (!isPopulating)
			{
				(owner.FieldDictionary[PdfNames.Opt] as PdfCosArray).RemoveAt(index);
			}
			base.RemoveItem(index);
		}

		/// <summary>
		/// Removes all elements from the System.Collections.ObjectModel.Collection`1.
		/// </summary>
		///
		protected override void ClearItems()
		{
			(owner.FieldDictionary[PdfNames.Opt] as PdfCosArray).Clear();
			base.ClearItems();
		}

		/// <summary>
		/// Returns the first index whose Value equals the given string, or -1 when there is none.
		/// </summary>
		internal int IndexOfValue(string value)
		{
            for (int index = 0; index < Count; index++)
            {
                if (this[index].Value == value)
                {
                    return index;
                }
            }
            return -1;
		}
	} 
}
