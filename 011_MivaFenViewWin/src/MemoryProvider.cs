/*
 * Edits a form field or free-text annotation in place by laying a live WinForms control over it on
 * the owning PdfDocumentView. BeginActivation records the annotation, field type, rectangle and
 * offset, then builds a TextBox, ListBox or ComboBox filled from the field. It adds the control to
 * the owner, focuses it and captures the mouse. When the control loses focus, EndActivation calls
 * CancelActivation, which writes the edited text or selection back to the visual field, then
 * removes and disposes the control. UpdateActivationBounds and IsInActivationBounds reuse the
 * stored rectangle and offset, so they only act while a control is open.
 */
using System;
using System.Collections.Generic;
using MivaFen.View.Contents;
using MivaFen.View.Annotations;
using MivaFen.View.Actions;
using System.Drawing;
using MivaFen.GenericTypes;
using System.Windows.Forms;
using MivaFen.View.Forms;
using MivaFen.Forms;

namespace MivaFen.View.Win
{
	internal class MemoryProvider : ResourceLayout
	{
		#region Member Declarations

		/// <summary>
		/// The control currently over the page. Null means no edit is open, and every other method
		/// checks this before acting.
		/// </summary>
		private System.Windows.Forms.Control activeControl = null;
		private PdfVisualAnnotation activeVisualAnnotation = null;
		/// <summary>
		/// Selects the kind of control BeginActivation builds and how CancelActivation writes the
		/// result back. NoType here stands for a free-text annotation, not a form field.
		/// </summary>
		private PdfFieldType activeControlType = PdfFieldType.NoType;
		/// <summary>
		/// Rectangle of the field in page coordinates, without the offset. It is shared by
		/// positioning, hit testing and MeasureItem.
		/// </summary>
		private Rectangle activeControlRectangle = new Rectangle();

		/// <summary>
		/// Offset whose ReplaceDomain is added to X and InsertStream to Y, turning the rectangle
		/// into owner-control coordinates.
		/// </summary>
		private ConditionHelper shiftOffset;

		#endregion

		#region Constructors

		internal MemoryProvider(PdfDocumentView owner)
			: base(owner)
		{
		}

		#endregion

