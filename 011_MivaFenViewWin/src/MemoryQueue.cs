/*
 * Shows an in-place WinForms editor over a free-text annotation or a text box, list box or combo
 * box form field, and writes the edited value back when editing ends. JoinActivity records the
 * page, annotation, field type and page-relative rectangle, creates the matching control at the
 * page offset plus that rectangle, focuses it and captures the mouse on the view. Losing focus
 * calls SplitDirectory, which copies the value into the visual annotation, releases capture, then
 * removes and disposes the control. FreeReference realigns the live control, SplitMenuItem
 * hit-tests against it, and after ClearServer has run SplitDirectory returns without writing
 * anything back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using MivaFen.Forms;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    internal class MemoryQueue : SolutionDesigner
    {
        /// <summary>
        /// The live editor control; null when no edit is in progress.
        /// </summary>
        private Control cancelPosition;
        private MivaFen.View.Annotations.PdfVisualAnnotation keywordsList;
        /// <summary>
        /// Decides both which control JoinActivity builds and how SplitDirectory reads its value
        /// back.
        /// </summary>
        private PdfFieldType fontCount;
        /// <summary>
        /// Editor bounds relative to the page; adding the page's FindPlugin and ChangeResource
        /// gives view coordinates.
        /// </summary>
        private Rectangle filterEnabled;
        /// <summary>
        /// Page whose offset positions the control; FreeReference and SplitMenuItem use it.
        /// </summary>
        private ProcessTree nextVersion;

        internal MemoryQueue(PdfDocumentView valuesCount)
            : base(valuesCount)
        {
        }

        /// <summary>
        /// For a field type other than the four handled, no control is created, yet mouse capture
        /// is still taken. Each control gets the rectangle's size as both its size and its minimum
        /// size, so it cannot shrink below the field.
        /// </summary>
        internal void JoinActivity(ProcessTree valuesCount, MivaFen.View.Annotations.PdfVisualAnnotation handlerCollection, PdfFieldType userDataLength, Rectangle keywordsID)
        {
            this.nextVersion = valuesCount;
            this.keywordsList = handlerCollection;
            this.fontCount = userDataLength;
            this.filterEnabled = keywordsID;
            switch (userDataLength)
            {
                case PdfFieldType.FreeText:
                    TextBox textBox = new TextBox();
                    // Losing focus ends the edit and commits the value.
                    textBox.LostFocus += new EventHandler(this.CheckTreeNode);
                    textBox.Location = new Point(valuesCount.FindPlugin + keywordsID.Left, valuesCount.ChangeResource + keywordsID.Top);
                    textBox.MinimumSize = keywordsID.Size;
                    textBox.Size = keywordsID.Size;
                    this.optionsEnabled.Controls.Add(textBox);
                    textBox.Text = (handlerCollection as MivaFen.View.Annotations.PdfVisualFreeTextAnnotation).Contents;
                    textBox.Multiline = true;
                    textBox.Focus();
                    this.cancelPosition = textBox;
                    break;
                case PdfFieldType.TextBox:
                    TextBox textBox2 = new TextBox();
                    textBox2.LostFocus += new EventHandler(this.CheckTreeNode);
                    textBox2.Location = new Point(valuesCount.FindPlugin + keywordsID.Left, valuesCount.ChangeResource + keywordsID.Top);
                    textBox2.MinimumSize = keywordsID.Size;
                    textBox2.Size = keywordsID.Size;
                    this.optionsEnabled.Controls.Add(textBox2);
                    // The initial text is the field's Value only when that is a string; any other
                    // value casts to null and the box starts empty.
                    textBox2.Text = ((handlerCollection as PdfVisualFieldWidget).Widget.Field.Value as string);
                    // Line wrapping follows the PDF text field's Multiline setting.
                    textBox2.Multiline = (((handlerCollection as PdfVisualFieldWidget).Widget.Field as PdfTextBoxField)).Multiline;
                    textBox2.Focus();
                    this.cancelPosition = textBox2;
                    break;
                case PdfFieldType.ListBox:
                    var branch = new ListBox();
                    branch.LostFocus += new EventHandler(this.CheckTreeNode);
                    branch.Location = new Point(valuesCount.FindPlugin + keywordsID.Left, valuesCount.ChangeResource + keywordsID.Top);
                    // With IntegralHeight off, the list keeps the exact field height instead of
                    // snapping to whole items.
                    branch.IntegralHeight = false;
                    branch.MinimumSize = keywordsID.Size;
                    branch.Size = keywordsID.Size;
                    // Owner drawing sends item painting through RemoveMenuItem.
                    branch.DrawMode = DrawMode.OwnerDrawFixed;
                    branch.DrawItem += new DrawItemEventHandler(this.RemoveMenuItem);
                    PdfListBoxField pdfListBoxField = (((handlerCollection as PdfVisualFieldWidget).Widget.Field as PdfListBoxField));
                    for (int index = 0; index < pdfListBoxField.Items.Count; index++)
                    {
                        int value = branch.Items.Add(pdfListBoxField.Items[index].Name);
                    }
                    branch.SelectedIndex = pdfListBoxField.SelectedIndex;
                    // Scales the widget font size by BuildNetwork and Zoom and rounds by adding
                    // 0.5; size 12, BuildNetwork 96 and Zoom 100 give 12·96·100/7200 = 16.0, so
                    // 16.
                    branch.ItemHeight = (int)((double)(handlerCollection as PdfVisualFieldWidget).Widget.Font.Size * this.optionsEnabled.BuildNetwork * (double)this.optionsEnabled.Zoom / 7200.0 + 0.5);
                    this.optionsEnabled.Controls.Add(branch);
                    bool flag = branch.Focus();
                    this.cancelPosition = branch;
                    break;
                case PdfFieldType.ComboBox:
                    var request = new ComboBox();
                    request.LostFocus += new EventHandler(this.CheckTreeNode);
                    request.DrawMode = DrawMode.OwnerDrawFixed;
                    request.DrawItem += new DrawItemEventHandler(this.ResolveImage);
                    request.MeasureItem += new MeasureItemEventHandler(this.ConnectMenu);
                    // DropDownList limits input to the listed items; no free text can be typed.
                    request.DropDownStyle = ComboBoxStyle.DropDownList;
                    request.Location = new Point(valuesCount.FindPlugin + keywordsID.Left, valuesCount.ChangeResource + keywordsID.Top);
                    request.IntegralHeight = false;
                    request.MinimumSize = keywordsID.Size;
                    request.Size = keywordsID.Size;
                    // Items are drawn as tall as the field itself.
                    request.ItemHeight = keywordsID.Height;
                    var change = ((handlerCollection as PdfVisualFieldWidget).Widget.Field as PdfComboBoxField);
                    for (int index = 0; index < change.Items.Count; index++)
                    {
                        int status = request.Items.Add(change.Items[index].Name);
                    }
                    request.SelectedIndex = change.SelectedIndex;
                    this.optionsEnabled.Controls.Add(request);
                    bool developer = request.Focus();
                    this.cancelPosition = request;
                    break;
                default:
                    break;
            }
            // SplitDirectory releases this capture again.
            this.optionsEnabled.Capture = true;
        }
        private void CheckTreeNode(object valuesCount, EventArgs handlerCollection)
        {
            this.SplitDirectory();
        }
        /// <summary>
        /// Paints one combo box entry: background first, then the item text left-aligned and
        /// vertically centred, using the highlight text brush when the entry is selected.
        /// </summary>
        private void ResolveImage(object valuesCount, DrawItemEventArgs handlerCollection)
        {
            ComboBox comboBox = valuesCount as ComboBox;
            handlerCollection.DrawBackground();
            // Index is -1 when there is no item to paint, so only the background is drawn.
            if (handlerCollection.Index >= 0)
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.LineAlignment = StringAlignment.Center;
                Brush brush = new SolidBrush(handlerCollection.ForeColor);
                if ((handlerCollection.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    brush = SystemBrushes.HighlightText;
                }
                handlerCollection.Graphics.DrawString(comboBox.Items[handlerCollection.Index].ToString(), handlerCollection.Font, brush, new RectangleF((float)handlerCollection.Bounds.X, (float)handlerCollection.Bounds.Y, (float)handlerCollection.Bounds.Width, (float)handlerCollection.Bounds.Height), stringFormat);
            }
        }
        /// <summary>
        /// Gives each measured combo box item the field's width and a height 2 pixels smaller than
        /// the field.
        /// </summary>
        private void ConnectMenu(object valuesCount, MeasureItemEventArgs handlerCollection)
        {
            handlerCollection.ItemHeight = this.filterEnabled.Height - 2;
            handlerCollection.ItemWidth = this.filterEnabled.Width;
        }
        /// <summary>
        /// List box counterpart of ResolveImage, with the same background, alignment and selection
        /// rules.
        /// </summary>
        private void RemoveMenuItem(object valuesCount, DrawItemEventArgs handlerCollection)
        {
            ListBox listBox = valuesCount as ListBox;
            handlerCollection.DrawBackground();
            if (handlerCollection.Index >= 0)
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.LineAlignment = StringAlignment.Center;
                Brush brush = new SolidBrush(handlerCollection.ForeColor);
                if ((handlerCollection.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    brush = SystemBrushes.HighlightText;
                }
                handlerCollection.Graphics.DrawString(listBox.Items[handlerCollection.Index].ToString(), handlerCollection.Font, brush, new RectangleF((float)handlerCollection.Bounds.X, (float)handlerCollection.Bounds.Y, (float)handlerCollection.Bounds.Width, (float)handlerCollection.Bounds.Height), stringFormat);
            }
        }
        /// <summary>
        /// Reapplies the stored rectangle to the live control at the page's current offset so the
        /// editor stays over its field; does nothing when no editor is shown.
        /// </summary>
        internal void FreeReference()
        {
            if (this.cancelPosition != null)
            {
                switch (this.fontCount)
                {
                    case PdfFieldType.TextBox:
                    case PdfFieldType.ComboBox:
                    case PdfFieldType.ListBox:
                    case PdfFieldType.FreeText:
                        this.cancelPosition.Location = new Point(this.nextVersion.FindPlugin + this.filterEnabled.Left, this.nextVersion.ChangeResource + this.filterEnabled.Top);
                        this.cancelPosition.MinimumSize = this.filterEnabled.Size;
                        this.cancelPosition.Size = this.filterEnabled.Size;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Ends the edit, either from the LostFocus handler or when called directly. After disposal
        /// it returns at once, so nothing is written back or removed.
        /// </summary>
        internal void SplitDirectory()
        {
            if (this.reasonHandle == true)
            {
                return;
            }
            this.optionsEnabled.Capture = false;
            if (this.cancelPosition != null)
            {
                switch (this.fontCount)
                {
                    case PdfFieldType.FreeText:
                        // The text box content becomes the free-text annotation's Contents.
                        TextBox textBox = this.cancelPosition as TextBox;
                        (this.keywordsList as MivaFen.View.Annotations.PdfVisualFreeTextAnnotation).Contents = textBox.Text;
                        break;
                    case PdfFieldType.TextBox:
                        // The text goes to the visual text box field, not to the field Value read
                        // when the edit began.
                        TextBox textBox2 = this.cancelPosition as TextBox;
                        ((this.keywordsList as PdfVisualFieldWidget).VisualField as PdfVisualTextBoxField).Text = textBox2.Text;
                        break;
                    case PdfFieldType.ListBox:
                        // List and combo box edits commit only the selected index, where -1 means
                        // no selection.
                        ListBox listBox = this.cancelPosition as ListBox;
                        ((this.keywordsList as PdfVisualFieldWidget).VisualField as PdfVisualListBoxField).SelectedIndex = listBox.SelectedIndex;
                        break;
                    case PdfFieldType.ComboBox:
                        ComboBox comboBox = this.cancelPosition as ComboBox;
                        ((this.keywordsList as PdfVisualFieldWidget).VisualField as PdfVisualComboBoxField).SelectedIndex = comboBox.SelectedIndex;
                        break;
                }
                this.optionsEnabled.Controls.Remove(this.cancelPosition);
                if (this.cancelPosition != null)
                {
                    this.cancelPosition.Dispose();
                }
                this.cancelPosition = null;
            }
            // Cleared even when no control existed, so the annotation reference does not outlive
            // the edit.
            this.keywordsList = null;
        }
        /// <summary>
        /// Disposal hook: setting reasonHandle turns SplitDirectory into a no-op, and the control
        /// leaves the view without its value being committed.
        /// </summary>
        protected override void ClearServer()
        {
            this.reasonHandle = true;
            this.optionsEnabled.Controls.Remove(this.cancelPosition);
        }
        /// <summary>
        /// Hit-tests a view point against the editor after shifting it by the page offset into
        /// page-relative coordinates; returns false whenever no editor is shown.
        /// </summary>
        internal bool SplitMenuItem(Point valuesCount)
        {
            bool branch = false;
            if (this.cancelPosition != null)
            {
                // Point is a value type, so this offset changes only the local copy.
                valuesCount.Offset(-this.nextVersion.FindPlugin, -this.nextVersion.ChangeResource);
                branch = this.filterEnabled.Contains(valuesCount);
            }
            return branch;
        }
    }
}
