/*
 * Shows a native WinForms editor over a form field or free text annotation and writes the edited
 * value back. CloseDatabase stores the page, annotation, field type and bounds, then creates a
 * TextBox, ListBox or ComboBox at the page offset plus the bounds. It fills and focuses that
 * control and captures the mouse on the view. When the editor loses focus, ReplaceFile releases
 * capture, copies the text or selected index into the visual annotation, and removes and disposes
 * the control. BuildXmlFile re-places the editor, and CleanAssembly hit-tests a view point against
 * it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class ContextContext : ComponentType
	{
		/// <summary>
		/// Editor currently shown, or null when none; ReplaceFile, BuildXmlFile and CleanAssembly
		/// act on it only while it is set.
		/// </summary>
		Control editorControl;

		MivaFen.View.Annotations.PdfVisualAnnotation editedAnnotation;

		MivaFen.Forms.PdfFieldType editedFieldType;

		/// <summary>
		/// Field bounds relative to the page origin; adding the page's HideStore and DeletePane
		/// gives view coordinates.
		/// </summary>
		Rectangle editorBounds;

		ActivatorStream editedPage;

		internal ContextContext(PdfDocumentView view) : base(view) {}

		/// <summary>
		/// Only TextBox, FreeText, ListBox and ComboBox create an editor; for other types the
		/// arguments are still stored and the mouse is still captured. The casts require a
		/// PdfVisualFieldWidget for the three field types and a PdfVisualFreeTextAnnotation for
		/// FreeText.
		/// </summary>
		internal void CloseDatabase(ActivatorStream page, MivaFen.View.Annotations.PdfVisualAnnotation annotation, MivaFen.Forms.PdfFieldType fieldType, Rectangle bounds)
		{
			this.editedPage = page;

			this.editedAnnotation = annotation;

			this.editedFieldType = fieldType;

			this.editorBounds = bounds;

			switch (fieldType)
			{
				case MivaFen.Forms.PdfFieldType.TextBox:
					{
						TextBox textbox = new TextBox();
						
						textbox.LostFocus += OnEditorLostFocus;
						
						textbox.Location = new Point(page.HideStore + bounds.Left, page.DeletePane + bounds.Top);
						
						textbox.MinimumSize = bounds.Size;
						
						textbox.Size = bounds.Size;
						
						handlerHeader.Controls.Add(textbox);
						
						// The as-cast yields null when the field value is not a string, which
						// leaves the box empty.
						textbox.Text = ((MivaFen.View.Forms.PdfVisualFieldWidget)annotation).Widget.Field.Value as string;
						
						textbox.Multiline = ((MivaFen.Forms.PdfTextBoxField)((MivaFen.View.Forms.PdfVisualFieldWidget)annotation).Widget.Field).Multiline;
						
						bool focused = textbox.Focus();
						
						editorControl = textbox;
					}
					break;

				case MivaFen.Forms.PdfFieldType.FreeText:
					{
						TextBox textbox = new TextBox();
						
						textbox.LostFocus += OnEditorLostFocus;
						
						textbox.Location = new Point(page.HideStore + bounds.Left, page.DeletePane + bounds.Top);
						
						textbox.MinimumSize = bounds.Size;
						
						textbox.Size = bounds.Size;
						
						handlerHeader.Controls.Add(textbox);
						
						textbox.Text = ((MivaFen.View.Annotations.PdfVisualFreeTextAnnotation)annotation).Contents;
						
						textbox.Multiline = true;
						
						bool focused = textbox.Focus();
						editorControl = textbox;
					}
					break;

				case MivaFen.Forms.PdfFieldType.ListBox:
					{
						ListBox listbox = new ListBox();
						
						listbox.LostFocus += OnEditorLostFocus;
						
						listbox.Location = new Point(page.HideStore + bounds.Left, page.DeletePane + bounds.Top);
						
						// With IntegralHeight off, the list keeps exactly the field's height
						// instead of shrinking to whole items.
						listbox.IntegralHeight = false;
						
						listbox.MinimumSize = bounds.Size;
						
						listbox.Size = bounds.Size;
						
						listbox.DrawMode = DrawMode.OwnerDrawFixed;

						listbox.DrawItem += OnListBoxDrawItem;
						
						MivaFen.Forms.PdfListBoxField listBoxField = ((MivaFen.View.Forms.PdfVisualFieldWidget)annotation).Widget.Field as MivaFen.Forms.PdfListBoxField;
						
						for (int i = 0; i < listBoxField.Items.Count; i++)
						{
							listbox.Items.Add(listBoxField.Items[i].Name);
						}
						
						listbox.SelectedIndex = listBoxField.SelectedIndex;
						
						// Converts the font size to pixels at the current dpi and percent zoom,
						// rounded to nearest: a 12 pt font at 96 dpi and zoom 100 gives 12 * 96 *
						// 100 / 7200 = 16.
						listbox.ItemHeight = (int)(((MivaFen.View.Forms.PdfVisualFieldWidget)annotation).Widget.Font.Size * handlerHeader.ActiveDpi * handlerHeader.Zoom / 7200.0 + 0.5);
						
						handlerHeader.Controls.Add(listbox);

						bool focused = listbox.Focus();

						editorControl = listbox;
					}
					break;

				case MivaFen.Forms.PdfFieldType.ComboBox:
					{
						ComboBox combobox = new ComboBox();
						
						combobox.LostFocus += OnEditorLostFocus;

						combobox.DrawMode = DrawMode.OwnerDrawFixed;

						combobox.DrawItem += OnComboBoxDrawItem;

						combobox.MeasureItem += OnComboBoxMeasureItem;

						// DropDownList limits the user to the field's items, with no typed text.
						combobox.DropDownStyle = ComboBoxStyle.DropDownList;
						
						combobox.Location = new Point(page.HideStore + bounds.Left, page.DeletePane + bounds.Top);
						
						combobox.IntegralHeight = false;
						
						combobox.MinimumSize = bounds.Size;
						
						combobox.Size = bounds.Size;
						
						combobox.ItemHeight = bounds.Height;
						
						MivaFen.Forms.PdfComboBoxField comboBoxField = ((MivaFen.View.Forms.PdfVisualFieldWidget)annotation).Widget.Field as MivaFen.Forms.PdfComboBoxField;
						
						for (int i = 0; i < comboBoxField.Items.Count; i++)
						{
							combobox.Items.Add(comboBoxField.Items[i].Name);
						}
						
						combobox.SelectedIndex = comboBoxField.SelectedIndex;
						
						handlerHeader.Controls.Add(combobox);
						
						combobox.Focus();
						
						editorControl = combobox;
					}
					break;
			}

			// Capture keeps mouse input going to the view while the editor is open; ReplaceFile
			// releases it.
			handlerHeader.Capture = true;
		}

		private void OnEditorLostFocus(object sender, EventArgs e)
		{
			ReplaceFile();
		}

		/// <summary>
		/// Draws each item left aligned and vertically centered, using the system highlight text
		/// brush for the selected item; an index of -1 gets only the background.
		/// </summary>
		private void OnComboBoxDrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox combo = sender as ComboBox;

			e.DrawBackground();

			if (e.Index >= 0)
			{
				StringFormat format = new StringFormat();

				format.Alignment = StringAlignment.Near;

				format.LineAlignment = StringAlignment.Center;

				Brush brush = new SolidBrush(e.ForeColor);

				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					brush = SystemBrushes.HighlightText;
				}

				e.Graphics.DrawString(combo.Items[e.Index].ToString(), e.Font, brush,
                    new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, (float)e.Bounds.Height), format);
			}
		}

		private void OnComboBoxMeasureItem(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight = editorBounds.Height - 2;
			e.ItemWidth = editorBounds.Width;
		}

		private void OnListBoxDrawItem(object sender, DrawItemEventArgs e)
		{
			ListBox listBox = sender as ListBox;

			e.DrawBackground();

			if (e.Index >= 0)
			{
				StringFormat format = new StringFormat();

				format.Alignment = StringAlignment.Near;

				format.LineAlignment = StringAlignment.Center;

				Brush brush = new SolidBrush(e.ForeColor);

				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					brush = SystemBrushes.HighlightText;
				}

				e.Graphics.DrawString(listBox.Items[e.Index].ToString(), e.Font, brush,
					new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, (float)e.Bounds.Height), format);
			}
		}

		/// <summary>
		/// Reapplies location and size from the stored page offsets and bounds, so the editor
		/// follows the page's current HideStore and DeletePane; without an editor this does
		/// nothing.
		/// </summary>
		internal void BuildXmlFile()
		{
			if (editorControl != null)
			{
				switch (editedFieldType)
				{
					case MivaFen.Forms.PdfFieldType.FreeText:
					case MivaFen.Forms.PdfFieldType.TextBox:
					case MivaFen.Forms.PdfFieldType.ListBox:
					case MivaFen.Forms.PdfFieldType.ComboBox:
						{
							editorControl.Location = new Point(editedPage.HideStore + editorBounds.Left, editedPage.DeletePane + editorBounds.Top);
							
							editorControl.MinimumSize = editorBounds.Size;
							
							editorControl.Size = editorBounds.Size;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Commits the editor's value according to the stored field type: the text goes to FreeText
		/// contents or to the text box field, and the selected index goes to the list or combo box
		/// field.
		/// </summary>
		internal void ReplaceFile()
		{
			// After HidePartition the editor is already detached, so nothing is written back.
			if (childVersion)
			{
				return;
			}

			handlerHeader.Capture = false;

			if (editorControl != null)
			{
				switch (editedFieldType)
				{
					case MivaFen.Forms.PdfFieldType.FreeText:
						{
							TextBox textbox = editorControl as TextBox;
							
							((MivaFen.View.Annotations.PdfVisualFreeTextAnnotation)editedAnnotation).Contents = textbox.Text;
						}
						break;

					case MivaFen.Forms.PdfFieldType.TextBox:
						{
							TextBox textbox = editorControl as TextBox;
							
							((MivaFen.View.Forms.PdfVisualTextBoxField)((MivaFen.View.Forms.PdfVisualFieldWidget)editedAnnotation).VisualField).Text = textbox.Text;
						}
						break;

					case MivaFen.Forms.PdfFieldType.ListBox:
						{
							ListBox listbox = editorControl as ListBox;
							((MivaFen.View.Forms.PdfVisualListBoxField)((MivaFen.View.Forms.PdfVisualFieldWidget)editedAnnotation).VisualField).SelectedIndex = listbox.SelectedIndex;
						}
						break;

					case MivaFen.Forms.PdfFieldType.ComboBox:
						{
							ComboBox combobox = editorControl as ComboBox;
							((MivaFen.View.Forms.PdfVisualComboBoxField)((MivaFen.View.Forms.PdfVisualFieldWidget)editedAnnotation).VisualField).SelectedIndex = combobox.SelectedIndex;
						}
						break;
				}

				// The editor is removed from the view before it is disposed, and the field is then
				// cleared, so a repeated call such as a second LostFocus skips the commit.
				handlerHeader.Controls.Remove(editorControl);
				
				if (editorControl != null)
				{
					editorControl.Dispose();
				}
				
				editorControl = null;
			}

			editedAnnotation = null;
		}

		/// <summary>
		/// Disposal path: the handler is marked disposed before the editor is removed, so a
		/// ReplaceFile raised afterwards returns early and the edit is not copied back.
		/// </summary>
		protected override void HidePartition()
		{
			childVersion = true;
			
			handlerHeader.Controls.Remove(editorControl);
		}

		/// <summary>
		/// Makes the view point page-relative by subtracting the page offsets, then tests it
		/// against the field bounds. For example, offsets (20, 30) turn the point (70, 80) into
		/// (50, 50). Returns false when no editor is open.
		/// </summary>
		internal bool CleanAssembly(Point location)
		{
			bool contains = false;

			if (editorControl != null)
			{
				location.Offset(-editedPage.HideStore, -editedPage.DeletePane);

				contains = editorBounds.Contains(location);
			}

			return contains;
		}
	}
}