		/// <summary>
		/// The annotation must match the type. TextBox, ListBox and ComboBox expect a
		/// PdfVisualFieldWidget whose field has the matching Pdf field class. NoType expects a
		/// PdfVisualFreeTextAnnotation. Any other type, such as CheckBox, builds no control, but
		/// the mouse is still captured.
		/// </summary>
		internal void BeginActivation(ConditionHelper shiftOffset, PdfVisualAnnotation activeVisualAnnotation, PdfFieldType activeControlType, Rectangle activeControlRectangle)
		{			
			this.shiftOffset = shiftOffset;
			this.activeVisualAnnotation = activeVisualAnnotation;
			this.activeControlType = activeControlType;
			this.activeControlRectangle = activeControlRectangle;
			if (activeControlType == PdfFieldType.TextBox)
			{
				TextBox tb = new TextBox();
				// Leaving the box commits the text and tears the control down through
				// EndActivation.
				tb.LostFocus += new EventHandler(EndActivation);
				// With ReplaceDomain 20, InsertStream 10 and a rectangle at (35, 40), the box
				// lands at (55, 50) on the owner.
				tb.Location = new Point(shiftOffset.ReplaceDomain + activeControlRectangle.Left, shiftOffset.InsertStream + activeControlRectangle.Top);
				tb.MinimumSize = activeControlRectangle.Size;
				tb.Size = activeControlRectangle.Size;
				this.Owner.Controls.Add(tb);
				// A field value that is not a string yields null, which leaves the box empty.
				tb.Text = ((PdfVisualFieldWidget)activeVisualAnnotation).Widget.Field.Value as string;
				tb.Multiline = ((PdfTextBoxField)((PdfVisualFieldWidget)activeVisualAnnotation).Widget.Field).Multiline;
				// Focus is needed so a later LostFocus fires and ends the edit.
				tb.Focus();
				this.activeControl = tb;
			}
			else
			{
				switch (activeControlType)
				{
					case PdfFieldType.NoType:
						TextBox tb = new TextBox();
						tb.LostFocus += new EventHandler(EndActivation);
						tb.Location = new Point(shiftOffset.ReplaceDomain + activeControlRectangle.Left, shiftOffset.InsertStream + activeControlRectangle.Top);
						tb.MinimumSize = activeControlRectangle.Size;
						tb.Size = activeControlRectangle.Size;
						this.Owner.Controls.Add(tb);
						tb.Text = ((PdfVisualFreeTextAnnotation)activeVisualAnnotation).Contents;
						// Free-text contents are always edited as multiline, whatever the
						// annotation holds.
						tb.Multiline = true;
						tb.Focus();
						this.activeControl = tb;
					break;
					case PdfFieldType.ListBox:
						ListBox lb = new ListBox();
						lb.LostFocus += new EventHandler(EndActivation);
						lb.Location = new Point(shiftOffset.ReplaceDomain + activeControlRectangle.Left, shiftOffset.InsertStream + activeControlRectangle.Top);
						// IntegralHeight is turned off so the list keeps exactly the rectangle
						// height instead of snapping to whole rows.
						lb.IntegralHeight = false;
						lb.MinimumSize = activeControlRectangle.Size;
						lb.Size = activeControlRectangle.Size;
						// Owner drawing hands item painting to lbFields_DrawItem.
						lb.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
						lb.DrawItem += new DrawItemEventHandler(lbFields_DrawItem);
						PdfListBoxField pdfLb = (PdfListBoxField)((PdfVisualFieldWidget)activeVisualAnnotation).Widget.Field;
						for (int i = 0; i < pdfLb.Items.Count; i++)
						{
							lb.Items.Add(pdfLb.Items[i].Name);
						}
						// Copies the field's selection. -1 shows no item selected.
						lb.SelectedIndex = pdfLb.SelectedIndex;
						// The row height is scaled from the widget font size and rounded by adding
						// 0.5 before truncating. For example, size 10, ClosePane 96 and Zoom 100
						// give 10*96*100/7200 = 13.33, plus 0.5 is 13.83, so the height is 13.
						lb.ItemHeight = (int)(((PdfVisualFieldWidget)activeVisualAnnotation).Widget.Font.Size * this.Owner.ClosePane * this.Owner.Zoom / 7200d + 0.5);
						this.Owner.Controls.Add(lb);
						lb.Focus();
						this.activeControl = lb;
					break;
					case PdfFieldType.ComboBox:
						ComboBox cb = new ComboBox();
						cb.LostFocus += new EventHandler(EndActivation);
						cb.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
						cb.DrawItem += new DrawItemEventHandler(cbFields_DrawItem);
						cb.MeasureItem += new MeasureItemEventHandler(cbFields_MeasureItem);
						// DropDownList restricts the combo to the field's items, so no free text
						// can be typed.
						cb.DropDownStyle = ComboBoxStyle.DropDownList;
						cb.Location = new Point(shiftOffset.ReplaceDomain + activeControlRectangle.Left, shiftOffset.InsertStream + activeControlRectangle.Top);
						cb.IntegralHeight = false;
						cb.MinimumSize = activeControlRectangle.Size;
						cb.Size = activeControlRectangle.Size;
						cb.ItemHeight = activeControlRectangle.Height;
						PdfComboBoxField pdfCb = (PdfComboBoxField)((PdfVisualFieldWidget)activeVisualAnnotation).Widget.Field;
						for (int i = 0; i < pdfCb.Items.Count; i++)
						{
							cb.Items.Add(pdfCb.Items[i].Name);
						}
						cb.SelectedIndex = pdfCb.SelectedIndex;
						this.Owner.Controls.Add(cb);
						cb.Focus();
						this.activeControl = cb;
					break;
				}
			}
			// Mouse capture stays on the owner until CancelActivation releases it.
			this.Owner.Capture = true;
		}

		/// <summary>
		/// Commits by way of CancelActivation, which writes values back as well as closing the
		/// control.
		/// </summary>
		private void EndActivation(object sender, System.EventArgs e)
		{
			CancelActivation();
		}

