/*
 * Shows an in-place editor over one area of the view and writes the user's edit back to the
 * selected item. ExtractSelection stores the view, item, edit kind and bounds, then builds a
 * TextBox, ListBox or ComboBox for that kind. It fills the control from the item, places it over
 * the bounds shifted by the view offset, adds it to reasonPosition and focuses it. When the
 * control loses focus, SavePage calls EditView, which copies the text or selected index back,
 * removes and disposes the control and forgets the item. ProcessControl re-applies the position,
 * PublishBookmark hit-tests against the stored bounds, and DeployNode sets currentSyncObject so
 * that later EditView calls return at once.
 */
#region Usings

using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;

#endregion

namespace MivaFen.Inspector
{
    internal class MenuTree : DirectoryEditor
    {
        /// <summary>
        /// State kept from ExtractSelection for EditView, ProcessControl and PublishBookmark;
        /// control stays null when no editor is open or when editType matched no case.
        /// </summary>
        private Control control;
        private ContextInvoker item;
        private ResourceType editType;
        private Rectangle bounds;
        private ToolbarScope view;

        internal MenuTree(DiskScope owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Precondition: item must be the type each case casts to (DiskQueue for requestScope,
        /// VectorDictionary for the others), or the cast yields null and the member access throws.
        /// An editType with no case stores the arguments but creates no control.
        /// </summary>
        internal void ExtractSelection(ToolbarScope view, ContextInvoker item, ResourceType editType, Rectangle bounds)
        {
            this.view = view;
            this.item = item;
            this.editType = editType;
            this.bounds = bounds;
            switch (editType)
            {
                case ResourceType.requestScope:
                    TextBox textBox = new TextBox();
                    // LostFocus is the commit trigger: leaving the box calls SavePage and so
                    // EditView.
                    textBox.LostFocus += SavePage;
                    // Screen position is the view offset plus the bounds corner, e.g. offset (10,
                    // 20) and bounds at (100, 50) place the box at (110, 70); every case uses this
                    // formula.
                    textBox.Location = new Point(view.SearchControl + bounds.Left, view.CleanPackage + bounds.Top);
                    textBox.MinimumSize = bounds.Size;
                    textBox.Size = bounds.Size;
                    reasonPosition.Controls.Add(textBox);
                    textBox.Text = (item as DiskQueue).ProcessControl;
                    textBox.Multiline = PaneManagerContextEditor.SaveLine(11224) != 0;
                    textBox.Focus();
                    control = textBox;
                    break;
                case ResourceType.requestAggregator:
                    TextBox valueBox = new TextBox();
                    valueBox.LostFocus += SavePage;
                    valueBox.Location = new Point(view.SearchControl + bounds.Left, view.CleanPackage + bounds.Top);
                    valueBox.MinimumSize = bounds.Size;
                    valueBox.Size = bounds.Size;
                    reasonPosition.Controls.Add(valueBox);
                    // The text comes from the value held at CloneMenuItem.RegisterMenuItem; if
                    // that value is not a string the box starts empty.
                    valueBox.Text = (item as VectorDictionary).CloneMenuItem.RegisterMenuItem.ResolveImage as string;
                    // The same value is read again as MemoryInfo; if it is not one, the cast
                    // yields null and reading ProcessControl throws.
                    valueBox.Multiline = (((item as VectorDictionary).CloneMenuItem.RegisterMenuItem) as MemoryInfo).ProcessControl;
                    valueBox.Focus();
                    control = valueBox;
                    break;
                case ResourceType.subscribeContext:
                    ListBox listBox = new ListBox();
                    listBox.LostFocus += SavePage;
                    listBox.Location = new Point(view.SearchControl + bounds.Left, view.CleanPackage + bounds.Top);
                    listBox.IntegralHeight = PaneManagerContextEditor.SaveLine(11228) != 0;
                    listBox.MinimumSize = bounds.Size;
                    listBox.Size = bounds.Size;
                    listBox.DrawMode = (DrawMode)PaneManagerContextEditor.SaveLine(11232);
                    listBox.DrawItem += FindIcon;
                    // Rows come from the same RegisterMenuItem value read as PartitionOptions;
                    // each listed DeployNode entry supplies its RebuildAddin as the row text.
                    PartitionOptions listValue = ((item as VectorDictionary).CloneMenuItem.RegisterMenuItem) as PartitionOptions;
                    int index;
                    // Start and step both come from SaveLine, so the listed entries depend on
                    // those values; the upper bound is DeployNode.Count.
                    for (index = PaneManagerContextEditor.SaveLine(11236) ; index < listValue.DeployNode.Count ; index += PaneManagerContextEditor.SaveLine(11240))
                    {
                        listBox.Items.Add(listValue.DeployNode[index].RebuildAddin);
                    }

                    // PublishPane must be a valid index into the filled list or -1, otherwise
                    // setting SelectedIndex throws.
                    listBox.SelectedIndex = listValue.PublishPane;
                    // Row height is ChangeNetwork.SaveEmulator scaled by reasonPosition.Rebuild
                    // and CloneMemory, divided by one AttachDrive value, offset by another, then
                    // truncated by the integer cast.
                    listBox.ItemHeight = (Int32)((item as VectorDictionary).CloneMenuItem.ChangeNetwork.SaveEmulator * reasonPosition.Rebuild * reasonPosition.CloneMemory / PaneManagerContextEditor.AttachDrive(11244) + PaneManagerContextEditor.AttachDrive(11252));
                    reasonPosition.Controls.Add(listBox);
                    listBox.Focus();
                    control = listBox;
                    break;
                case ResourceType.subscribeContainer:
                    ComboBox comboBox = new ComboBox();
                    comboBox.LostFocus += SavePage;
                    // As with the list box, drawing goes to AddMethod and row sizing to
                    // SaveEmulator when the DrawMode set here asks for it; the drop-down style
                    // also comes from SaveLine.
                    comboBox.DrawMode = (DrawMode)PaneManagerContextEditor.SaveLine(11260);
                    comboBox.DrawItem += AddMethod;
                    comboBox.MeasureItem += SaveEmulator;
                    comboBox.DropDownStyle = (ComboBoxStyle)PaneManagerContextEditor.SaveLine(11264);
                    comboBox.Location = new Point(view.SearchControl + bounds.Left, view.CleanPackage + bounds.Top);
                    comboBox.IntegralHeight = PaneManagerContextEditor.SaveLine(11268) != 0;
                    comboBox.MinimumSize = bounds.Size;
                    comboBox.Size = bounds.Size;
                    comboBox.ItemHeight = bounds.Height;
                    BookmarkResolver choiceValue = ((item as VectorDictionary).CloneMenuItem.RegisterMenuItem) as BookmarkResolver;
                    for (int i = PaneManagerContextEditor.SaveLine(11272) ; i < choiceValue.DeployNode.Count ; i += PaneManagerContextEditor.SaveLine(11276))
                    {
                        comboBox.Items.Add(choiceValue.DeployNode[i].RebuildAddin);
                    }

                    // Selection is the BookmarkResolver's PublishPane and, as for the list box,
                    // must be in range.
                    comboBox.SelectedIndex = choiceValue.PublishPane;
                    reasonPosition.Controls.Add(comboBox);
                    comboBox.Focus();
                    control = comboBox;
                    break;
            }

            // With the editor in place, reasonPosition's mouse capture is set from a configured
            // flag; EditView sets it again from another flag before committing.
            reasonPosition.Capture = PaneManagerContextEditor.SaveLine(11280) != 0;
        }

        private void SavePage(object sender, EventArgs e)
        {
            EditView();
        }

        /// <summary>
        /// Owner-draw handler for the combo box: paints the background and then, if the index test
        /// passes, draws the item's text in the row rectangle with alignment read from SaveLine.
        /// </summary>
        private void AddMethod(object sender, DrawItemEventArgs e)
        {
            ComboBox p = sender as ComboBox;
            e.DrawBackground();
            // The comparison yields 1 or 0 and is matched against a configured value, so both the
            // threshold and the expected result come from SaveLine.
            if ((e.Index < PaneManagerContextEditor.SaveLine(11284) ? 1 : 0) == PaneManagerContextEditor.SaveLine(11288))
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = (StringAlignment)PaneManagerContextEditor.SaveLine(11292);
                sf.LineAlignment = (StringAlignment)PaneManagerContextEditor.SaveLine(11296);
                Brush textBrush = new SolidBrush(e.ForeColor);
                // The highlight text brush replaces the fore colour when the state bits masked by
                // one configured value equal another.
                if (((int)e.State & PaneManagerContextEditor.SaveLine(11300)) == PaneManagerContextEditor.SaveLine(11304))
                    textBrush = SystemBrushes.HighlightText;
                e.Graphics.DrawString(p.Items[e.Index].ToString(), e.Font, textBrush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), sf);
            }
        }

