/*
 * Edits a form field or free-text annotation in place by overlaying a real WinForms control on the
 * document view. UpdatePane records the page, annotation, field type and page-relative bounds,
 * then builds a ComboBox, ListBox or TextBox at page origin plus bounds. It fills the control from
 * the field, adds it to the view, focuses it and captures the mouse. When the control loses focus,
 * UpdateStub writes its value back to the visual field, removes and disposes the control, and
 * releases capture. IncreasePage moves the overlay after the page moves, and FormatActivator
 * hit-tests view points against it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using MivaFen;
using MivaFen.Forms;
using MivaFen.Annotations;
using MivaFen.View.Forms;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	#region class MemoryList

	internal class MemoryList : AssistantEditor
	{
		/// <summary>
		/// The live overlay control; its concrete type always matches editedFieldType, which the
		/// casts in UpdateStub rely on.
		/// </summary>
		private Control editorControl;

		private PdfVisualAnnotation editedAnnotation;

		private PdfFieldType editedFieldType;

		/// <summary>
		/// Editor rectangle relative to the page origin, not the view; the page's PrintOptions and
		/// ShowActivity are added whenever it is placed.
		/// </summary>
		private Rectangle editorBounds;

		private DeviceDesigner editedPage;

		internal MemoryList(PdfDocumentView documentView) : base(documentView)
		{
		}
		
		/// <summary>
		/// Field types other than the four handled here create no control, but mouse capture is
		/// still taken; UpdateStub then only releases it.
		/// </summary>
		internal void UpdatePane(DeviceDesigner page, PdfVisualAnnotation annotation, PdfFieldType fieldType, Rectangle bounds)
		{
			this.editedPage = page;
			this.editedAnnotation = annotation;
			this.editedFieldType = fieldType;
			this.editorBounds = bounds;
			switch (fieldType)
			{
			case PdfFieldType.ComboBox:
				{
					ComboBox initComboBox = new ComboBox();
					initComboBox.LostFocus += new EventHandler(OnEditorLostFocus);
					initComboBox.DrawMode = DrawMode.OwnerDrawFixed;
					initComboBox.DrawItem += new DrawItemEventHandler(OnComboBoxDrawItem);
					initComboBox.MeasureItem += new MeasureItemEventHandler(OnComboBoxMeasureItem);
					initComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
					initComboBox.Location = new Point(page.PrintOptions + bounds.Left, page.ShowActivity + bounds.Top);
					initComboBox.IntegralHeight = false;
					initComboBox.MinimumSize = bounds.Size;
					initComboBox.Size = bounds.Size;
					initComboBox.ItemHeight = bounds.Height;
					PdfComboBoxField fieldComboBox = ((PdfVisualFieldWidget)annotation).Widget.Field as PdfComboBoxField;
					for (int i = 0; i < fieldComboBox.Items.Count; i++)
						initComboBox.Items.Add(fieldComboBox.Items[i].Name);
					initComboBox.SelectedIndex = fieldComboBox.SelectedIndex;
					this.messageSet.Controls.Add(initComboBox);
					initComboBox.Focus();
					this.editorControl = initComboBox;
				}
                break;
			case PdfFieldType.ListBox:
				{
					ListBox initListBox = new ListBox();
					initListBox.LostFocus += new EventHandler(OnEditorLostFocus);
					initListBox.Location = new Point(page.PrintOptions + bounds.Left, page.ShowActivity + bounds.Top);
					initListBox.IntegralHeight = false;
					initListBox.MinimumSize = bounds.Size;
					initListBox.Size = bounds.Size;
					initListBox.DrawMode = DrawMode.OwnerDrawFixed;
					initListBox.DrawItem += new DrawItemEventHandler(OnListBoxDrawItem);
					PdfListBoxField fieldListBox = (PdfListBoxField)(((PdfVisualFieldWidget)annotation).Widget.Field as PdfListBoxField);
					for (int i = 0; i < fieldListBox.Items.Count; i++)
						initListBox.Items.Add(fieldListBox.Items[i].Name);
					initListBox.SelectedIndex = fieldListBox.SelectedIndex;
					// Converts the font size into item pixels with size × DPI × Zoom / 7200,
					// rounded by adding 0.5 before truncating. For example, size 12, 96 DPI and
					// Zoom 100 give 16.5, which becomes 16; a Zoom of 100 leaves the size
					// unscaled.
					initListBox.ItemHeight = (int)((double)((PdfVisualFieldWidget)annotation).Widget.Font.Size * (double)this.messageSet.ActiveDpi * (double)this.messageSet.Zoom / 7200 + 0.5);
					this.messageSet.Controls.Add(initListBox);
					initListBox.Focus();
					this.editorControl = initListBox;
				}
                break;
			case PdfFieldType.TextBox:
				{
					TextBox initTextBox = new TextBox();
					initTextBox.LostFocus += new EventHandler(OnEditorLostFocus);
					initTextBox.Location = new Point(page.PrintOptions + bounds.Left, page.ShowActivity + bounds.Top);
					initTextBox.MinimumSize = bounds.Size;
					initTextBox.Size = bounds.Size;
					this.messageSet.Controls.Add(initTextBox);
					initTextBox.Text = ((PdfVisualFieldWidget)annotation).Widget.Field.Value as string;
					initTextBox.Multiline = ((PdfTextBoxField)((PdfVisualFieldWidget)annotation).Widget.Field).Multiline;
					initTextBox.Focus();
					this.editorControl = initTextBox;
				}
                break;
			case PdfFieldType.FreeText:
				{
					TextBox initTextBoxFreeText = new TextBox();
					initTextBoxFreeText.LostFocus += new EventHandler(OnEditorLostFocus);
					initTextBoxFreeText.Location = new Point(page.PrintOptions + bounds.Left, page.ShowActivity + bounds.Top);
					initTextBoxFreeText.MinimumSize = bounds.Size;
					initTextBoxFreeText.Size = bounds.Size;
					this.messageSet.Controls.Add(initTextBoxFreeText);
					initTextBoxFreeText.Text = ((PdfVisualFreeTextAnnotation)annotation).Contents;
					initTextBoxFreeText.Multiline = true;
					initTextBoxFreeText.Focus();
					this.editorControl = initTextBoxFreeText;
				}
                break;
			}
			this.messageSet.Capture = true;
		}

		/// <summary>
		/// Losing focus is what commits the edit; there is no separate accept step here.
		/// </summary>
		private void OnEditorLostFocus(object sender, EventArgs e)
		{
			this.UpdateStub();
		}

		/// <summary>
		/// Draws each item left-aligned and vertically centred, using the highlight text brush when
		/// it is selected. An index of -1, such as an empty box, draws only the background.
		/// </summary>
		private void OnComboBoxDrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox cb = sender as ComboBox;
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
				e.Graphics.DrawString(cb.Items[e.Index].ToString(), e.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
			}
		}

		private void OnComboBoxMeasureItem(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight = this.editorBounds.Height - 2;
			e.ItemWidth = this.editorBounds.Width;
		}

		private void OnListBoxDrawItem(object sender, DrawItemEventArgs e)
		{
			ListBox lb = sender as ListBox;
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
				e.Graphics.DrawString(lb.Items[e.Index].ToString(), e.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
			}
		}

		/// <summary>
		/// Re-applies the stored bounds against the page's current origin so the overlay follows
		/// the page, for example after scrolling.
		/// </summary>
		internal void IncreasePage()
		{
			if (this.editorControl != null)
			{
				switch (this.editedFieldType)
				{
				case PdfFieldType.TextBox:
				case PdfFieldType.ComboBox:
				case PdfFieldType.ListBox:
				case PdfFieldType.FreeText:
						{
							this.editorControl.Location = new Point(this.editedPage.PrintOptions + this.editorBounds.Left, this.editedPage.ShowActivity + this.editorBounds.Top);
							this.editorControl.MinimumSize = this.editorBounds.Size;
							this.editorControl.Size = this.editorBounds.Size;
						}
						break;
				}
			}
		}

		/// <summary>
		/// The nextNames check stops values being written back or controls removed after disposal.
		/// The control is removed from the view before it is disposed, and the annotation reference
		/// is cleared even when no control existed.
		/// </summary>
		internal void UpdateStub()
		{
			if (!(this.nextNames))
			{
				this.messageSet.Capture = false;
				if (this.editorControl != null)
				{
					switch (this.editedFieldType)
					{
					case PdfFieldType.FreeText:
							{
								TextBox tb = (TextBox)(this.editorControl as TextBox);
								((PdfVisualFreeTextAnnotation)this.editedAnnotation).Contents = tb.Text;
							}
                            break;
					case PdfFieldType.TextBox:
							{
								TextBox tb = (TextBox)(this.editorControl as TextBox);
								((PdfVisualTextBoxField)((PdfVisualFieldWidget)this.editedAnnotation).VisualField).Text = tb.Text;
							}
                            break;
					case PdfFieldType.ListBox:
							{
								ListBox lb = (ListBox)(this.editorControl as ListBox);
								((PdfVisualListBoxField)((PdfVisualFieldWidget)this.editedAnnotation).VisualField).SelectedIndex = lb.SelectedIndex;
							}
                            break;
					case PdfFieldType.ComboBox:
							{
								ComboBox lb = (ComboBox)(this.editorControl as ComboBox);
								((PdfVisualComboBoxField)((PdfVisualFieldWidget)this.editedAnnotation).VisualField).SelectedIndex = lb.SelectedIndex;
							}
                            break;
					}
					this.messageSet.Controls.Remove(this.editorControl);
					
					if (this.editorControl != null)
					{
						this.editorControl.Dispose();
					}
					
					this.editorControl = null;
				}
				this.editedAnnotation = null;
			}
		}
		
		/// <summary>
		/// Only detaches the control on dispose; its contents are not written back to the field.
		/// </summary>
		protected override void TestEditor()
		{
			this.nextNames = true;
			this.messageSet.Controls.Remove(this.editorControl);
		}

		/// <summary>
		/// Shifts the view point into page coordinates before the bounds test. For example, with
		/// page origin (50,20) and bounds (10,10,100,20), view point (70,35) becomes (20,15), which
		/// is inside. It returns false when no editor is open.
		/// </summary>
		internal bool FormatActivator(Point location)
		{
			bool isEdit = false;
			if (this.editorControl != null)
			{
				location.Offset(-this.editedPage.PrintOptions, -this.editedPage.ShowActivity);
				isEdit = this.editorBounds.Contains(location);
			}
			return isEdit;
		}
	}
	
	#endregion
}
