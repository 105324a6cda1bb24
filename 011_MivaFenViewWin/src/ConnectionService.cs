/*
 * Puts a temporary WinForms editor over a form field or free-text annotation so its value can be
 * edited in place, then writes the result back. SearchAddin records the page, annotation, kind and
 * bounds. It creates a TextBox, ListBox or ComboBox at the page origin plus the bounds, adds it to
 * the view, focuses it and captures the mouse. Losing focus calls DeleteDisk, which copies the
 * edited text or selection into the visual annotation, releases capture, and removes and disposes
 * the control.
 */
namespace MivaFen.View.Win
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using MivaFen.Forms;
	using MivaFen.View.Annotations;
	using MivaFen.View.Forms;

	internal class ConnectionService : ProcessAttribute
	{
		/// <summary>
		/// Editor control currently on the view, or null when none is open; DetachRegistry,
		/// DeleteDisk and CleanToolbar skip their control work while it is null.
		/// </summary>
		private Control currentVersion;

		private PdfVisualAnnotation optionsPosition;

		/// <summary>
		/// Chooses both which control SearchAddin builds and how DeleteDisk reads the value back;
		/// PdfFieldType.None is the free-text annotation case, as the casts show.
		/// </summary>
		private PdfFieldType queryHeader;

		/// <summary>
		/// Editor bounds relative to the page origin held in outputPosition, not to the view.
		/// </summary>
		private Rectangle parentTimer;

		private RegistryCollection outputPosition;

		internal ConnectionService(PdfDocumentView pdfDocumentView)
			: base(pdfDocumentView)
		{
		}

		internal void SearchAddin(RegistryCollection children, PdfVisualAnnotation model, PdfFieldType editType, Rectangle bounds)
		{
			this.outputPosition = children;
			this.optionsPosition = model;
			this.queryHeader = editType;
			this.parentTimer = bounds;

			// Only these four kinds get an editor; for any other kind the fields are still stored
			// and mouse capture is still taken, but currentVersion is left as it was.
			switch (editType)
			{
				case PdfFieldType.TextBox:
					{
						TextBox textBox = new TextBox();

						textBox.LostFocus += this.CloneStamp;
						// The bounds are page-relative, so the page's BuildAspect and UpdateMenu
						// offsets are added to place the control in view coordinates.
						textBox.Location = new Point(children.BuildAspect + bounds.Left, children.UpdateMenu + bounds.Top);
						textBox.MinimumSize = bounds.Size;
						textBox.Size = bounds.Size;

						this.pdfDocumentView.Controls.Add(textBox);
						textBox.Text = ((PdfVisualFieldWidget)model).Widget.Field.Value as string;
						textBox.Multiline = ((PdfTextBoxField)((PdfVisualFieldWidget)model).Widget.Field).Multiline;

						bool result = textBox.Focus();

						this.currentVersion = textBox;
					}

					break;
				case PdfFieldType.None:
					{
						TextBox textBox = new TextBox();

						textBox.LostFocus += this.CloneStamp;
						textBox.Location = new Point(children.BuildAspect + bounds.Left, children.UpdateMenu + bounds.Top);
						textBox.MinimumSize = bounds.Size;
						textBox.Size = bounds.Size;

						this.pdfDocumentView.Controls.Add(textBox);
						textBox.Text = ((PdfVisualFreeTextAnnotation)model).Contents;
						textBox.Multiline = true;

						bool result = textBox.Focus();

						this.currentVersion = textBox;
					}

					break;
				case PdfFieldType.ListBox:
					{
						ListBox listBox = new ListBox();

						listBox.LostFocus += this.CloneStamp;
						listBox.Location = new Point(children.BuildAspect + bounds.Left, children.UpdateMenu + bounds.Top);
						// With IntegralHeight off the list keeps exactly the bounds height instead
						// of shrinking to whole rows.
						listBox.IntegralHeight = false;
						listBox.MinimumSize = bounds.Size;
						listBox.Size = bounds.Size;
						listBox.DrawMode = DrawMode.OwnerDrawFixed;
						listBox.DrawItem += this.FormatDrive;

						PdfListBoxField listBoxField = ((PdfVisualFieldWidget)model).Widget.Field as PdfListBoxField;

						for (int i = 0; i < listBoxField.Items.Count; i++)
						{
							listBox.Items.Add(listBoxField.Items[i].Name);
						}

						listBox.SelectedIndex = listBoxField.SelectedIndex;

						// Row height follows the widget font scaled by UpdateDrive and Zoom,
						// rounded by adding 0.5 before truncating: font 12, UpdateDrive 96 and
						// Zoom 100 give 12*96*100/7200 = 16, then 16.5, so 16.
						listBox.ItemHeight = (int)(((PdfVisualFieldWidget)model).Widget.Font.Size * this.pdfDocumentView.UpdateDrive * this.pdfDocumentView.Zoom / 7200.0 + 0.5);

						this.pdfDocumentView.Controls.Add(listBox);
						bool result = listBox.Focus();

						this.currentVersion = listBox;
					}

					break;
				case PdfFieldType.ComboBox:
					{
						ComboBox comboBox = new ComboBox();

						comboBox.LostFocus += this.CloneStamp;
						comboBox.DrawMode = DrawMode.OwnerDrawFixed;
						comboBox.DrawItem += this.CloseForm;
						comboBox.MeasureItem += this.SaveToolbar;
						// DropDownList limits the user to the field's own items; no new value can
						// be typed.
						comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
						comboBox.Location = new Point(children.BuildAspect + bounds.Left, children.UpdateMenu + bounds.Top);
						comboBox.IntegralHeight = false;
						comboBox.MinimumSize = bounds.Size;
						comboBox.Size = bounds.Size;
						comboBox.ItemHeight = bounds.Height;

						PdfComboBoxField comboBoxField = ((PdfVisualFieldWidget)model).Widget.Field as PdfComboBoxField;

						for (int i = 0; i < comboBoxField.Items.Count; i++)
						{
							comboBox.Items.Add(comboBoxField.Items[i].Name);
						}

						comboBox.SelectedIndex = comboBoxField.SelectedIndex;

						this.pdfDocumentView.Controls.Add(comboBox);
						comboBox.Focus();

						this.currentVersion = comboBox;
					}

					break;
			}

			this.pdfDocumentView.Capture = true;
		}

		private void CloneStamp(object sender, EventArgs e)
		{
			this.DeleteDisk();
		}

		/// <summary>
		/// Owner-draw painter for the combo box. It paints the background first, then the item text
		/// left-aligned and vertically centred, in the highlight text colour when selected. An
		/// index of -1 gets the background only.
		/// </summary>
		private void CloseForm(object sender, DrawItemEventArgs e)
		{
			ComboBox comboBox = sender as ComboBox;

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

				e.Graphics.DrawString(comboBox.Items[e.Index].ToString(), e.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
			}
		}

		private void SaveToolbar(object sender, MeasureItemEventArgs e)
		{
			// Measured items take the stored bounds, two pixels shorter than the field height.
			e.ItemHeight = this.parentTimer.Height - 2;
			e.ItemWidth = this.parentTimer.Width;
		}

		/// <summary>
		/// Same painting as CloseForm, for the list box editor.
		/// </summary>
		private void FormatDrive(object sender, DrawItemEventArgs e)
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

				e.Graphics.DrawString(listBox.Items[e.Index].ToString(), e.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
			}
		}

		/// <summary>
		/// Recomputes the open editor's location and size from the stored page and bounds, reading
		/// the page's BuildAspect and UpdateMenu again; with no editor open it does nothing.
		/// </summary>
		internal void DetachRegistry()
		{
			if (this.currentVersion != null)
			{
				switch (this.queryHeader)
				{
					case PdfFieldType.TextBox:
					case PdfFieldType.ComboBox:
					case PdfFieldType.ListBox:
					case PdfFieldType.None:
						this.currentVersion.Location = new Point(this.outputPosition.BuildAspect + this.parentTimer.Left, this.outputPosition.UpdateMenu + this.parentTimer.Top);
						this.currentVersion.MinimumSize = this.parentTimer.Size;
						this.currentVersion.Size = this.parentTimer.Size;
						break;
				}
			}
		}

		internal void DeleteDisk()
		{
			// Once ConnectAssembly has marked the instance disposed, write-back, capture release
			// and removal are all skipped.
			if (this.disposed)
			{
				return;
			}

			this.pdfDocumentView.Capture = false;

			// Write-back uses the same kind that chose the control: free text gets Contents, a
			// text field gets Text, and list and combo fields get SelectedIndex, which is -1 when
			// nothing is selected.
			if (this.currentVersion != null)
			{
				switch (this.queryHeader)
				{
					case PdfFieldType.None:
						TextBox textBox = this.currentVersion as TextBox;
						((PdfVisualFreeTextAnnotation)this.optionsPosition).Contents = textBox.Text;
						break;
					case PdfFieldType.TextBox:
						TextBox textBox1 = this.currentVersion as TextBox;
						((PdfVisualTextBoxField)((PdfVisualFieldWidget)this.optionsPosition).VisualField).Text = textBox1.Text;
						break;
					case PdfFieldType.ListBox:
						ListBox listBox = this.currentVersion as ListBox;
						((PdfVisualListBoxField)((PdfVisualFieldWidget)this.optionsPosition).VisualField).SelectedIndex = listBox.SelectedIndex;
						break;
					case PdfFieldType.ComboBox:
						ComboBox comboBox = this.currentVersion as ComboBox;
						((PdfVisualComboBoxField)((PdfVisualFieldWidget)this.optionsPosition).VisualField).SelectedIndex = comboBox.SelectedIndex;
						break;
				}

				this.pdfDocumentView.Controls.Remove(this.currentVersion);

				if (this.currentVersion != null)
				{
					this.currentVersion.Dispose();
				}

				// Clearing the reference makes a later call skip write-back and removal.
				this.currentVersion = null;
			}

			this.optionsPosition = null;
		}

		/// <summary>
		/// Dispose hook: sets disposed so DeleteDisk becomes a no-op, and takes the editor off the
		/// view without writing its value back.
		/// </summary>
		protected override void ConnectAssembly()
		{
			this.disposed = true;

			this.pdfDocumentView.Controls.Remove(this.currentVersion);
		}

		/// <summary>
		/// Tests whether a view point lies inside the open editor by first shifting the point into
		/// page-relative coordinates. With a page offset of (40, 30) and bounds (10, 10, 100, 20),
		/// the point (60, 45) becomes (20, 15), which is inside. Returns false when no editor is
		/// open.
		/// </summary>
		internal bool CleanToolbar(Point cursorLocation)
		{
			bool result = false;

			if (this.currentVersion != null)
			{
				cursorLocation.Offset(-this.outputPosition.BuildAspect, -this.outputPosition.UpdateMenu);
				result = this.parentTimer.Contains(cursorLocation);
			}

			return result;
		}
	}
}