        private void SaveEmulator(object sender, MeasureItemEventArgs e)
        {
            // Row height is the bounds height reduced by a configured amount, e.g. bounds 24 high
            // and an amount of 4 give 20-pixel rows; the width matches the bounds.
            e.ItemHeight = bounds.Height - PaneManagerContextEditor.SaveLine(11308);
            e.ItemWidth = bounds.Width;
        }

        /// <summary>
        /// Same drawing steps as AddMethod, for the list box, with its own configured alignment and
        /// state values.
        /// </summary>
        private void FindIcon(object sender, DrawItemEventArgs e)
        {
            ListBox p = sender as ListBox;
            e.DrawBackground();
            if ((e.Index < PaneManagerContextEditor.SaveLine(11312) ? 1 : 0) == PaneManagerContextEditor.SaveLine(11316))
            {
                StringFormat sf = new StringFormat();
                sf.Alignment = (StringAlignment)PaneManagerContextEditor.SaveLine(11320);
                sf.LineAlignment = (StringAlignment)PaneManagerContextEditor.SaveLine(11324);
                Brush textBrush = new SolidBrush(e.ForeColor);
                if (((int)e.State & PaneManagerContextEditor.SaveLine(11328)) == PaneManagerContextEditor.SaveLine(11332))
                    textBrush = SystemBrushes.HighlightText;
                e.Graphics.DrawString(p.Items[e.Index].ToString(), e.Font, textBrush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), sf);
            }
        }

