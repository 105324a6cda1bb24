/*
 * Manages one in-place WPF editor laid over a PDF annotation or form field on a page canvas.
 * HidePage first commits and removes any open editor through SplitProcess. It then creates a
 * TextBox, ListBox or ComboBox at the given bounds, fills it from the annotation and focuses it.
 * SplitProcess writes the edited value back to the visual annotation or field and removes the
 * control. ConnectDockingPane re-applies the stored bounds, and CloneConfig hit-tests a point
 * against them. All of these share the editor fields below.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;
using MivaFen.Forms;

namespace MivaFen.View.Wpf
{
    internal class DomainQueue
      : ActivatorConverter
    {
        /// <summary>
        /// A non-null editControl means an editor is open. The field type, bounds, target and page
        /// view describe that editor.
        /// </summary>
        private Control editControl;
        private PdfFieldType editFieldType;
        private Rect editBounds;

        private ToolbarQueue pageView;
        private SymbolHelper editTarget;

        internal DomainQueue(PdfDocumentView documentView)
            : base(documentView)
        {
        }

        internal Control EditPage
        {
            get { return editControl; }
        }

        internal void HidePage(SymbolHelper target, PdfFieldType fieldType, Rect bounds)
        {
            // The previous edit is committed first, so only one editor exists at a time and its
            // value is kept.
            SplitProcess();

            editTarget = target;
            pageView = target.TestOutline;
            PdfVisualAnnotation annotation = target.DeleteIcon;
            editFieldType = fieldType;
            editBounds = bounds;

            // For any field type not listed, no control is created and editControl stays null.
            // Later calls then do nothing.
            switch (fieldType)
            {
                case PdfFieldType.FreeText:

                    var ftTextBox = new TextBox();
                    ftTextBox.LostFocus += OnEditLostFocus;

                    // The bounds are used directly as canvas coordinates on the page's EnableForm,
                    // so they must already be in that space.
                    Canvas.SetLeft(ftTextBox, bounds.Left);
                    Canvas.SetTop(ftTextBox, bounds.Top);
                    ftTextBox.Width = bounds.Size.Width;
                    ftTextBox.Height = bounds.Size.Height;

                    var ftIndex = target.TestOutline.EnableForm.Children.Add(ftTextBox);

                    // The annotation must be a free-text annotation here. Any other type makes the
                    // as-cast null, and this line throws.
                    ftTextBox.Text = (annotation as PdfVisualFreeTextAnnotation).Contents;
                    ftTextBox.TextWrapping = TextWrapping.Wrap;
                    ftTextBox.AcceptsReturn = true;
                    ftTextBox.AcceptsTab = true;

                    ftTextBox.Focus();
                    editControl = ftTextBox;
                    break;


                case PdfFieldType.TextBox:

                    var tbTextBox = new TextBox();
                    tbTextBox.LostFocus += OnEditLostFocus;

                    Canvas.SetLeft(tbTextBox, bounds.Left);
                    Canvas.SetTop(tbTextBox, bounds.Top);
                    tbTextBox.Width = bounds.Size.Width;
                    tbTextBox.Height = bounds.Size.Height;

                    var tbIndex = target.TestOutline.EnableForm.Children.Add(tbTextBox);

                    // A field value that is not a string becomes null through the as-cast, and the
                    // TextBox shows it as empty.
                    tbTextBox.Text = (annotation as PdfVisualFieldWidget).Widget.Field.Value as string;

                    // Multiline fields wrap and accept Return and Tab. Single-line fields are
                    // centred vertically instead.
                    if (((annotation as PdfVisualFieldWidget).Widget.Field as PdfTextBoxField).Multiline)
                    {
                        tbTextBox.TextWrapping = TextWrapping.Wrap;
                        tbTextBox.AcceptsReturn = true;
                        tbTextBox.AcceptsTab = true;
                    }
                    else
                    {
                        tbTextBox.VerticalContentAlignment = VerticalAlignment.Center;
                    }

                    var tbFocus = tbTextBox.Focus();
                    editControl = tbTextBox;

                    break;


                case PdfFieldType.ListBox:

                    #region List Box
                    var lbListBox = new ListBox();
                    lbListBox.LostFocus += OnEditLostFocus;

                    Canvas.SetLeft(lbListBox, bounds.Left);
                    Canvas.SetTop(lbListBox, bounds.Top);
                    lbListBox.Width = bounds.Size.Width;
                    lbListBox.Height = bounds.Size.Height;

                    var lbField = (annotation as PdfVisualFieldWidget).Widget.Field as PdfListBoxField;

                    // Names are added in field order, so list index i matches field item i. This
                    // lets SelectedIndex be copied both ways.
                    for (int i = 0; i < lbField.Items.Count; i++)
                    {
                        var lbIndex = lbListBox.Items.Add(lbField.Items[i].Name);
                    }

                    lbListBox.SelectedIndex = lbField.SelectedIndex;

                    var lbFiled = target.TestOutline.EnableForm.Children.Add(lbListBox);
                    var lbFocus = lbListBox.Focus();
                    editControl = lbListBox;
                    break;
                #endregion

                case PdfFieldType.ComboBox:


                    #region Combo Box
                    var cbComboBox = new ComboBox();
                    cbComboBox.LostFocus += OnEditLostFocus;

                    Canvas.SetLeft(cbComboBox, bounds.Left);
                    Canvas.SetTop(cbComboBox, bounds.Top);
                    cbComboBox.Width = bounds.Size.Width;
                    cbComboBox.Height = bounds.Size.Height;

                    var cbField = (annotation as PdfVisualFieldWidget).Widget.Field as PdfComboBoxField;

                    for (int i = 0; i < cbField.Items.Count; i++)
                    {
                        cbComboBox.Items.Add(cbField.Items[i].Name);
                    }
                    cbComboBox.SelectedIndex = cbField.SelectedIndex;

                    target.TestOutline.EnableForm.Children.Add(cbComboBox);
                    // The drop-down opens at once, so the choices are visible as soon as editing
                    // starts.
                    cbComboBox.IsDropDownOpen = true;
                    var cbFocus = cbComboBox.Focus();
                    editControl = cbComboBox;
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Losing focus does nothing here. An edit is committed only when SplitProcess runs.
        /// </summary>
        private void OnEditLostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Moves and resizes the open control to the stored editBounds. It does nothing when no
        /// editor is open.
        /// </summary>
        internal void ConnectDockingPane()
        {
            if (editControl != null)
            {
                switch (editFieldType)
                {
                    case PdfFieldType.TextBox:
                    case PdfFieldType.FreeText:
                    case PdfFieldType.ListBox:
                    case PdfFieldType.ComboBox:
                        Canvas.SetLeft(editControl, editBounds.Left);
                        Canvas.SetTop(editControl, editBounds.Top);
                        editControl.Width = editBounds.Size.Width;
                        editControl.Height = editBounds.Size.Height;
                        break;
                }
            }
        }

        /// <summary>
        /// Commits the open editor's value and removes it from the canvas. When no editor is open,
        /// it does nothing.
        /// </summary>
        internal void SplitProcess()
        {
            if (editControl != null)
            {
                switch (editFieldType)
                {
                    // Values are written back to the visual annotation or visual field of the
                    // target. HidePage read them from the annotation or the underlying Field.
                    case PdfFieldType.FreeText:

                        var ftTextBox = editControl as TextBox;
                        (editTarget.DeleteIcon as PdfVisualFreeTextAnnotation).Contents = ftTextBox.Text;

                        break;

                    case PdfFieldType.TextBox:

                        var tbTextBox = editControl as TextBox;
                        ((editTarget.DeleteIcon as PdfVisualFieldWidget).VisualField as PdfVisualTextBoxField).Text = tbTextBox.Text;

                        break;


                    case PdfFieldType.ListBox:

                        var tbListBox = editControl as ListBox;
                        ((editTarget.DeleteIcon as PdfVisualFieldWidget).VisualField as PdfVisualListBoxField).SelectedIndex = tbListBox.SelectedIndex;
                        break;

                    case PdfFieldType.ComboBox:

                        var cbComboBox = editControl as ComboBox;
                        ((editTarget.DeleteIcon as PdfVisualFieldWidget).VisualField as PdfVisualComboBoxField).SelectedIndex = cbComboBox.SelectedIndex;

                        break;
                }
                // The page view saved when the editor opened is used, so the control is removed
                // from the same canvas it was added to.
                pageView.EnableForm.Children.Remove(editControl);

                // Clearing the control makes later calls to this method and ConnectDockingPane
                // no-ops until HidePage runs again.
                editControl = null;
            }
        }

        /// <summary>
        /// Takes the control off the page canvas without writing its value back, and only when the
        /// page view and its canvas exist.
        /// </summary>
        internal override void ReplaceAssistant()
        {
            if (pageView != null)
            {
                if (pageView.EnableForm != null)
                {
                    pageView.EnableForm.Children.Remove(editControl);
                }
            }
        }

        /// <summary>
        /// Point is a struct, so Offset changes only this copy. The caller's point is unchanged.
        /// The point is shifted by the page offsets and then tested against editBounds. For
        /// example, (150,120) with offsets (100,50) becomes (50,70), which lies inside bounds at
        /// (40,60) sized 100×20. With no editor open, the method returns false.
        /// </summary>
        internal bool CloneConfig(Point point)
        {
            bool res = false;
            if (editControl != null)
            {
                point.Offset(-pageView.BuildEditor, -pageView.RebuildConfig);
                res = editBounds.Contains(point);
            }
            return res;
        }
    }
}
