/*
 * Places a WinForms editing control over a free-text annotation or over a text, list or combo box
 * form field, and writes the edited value back when editing ends. ConnectToolbox stores the page,
 * annotation, field type and field rectangle, builds the matching control at the rectangle shifted
 * by the page offset, adds it to the view, focuses it and captures the mouse. When the control
 * loses focus, InsertMemory runs: it releases capture, copies the control's text or selection into
 * the annotation, then removes and disposes the control. CloseEditor moves the control back to the
 * stored position, RegisterDrive hit-tests a view point against the field, and JoinVector turns
 * off the write-back.
 */
using MivaFen.View.Annotations;
using System;
using System.Windows.Forms;
using System.Drawing;
using MivaFen.Forms;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	internal class FunctionList : ActivatorOptions
	{
		/// <summary>
		/// The editing control that is currently shown, or null.
		/// </summary>
		private Control wrapperCount;
		private PdfVisualAnnotation propStoreSet;
		private PdfFieldType timerSet;
		/// <summary>
		/// Field rectangle relative to the page; variableMap supplies the offset that places it in
		/// the view.
		/// </summary>
		private Rectangle handlerHeader;
		private OutlineSet variableMap;

		internal
		FunctionList(
			PdfDocumentView viewSet) : base(viewSet)
		{
		}

		internal
		void
		ConnectToolbox(
			OutlineSet dataSet,
			PdfVisualAnnotation keywordsList,
			PdfFieldType lineList,
			Rectangle valuesHandle)
		{
			variableMap = dataSet;
			propStoreSet = keywordsList;
			timerSet = lineList;
			handlerHeader = valuesHandle;

			switch (lineList)
			{
				case PdfFieldType.Text:
					TextBox textFile = new TextBox();
					textFile.LostFocus += QuoteToolbox;
					// View position is page offset plus rectangle corner, e.g. offset (100,50) and
					// corner (20,30) give (120,80).
					textFile.Location = new System.Drawing.Point(dataSet.JoinVector + valuesHandle.Left, dataSet.ReplaceFile + valuesHandle.Top);
					textFile.MinimumSize = valuesHandle.Size;
					textFile.Size = valuesHandle.Size;
					lastOptions.Controls.Add(textFile);
					// For this type the annotation must be a PdfVisualFreeTextAnnotation, whose
					// Contents become the starting text.
					textFile.Text = (propStoreSet as PdfVisualFreeTextAnnotation).Contents;
					textFile.Multiline = true;
					textFile.Focus();
					wrapperCount = textFile;
					break;
				case PdfFieldType.TextBox:
					TextBox textBox = new TextBox();
					textBox.LostFocus += QuoteToolbox;
					textBox.Location = new System.Drawing.Point(dataSet.JoinVector + valuesHandle.Left, dataSet.ReplaceFile + valuesHandle.Top);
					textBox.MinimumSize = valuesHandle.Size;
					textBox.Size = valuesHandle.Size;
					lastOptions.Controls.Add(textBox);
					textBox.Text = ((propStoreSet as PdfVisualFieldWidget).Widget.Field.Value as string);
					// Single or multiple lines follow the setting of the PDF field.
					textBox.Multiline = ((propStoreSet as PdfVisualFieldWidget).Widget.Field as PdfTextBoxField).Multiline;
					textBox.Focus();
					wrapperCount = textBox;
					break;
				case PdfFieldType.ListBox:
					ListBox listBox = new ListBox();
					listBox.LostFocus += QuoteToolbox;
					listBox.Location = new System.Drawing.Point(dataSet.JoinVector + valuesHandle.Left, dataSet.ReplaceFile + valuesHandle.Top);
					// With IntegralHeight off, the list keeps exactly the field height instead of
					// snapping to whole items.
					listBox.IntegralHeight = false;
					listBox.MinimumSize = valuesHandle.Size;
					listBox.Size = valuesHandle.Size;
					listBox.DrawMode = DrawMode.OwnerDrawFixed;
					listBox.DrawItem += ConnectQueue;

					PdfListBoxField productField3 = (propStoreSet as PdfVisualFieldWidget).Widget.Field as PdfListBoxField;

					for (int index = 0; index < productField3.Items.Count; ++index)
					{
						listBox.Items.Add(productField3.Items[index].Name);
					}
					listBox.SelectedIndex = productField3.SelectedIndex;
					// Item height is scaled from the widget font size and rounded, e.g. size 12,
					// OpenBitmap 96 and Zoom 100 give 12·96·100/7200 = 16.
					listBox.ItemHeight = (int) ((propStoreSet as PdfVisualFieldWidget).Widget.Font.Size * lastOptions.OpenBitmap * lastOptions.Zoom / 7200 + 0.5);
					lastOptions.Controls.Add(listBox);
					listBox.Focus();
					wrapperCount = listBox;
					break;
				case PdfFieldType.ComboBox:
					ComboBox comboBox = new ComboBox();
					comboBox.LostFocus += QuoteToolbox;
					comboBox.DrawMode = DrawMode.OwnerDrawFixed;
					comboBox.DrawItem += OpenOptions;
					comboBox.MeasureItem += CloneSolution;
					// DropDownList allows only the field's own items, so write-back is always an
					// index.
					comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
					comboBox.Location = new System.Drawing.Point(dataSet.JoinVector + valuesHandle.Left, dataSet.ReplaceFile + valuesHandle.Top);
					comboBox.IntegralHeight = false;
					comboBox.MinimumSize = valuesHandle.Size;
					comboBox.Size = valuesHandle.Size;
					// Each item gets the full height of the field rectangle.
					comboBox.ItemHeight = valuesHandle.Height;
					PdfComboBoxField productField4 = (propStoreSet as PdfVisualFieldWidget).Widget.Field as PdfComboBoxField;

					for (int index = 0; index < productField4.Items.Count; ++index)
					{
						comboBox.Items.Add(productField4.Items[index].Name);
					}
					comboBox.SelectedIndex = productField4.SelectedIndex;

					lastOptions.Controls.Add(comboBox);
					comboBox.Focus();
					wrapperCount = comboBox;
					break;
				default:
					break;
			}

			// The view keeps mouse capture until InsertMemory releases it.
			lastOptions.Capture = true;
		}

		private void
		QuoteToolbox(
			object sender,
			System.EventArgs e)
		{
			InsertMemory();
		}

		/// <summary>
		/// Owner-draws a combo item: background first, then the text left-aligned and centred
		/// vertically, using HighlightText when the item is selected; index −1 draws only the
		/// background.
		/// </summary>
		private void OpenOptions(object dataSet, System.Windows.Forms.DrawItemEventArgs keywordsList)
		{
			ComboBox comboBox = dataSet as ComboBox;
			keywordsList.DrawBackground();
			if (keywordsList.Index >= 0)
			{
				System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
				stringFormat.Alignment = System.Drawing.StringAlignment.Near;
				stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
				System.Drawing.Brush stringBrush = new System.Drawing.SolidBrush(keywordsList.ForeColor);

				if ((keywordsList.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected)
				{
					stringBrush = System.Drawing.SystemBrushes.HighlightText;
				}

				keywordsList.Graphics.DrawString(comboBox.Items[keywordsList.Index].ToString(), keywordsList.Font, stringBrush, new System.Drawing.RectangleF(keywordsList.Bounds.X, keywordsList.Bounds.Y, keywordsList.Bounds.Width, keywordsList.Bounds.Height), stringFormat);
			}
		}

		/// <summary>
		/// Reports the item size from the field rectangle, with the height reduced by 2, e.g. 20
		/// becomes 18.
		/// </summary>
		private void CloneSolution(object dataSet, System.Windows.Forms.MeasureItemEventArgs keywordsList)
		{
			keywordsList.ItemHeight = handlerHeader.Height - 2;
			keywordsList.ItemWidth = handlerHeader.Width;
		}

		/// <summary>
		/// Owner-draws a list box item with the same rules as OpenOptions.
		/// </summary>
		private void ConnectQueue(object dataSet, System.Windows.Forms.DrawItemEventArgs keywordsList)
		{
			ListBox listBox = dataSet as ListBox;
			keywordsList.DrawBackground();
			if (keywordsList.Index >= 0)
			{
				System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
				stringFormat.Alignment = System.Drawing.StringAlignment.Near;
				stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
				System.Drawing.Brush stringBrush = new System.Drawing.SolidBrush(keywordsList.ForeColor);

				if ((keywordsList.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected)
				{
					stringBrush = System.Drawing.SystemBrushes.HighlightText;
				}

				keywordsList.Graphics.DrawString(listBox.Items[keywordsList.Index].ToString(), keywordsList.Font, stringBrush, new System.Drawing.RectangleF(keywordsList.Bounds.X, keywordsList.Bounds.Y, keywordsList.Bounds.Width, keywordsList.Bounds.Height), stringFormat);
			}
		}

		/// <summary>
		/// Re-applies location and size from the stored offset and rectangle for all four editor
		/// types; it does nothing when no control is shown.
		/// </summary>
		internal
		void
		CloseEditor()
		{
			if (wrapperCount != null)
			{
				switch (timerSet)
				{
					case PdfFieldType.Text:
					case PdfFieldType.TextBox:
					case PdfFieldType.ComboBox:
					case PdfFieldType.ListBox:
						wrapperCount.Location = new System.Drawing.Point(variableMap.JoinVector + handlerHeader.Left, variableMap.ReplaceFile + handlerHeader.Top);
						wrapperCount.MinimumSize = handlerHeader.Size;
						wrapperCount.Size = handlerHeader.Size;
						break;
					default:
						break;
				}
			}
		}

		// apply changes
		internal
		void
		InsertMemory()
		{
			// Once JoinVector has run, edits are no longer written back.
			if (pathMap)
			{
				return;
			}

			lastOptions.Capture = false;

			if (wrapperCount != null)
			{
				switch (timerSet)
				{
					case PdfFieldType.Text:
						TextBox freeTextBox = wrapperCount as TextBox;
						(propStoreSet as PdfVisualFreeTextAnnotation).Contents = freeTextBox.Text;
						break;
					case PdfFieldType.TextBox:
						TextBox textBox = wrapperCount as TextBox;
						((propStoreSet as PdfVisualFieldWidget).VisualField as PdfVisualTextBoxField).Text = textBox.Text;
						break;
					case PdfFieldType.ListBox:
						ListBox listBox = wrapperCount as ListBox;
						((propStoreSet as PdfVisualFieldWidget).VisualField as PdfVisualListBoxField).SelectedIndex = listBox.SelectedIndex;
						break;
					case PdfFieldType.ComboBox:
						ComboBox comboBox = wrapperCount as ComboBox;
						((propStoreSet as PdfVisualFieldWidget).VisualField as PdfVisualComboBoxField).SelectedIndex = comboBox.SelectedIndex;
						break;
					default:
						break;
				}

				// The control is removed, disposed and forgotten, so a later call only clears the
				// annotation reference.
				lastOptions.Controls.Remove(wrapperCount);
				if (wrapperCount != null)
				{
					wrapperCount.Dispose();
				}
				wrapperCount = null;
			}

			propStoreSet = null;
		}

		/// <summary>
		/// Sets pathMap, which nothing here clears, so every later InsertMemory call returns at
		/// once; the control leaves the view but wrapperCount keeps its reference.
		/// </summary>
		protected override void JoinVector()
		{
			pathMap = true;
			lastOptions.Controls.Remove(wrapperCount);
		}

		/// <summary>
		/// Moves a view point into page space and tests it against the field rectangle; e.g. offset
		/// (100,50) and point (130,90) give (30,40), which lies inside (20,30,50,20). Returns false
		/// when no editor is shown.
		/// </summary>
		internal bool RegisterDrive(System.Drawing.Point dataSet)
		{
			bool handle = false;
			if (wrapperCount != null)
			{
				dataSet.Offset(-variableMap.JoinVector, -variableMap.ReplaceFile);
				handle = handlerHeader.Contains(dataSet);
			}

			return handle;
		}
	}
}