		/// <summary>
		/// Paints the background for every call. Text is drawn only for a real item, since the
		/// index is -1 for the empty area. The text is left-aligned and vertically centred, using
		/// the highlight text brush when the item is selected.
		/// </summary>
		private void cbFields_DrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			e.DrawBackground();
			if (e.Index >= 0)
			{
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				Brush brush = new SolidBrush(e.ForeColor);
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					brush = SystemBrushes.HighlightText;
				}
				e.Graphics.DrawString(cb.Items[e.Index].ToString(), e.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), sf);
			}
		}

		/// <summary>
		/// Sizes each combo item from the stored rectangle: its width, and its height minus 2.
		/// </summary>
		private void cbFields_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight = this.activeControlRectangle.Height - 2;
			e.ItemWidth = this.activeControlRectangle.Width;
		}

		/// <summary>
		/// Same painting rule as the combo handler, applied to list box rows.
		/// </summary>
		private void lbFields_DrawItem(object sender, DrawItemEventArgs e)
		{
			ListBox lb = sender as ListBox;
			e.DrawBackground();
			if (e.Index >= 0)
			{
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				Brush brush = new SolidBrush(e.ForeColor);
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					brush = SystemBrushes.HighlightText;
				}
				e.Graphics.DrawString(lb.Items[e.Index].ToString(), e.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), sf);
			}
		}

		/// <summary>
		/// Moves and resizes the open control from the stored offset and rectangle, with the same
		/// sum as BeginActivation. It does nothing when no control is open.
		/// </summary>
		internal void UpdateActivationBounds()
		{
			if (this.activeControl != null)
			{
				switch (activeControlType)
				{
					case PdfFieldType.NoType:
					case PdfFieldType.TextBox:
					case PdfFieldType.ListBox:
					case PdfFieldType.ComboBox:
						this.activeControl.Location = new Point(this.shiftOffset.ReplaceDomain + this.activeControlRectangle.Left, this.shiftOffset.InsertStream + this.activeControlRectangle.Top);
						this.activeControl.MinimumSize = this.activeControlRectangle.Size;
						this.activeControl.Size = this.activeControlRectangle.Size;
					break;
				}
			}
		}

		/// <summary>
		/// Returns at once after cleanup, so a LostFocus raised during teardown writes nothing
		/// back. Otherwise it releases capture and copies the control's text or selected index to
		/// the visual field. CheckBox copies nothing. The control is then removed and disposed. A
		/// second call finds the control null and only clears the annotation.
		/// </summary>
		internal void CancelActivation()
		{
			if (this.disposed)
			{
				return;
			}

			this.Owner.Capture = false;
			if (this.activeControl != null)
			{
				switch (activeControlType)
				{
					case PdfFieldType.NoType:
						TextBox tbFreeText = this.activeControl as TextBox;
						((PdfVisualFreeTextAnnotation)this.activeVisualAnnotation).Contents = tbFreeText.Text;
					break;
					case PdfFieldType.TextBox:
						TextBox tb = this.activeControl as TextBox;
						((PdfVisualTextBoxField)((PdfVisualFieldWidget)this.activeVisualAnnotation).VisualField).Text = tb.Text;
					break;
					case PdfFieldType.CheckBox:
					break;
					case PdfFieldType.ListBox:
						ListBox lb = this.activeControl as ListBox;
						((PdfVisualListBoxField)((PdfVisualFieldWidget)this.activeVisualAnnotation).VisualField).SelectedIndex = lb.SelectedIndex;
					break;
					case PdfFieldType.ComboBox:
						ComboBox cb = this.activeControl as ComboBox;
						((PdfVisualComboBoxField)((PdfVisualFieldWidget)this.activeVisualAnnotation).VisualField).SelectedIndex = cb.SelectedIndex;
					break;
				}
				// The control is taken off the owner before it is disposed.
				this.Owner.Controls.Remove(this.activeControl);
				if (this.activeControl != null)
				{
					this.activeControl.Dispose();
				}
				this.activeControl = null;
			}
			this.activeVisualAnnotation = null;
		}

		/// <summary>
		/// Marks the state disposed first, so a later CancelActivation returns early. The open
		/// control is removed without its value being written back.
		/// </summary>
		protected override void OnCleanup()
		{
			this.disposed = true;
			this.Owner.Controls.Remove(this.activeControl);
		}

		/// <summary>
		/// Hit-tests an owner-coordinate point against the field. Point is a struct, so the Offset
		/// changes only the local copy. With offset (20, 10) and rectangle (35, 40, 100, 20), the
		/// point (60, 55) becomes (40, 45), which is inside. With no open control the result is
		/// false.
		/// </summary>
		internal bool IsInActivationBounds(Point p)
		{
			bool result = false;
			if (this.activeControl != null)
			{
				p.Offset(-this.shiftOffset.ReplaceDomain, -this.shiftOffset.InsertStream);
				result = this.activeControlRectangle.Contains(p);
			}
			return result;
		}
	}
}