        /// <summary>
        /// Re-reads the view's current offset and the stored bounds, so calling it after the offset
        /// changes keeps the editor over its area; it does nothing when no editor is open.
        /// </summary>
        internal void ProcessControl()
        {
            if (control != null)
            {
                // requestScope is not among these cases, so that text box keeps its first
                // position.
                switch (editType)
                {
                    case ResourceType.requestAggregator:
                    case ResourceType.subscribeContext:
                    case ResourceType.subscribeContainer:
                    case ResourceType.subscribeManager:
                    case ResourceType.subscribeOperator:
                    case ResourceType.filterProcessing:
                        control.Location = new Point(view.SearchControl + bounds.Left, view.CleanPackage + bounds.Top);
                        control.MinimumSize = bounds.Size;
                        control.Size = bounds.Size;
                        break;
                }
            }
        }

        /// <summary>
        /// Commits and closes the editor; the value is read from the control before the control is
        /// removed and disposed.
        /// </summary>
        internal void EditView()
        {
            // Once DeployNode has set currentSyncObject, nothing is committed and the control and
            // item stay as they are.
            if (currentSyncObject)
            {
                return;
            }

            reasonPosition.Capture = PaneManagerContextEditor.SaveLine(11348) != 0;
            if (control != null)
            {
                // requestScope writes the text to the DiskQueue's ProcessControl; the other kinds
                // write through the item's DetachRegistry, as text for the aggregator and as
                // selected index into FreeView for the list and combo kinds.
                switch (editType)
                {
                    case ResourceType.requestScope:
                        (item as DiskQueue).ProcessControl = (control as TextBox).Text;
                        break;
                    case ResourceType.requestAggregator:
                        ((item as VectorDictionary).DetachRegistry as ActivatorTree).ResolveImage = (control as TextBox).Text;
                        break;
                    case ResourceType.subscribeContext:
                        ((item as VectorDictionary).DetachRegistry as ToolboxLayout).FreeView = (control as ListBox).SelectedIndex;
                        break;
                    case ResourceType.subscribeContainer:
                        ((item as VectorDictionary).DetachRegistry as Teltanex).FreeView = (control as ComboBox).SelectedIndex;
                        break;
                }

                // The control is detached from reasonPosition, disposed, and the field cleared so
                // ProcessControl and PublishBookmark treat the editor as closed.
                reasonPosition.Controls.Remove(control);
                if (control != null)
                {
                    control.Dispose();
                }

                control = null;
            }

            // The item is dropped even when no control was open.
            item = null;
        }

        /// <summary>
        /// Sets currentSyncObject from a configured flag, which makes EditView return early, and
        /// detaches the control without disposing it or writing its value back.
        /// </summary>
        protected override void DeployNode()
        {
            currentSyncObject = PaneManagerContextEditor.SaveLine(11356) != 0;
            reasonPosition.Controls.Remove(control);
        }

        /// <summary>
        /// Maps the point back into bounds coordinates by removing the view offset: with offset
        /// (10, 20), the point (110, 70) becomes (100, 50) before the Contains test.
        /// </summary>
        internal bool PublishBookmark(Point location)
        {
            // With no editor open, this configured value is the answer.
            bool inside = PaneManagerContextEditor.SaveLine(11360) != 0;
            if (control != null)
            {
                location.Offset(-view.SearchControl, -view.CleanPackage);
                inside = bounds.Contains(location);
            }

            return inside;
        }
    }
}
