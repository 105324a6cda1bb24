/*
 * Opens an editing control over a free-text annotation or a form field on the page canvas, and
 * writes the edited value back when editing ends. SortAssistant first calls OrderDrive to close
 * any earlier editor. It then keeps the view, field type and bounds, builds a control for Text,
 * TextBox, ListBox or ComboBox, adds it to the canvas children and stores it in component.
 * ResolveContext applies the kept bounds again. OrderDrive copies the control's text or selected
 * index into the annotation from PrintBitmap, then removes the control and clears component.
 * UnregisterClient tests a point against the editor bounds.
 */
using MivaFen.Forms;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using System;
using System.Windows;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class representing edit annotation factory.
    /// </summary>
    internal class MemoryAttribute : DriveAttribute
    {
        /// <summary>
        /// Holds component.
        /// </summary>
        private System.Windows.Controls.Control component;

        /// <summary>
        /// Holds form field type.
        /// </summary>
        private PdfFieldType fieldType;

        /// <summary>
        /// Holds bounds.
        /// </summary>
        private Rect bounds;

        /// <summary>
        /// Holds document view.
        /// </summary>
        private GroupDictionary documentView;

        /// <summary>
        /// Holds pdf document view.
        /// </summary>
        private AspectLoader pdfDocumentView;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryAttribute"/> class.
        /// </summary>
        /// <param name="pdfDocumentView">The PDF document view.</param>
        internal MemoryAttribute(PdfDocumentView pdfDocumentView)
            : base(pdfDocumentView)
        {
        }

        /// <summary>
        /// Gets the component.
        /// </summary>
        /// <value>
        /// The component.
        /// </value>
        internal System.Windows.Controls.Control ResolveComponent
        {
            get { return this.component; }
        }

        /// <summary>
        /// Initializes editor.
        /// </summary>
        /// <param name="pdfDocumentView">The PDF document view.</param>
        /// <param name="fieldType">Type of the field.</param>
        /// <param name="bounds">The bounds.</param>
        internal void SortAssistant(AspectLoader pdfDocumentView, PdfFieldType fieldType, Rect bounds)
        {
            // This closes any editor still open, so that one control at most sits on the canvas.
            // It must run before the fields below are replaced, because OrderDrive reads the old
            // fieldType and pdfDocumentView to decide where the old value goes.
            this.OrderDrive();
            this.pdfDocumentView = pdfDocumentView;
            this.documentView = pdfDocumentView.DisableGroup;
            // The annotation being edited is read once here. Each branch casts it to the type that
            // its field type expects.
            PdfVisualAnnotation visualAnnotation = pdfDocumentView.PrintBitmap;

            this.fieldType = fieldType;
            this.bounds = bounds;

            // Field types other than these four leave component unchanged, so no editor appears
            // for them.
            if (fieldType == PdfFieldType.Text)
            {
                System.Windows.Controls.TextBox textBox = new System.Windows.Controls.TextBox();
                textBox.LostFocus += this.ReduceBookmark;
                // Position and size come straight from bounds. For example, bounds at (10, 20)
                // sized 100×30 place the box at left 10 and top 20, 100 wide and 30 high.
                System.Windows.Controls.Canvas.SetLeft(textBox, bounds.Left);
                System.Windows.Controls.Canvas.SetTop(textBox, bounds.Top);
                textBox.Width = bounds.Size.Width;
                textBox.Height = bounds.Size.Height;
                // The control is added to the same Children collection that OrderDrive and
                // DisposeProject later remove it from.
                int index = this.documentView.GenerateTextFile.Children.Add(textBox);
                // The free-text contents fill the box. Wrapping and accepting Return and Tab let
                // it hold multi-line text.
                textBox.Text = ((visualAnnotation as PdfVisualFreeTextAnnotation).Contents);
                textBox.TextWrapping = TextWrapping.Wrap;
                textBox.AcceptsReturn = true;
                textBox.AcceptsTab = true;
                bool focused = textBox.Focus();
                this.component = textBox;
                return;
            }

            if (fieldType == PdfFieldType.TextBox)
            {
                System.Windows.Controls.TextBox editBox = new System.Windows.Controls.TextBox();
                editBox.LostFocus += this.ReduceBookmark;
                System.Windows.Controls.Canvas.SetLeft(editBox, bounds.Left);
                System.Windows.Controls.Canvas.SetTop(editBox, bounds.Top);
                editBox.Width = bounds.Size.Width;
                editBox.Height = bounds.Size.Height;
                int index = this.documentView.GenerateTextFile.Children.Add(editBox);
                // The field value becomes the box text only when it is a string. Any other value
                // gives null through the as cast.
                editBox.Text = ((visualAnnotation as PdfVisualFieldWidget).Widget.Field.Value as string);
                // Multiline fields wrap and accept Return and Tab. Single-line fields instead keep
                // the text centered vertically in the box.
                if ((((visualAnnotation as PdfVisualFieldWidget).Widget.Field) as PdfTextBoxField).Multiline)
                {
                    editBox.TextWrapping = TextWrapping.Wrap;
                    editBox.AcceptsReturn = true;
                    editBox.AcceptsTab = true;
                }
                else
                {
                    editBox.VerticalContentAlignment = VerticalAlignment.Center;
                }

                bool focused = editBox.Focus();
                this.component = editBox;
                return;
            }

            if (fieldType == PdfFieldType.ListBox)
            {
                System.Windows.Controls.ListBox listBox = new System.Windows.Controls.ListBox();
                listBox.LostFocus += this.ReduceBookmark;
                System.Windows.Controls.Canvas.SetLeft(listBox, bounds.Left);
                System.Windows.Controls.Canvas.SetTop(listBox, bounds.Top);
                listBox.Width = bounds.Size.Width;
                listBox.Height = bounds.Size.Height;
                PdfListBoxField listBoxField = ((visualAnnotation as PdfVisualFieldWidget).Widget.Field) as PdfListBoxField;
                // Items are added by Name in field order, so each control index matches the
                // field's item index. This lets SelectedIndex pass straight across here and back
                // again in OrderDrive.
                for (int i = 0; i < listBoxField.Items.Count; ++i)
                {
                    int index1 = listBox.Items.Add(listBoxField.Items[i].Name);
                }

                listBox.SelectedIndex = listBoxField.SelectedIndex;
                int index = this.documentView.GenerateTextFile.Children.Add(listBox);
                listBox.Focus();
                this.component = listBox;
                return;
            }

            if (fieldType == PdfFieldType.ComboBox)
            {
                System.Windows.Controls.ComboBox comboBox = new System.Windows.Controls.ComboBox();
                comboBox.LostFocus += this.ReduceBookmark;
                System.Windows.Controls.Canvas.SetLeft(comboBox, bounds.Left);
                System.Windows.Controls.Canvas.SetTop(comboBox, bounds.Top);
                comboBox.Width = bounds.Size.Width;
                comboBox.Height = bounds.Size.Height;
                PdfComboBoxField comboBoxField = ((visualAnnotation as PdfVisualFieldWidget).Widget.Field) as PdfComboBoxField;
                for (int i = 0; i < comboBoxField.Items.Count; ++i)
                {
                    int index1 = comboBox.Items.Add(comboBoxField.Items[i].Name);
                }

                comboBox.SelectedIndex = comboBoxField.SelectedIndex;
                int index = this.documentView.GenerateTextFile.Children.Add(comboBox);
                // The drop-down opens at once, so a choice can be made without another click.
                comboBox.IsDropDownOpen = true;
                bool focused = comboBox.Focus();
                this.component = comboBox;
                return;
            }
        }

        /// <summary>
        /// Handles the LostFocus event of the component control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ReduceBookmark(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Resizes editor.
        /// </summary>
        internal void ResolveContext()
        {
            // This places the open control again at the bounds that SortAssistant stored. With no
            // open control it does nothing.
            if (this.component != null)
            {
                // These are the four kinds SortAssistant builds, so any open control passes this
                // check.
                if ((this.fieldType == PdfFieldType.Text) || (this.fieldType == PdfFieldType.ListBox) || (this.fieldType == PdfFieldType.ComboBox) || (this.fieldType == PdfFieldType.TextBox))
                {
                    System.Windows.Controls.Canvas.SetLeft(this.component, this.bounds.Left);
                    System.Windows.Controls.Canvas.SetTop(this.component, this.bounds.Top);
                    this.component.Width = this.bounds.Size.Width;
                    this.component.Height = this.bounds.Size.Height;
                }
            }
        }

        /// <summary>
        /// Updates annotation from editor.
        /// </summary>
        internal void OrderDrive()
        {
            // With no open editor this does nothing, which lets SortAssistant call it before every
            // new edit.
            if (this.component != null)
            {
                // The saved fieldType decides both the cast of the control and the target. The
                // text kinds write Text, and the list kinds write SelectedIndex, which WPF reports
                // as -1 when nothing is chosen.
                if (this.fieldType == PdfFieldType.Text)
                {
                    System.Windows.Controls.TextBox textBox = this.component as System.Windows.Controls.TextBox;
                    (this.pdfDocumentView.PrintBitmap as PdfVisualFreeTextAnnotation).Contents = textBox.Text;
                }
                else if (this.fieldType == PdfFieldType.TextBox)
                {
                    System.Windows.Controls.TextBox editBox = this.component as System.Windows.Controls.TextBox;
                    ((this.pdfDocumentView.PrintBitmap as PdfVisualFieldWidget).VisualField as PdfVisualTextBoxField).Text =  editBox.Text;
                }
                else if (this.fieldType == PdfFieldType.ListBox)
                {
                    System.Windows.Controls.ListBox listBox = this.component as System.Windows.Controls.ListBox;
                    ((this.pdfDocumentView.PrintBitmap as PdfVisualFieldWidget).VisualField as PdfVisualListBoxField).SelectedIndex = listBox.SelectedIndex;
                }
                else if (this.fieldType == PdfFieldType.ComboBox)
                {
                    System.Windows.Controls.ComboBox comboBox = this.component as System.Windows.Controls.ComboBox;
                    ((this.pdfDocumentView.PrintBitmap as PdfVisualFieldWidget).VisualField as PdfVisualComboBoxField).SelectedIndex = comboBox.SelectedIndex;
                }

                // Removing the control and clearing component ends the edit. A second call then
                // finds null and writes nothing.
                this.documentView.GenerateTextFile.Children.Remove(this.component);
                this.component = null;
            }
        }

        /// <summary>
        /// Disposes the project.
        /// </summary>
        internal override void DisposeProject()
        {
            // This takes the control off the canvas without writing its value back and without
            // clearing component.
            if (this.documentView != null)
            {
                if (this.documentView.GenerateTextFile != null)
                {
                    this.documentView.GenerateTextFile.Children.Remove(this.component);
                }
            }
        }

        /// <summary>
        /// Checks if key event should be transferred to editor.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        internal bool UnregisterClient(System.Windows.Point point)
        {
            // The result is false whenever no editor is open.
            bool isInEditorBounds = false;
            if (this.component != null)
            {
                // Point is a struct, so Offset changes only this local copy. FindDevice and
                // SaveDomain are subtracted from x and y before the bounds test. For example,
                // (150, 80) with offsets 50 and 40 becomes (100, 40), which lies inside bounds at
                // (10, 20) sized 100×30.
                point.Offset(-this.documentView.FindDevice, -this.documentView.SaveDomain);
                // Rect.Contains counts points on the edge as inside.
                isInEditorBounds = this.bounds.Contains(point);
            }

            return isInEditorBounds;
        }
    }
}
