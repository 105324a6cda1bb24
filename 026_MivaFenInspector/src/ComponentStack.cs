/*
 * Runs a dialog where the user picks one action from an image combo box, fills in the editor that
 * action uses, and confirms. Initialize sets the title, heading and combo items, then selects a
 * default item, which runs the selection handler. On every later selection, CheckControl first
 * updates the editor tied to the previous action, then the editor for the new action is updated.
 * HandleOkButtonClick rejects an empty action-type text. After that, QuoteComponent turns the
 * stored option and the last chosen action into an array of option objects.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace MivaFen.Inspector
{
    public partial class ComponentStack : XtraForm, ReferenceEventArgs
    {
        /// <summary>
        /// Value of the last selected combo item. It stays null until the first selection.
        /// CheckControl and QuoteComponent read it, so it must be updated at the end of every
        /// selection.
        /// </summary>
        string _lastSelectedAction;
        /// <summary>
        /// Option passed to Initialize. QuoteComponent compares it again to decide whether to add
        /// an entry built from the action-type text.
        /// </summary>
        char _selectedOption;

        /// <summary>
        /// Must run before the dialog is shown, since the combo box has no items until then.
        /// </summary>
        internal void Initialize(string title, string headingText, char selectedOption, DevExpress.Utils.SharedImageCollection imageCollection)
        {
            Text = title;
            _selectedOption = selectedOption;
            headingLabel.Text = headingText;

            // Whether the action-type editor is read-only depends only on the option character,
            // compared against a looked-up number.
            actionTypeEdit.ReadOnly = selectedOption == PaneManagerContextEditor.SaveLine(2671044);
            if (selectedOption == PaneManagerContextEditor.SaveLine(2671048))
            {
                actionTypeEdit.Text = IconConverterContextEditor.NavigateXmlFile(706150);
            }

            // Each item below pairs a display text, a value that the handlers compare as a string,
            // and an image index into this shared collection.
            actionComboBoxEdit.Properties.SmallImages = imageCollection;
            actionComboBoxEdit.Properties.Items.Add(IconConverterContextEditor.NavigateXmlFile(691142), IconConverterContextEditor.NavigateXmlFile(706965), PaneManagerContextEditor.SaveLine(2671052));
            actionComboBoxEdit.Properties.Items.Add(IconConverterContextEditor.NavigateXmlFile(2036), IconConverterContextEditor.NavigateXmlFile(49862), PaneManagerContextEditor.SaveLine(2671056));
            actionComboBoxEdit.Properties.Items.Add(IconConverterContextEditor.NavigateXmlFile(691151), IconConverterContextEditor.NavigateXmlFile(650236), PaneManagerContextEditor.SaveLine(2671060));
            actionComboBoxEdit.Properties.Items.Add(IconConverterContextEditor.NavigateXmlFile(691160), IconConverterContextEditor.NavigateXmlFile(551112), PaneManagerContextEditor.SaveLine(2671064));
            actionComboBoxEdit.Properties.Items.Add(IconConverterContextEditor.NavigateXmlFile(691173), IconConverterContextEditor.NavigateXmlFile(706974), PaneManagerContextEditor.SaveLine(2671068));

            // Setting the index raises SelectedIndexChanged when it changes the index. At that
            // point _lastSelectedAction is still null, so CheckControl matches no branch and only
            // the new action's editor is updated.
            actionComboBoxEdit.SelectedIndex = PaneManagerContextEditor.SaveLine(2671072);
        }

        void OnActionSelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Runs before _lastSelectedAction is overwritten, so it acts on the editor of the
            // previously chosen action.
            CheckControl();
            ImageComboBoxItem selectedItem = actionComboBoxEdit.SelectedItem as ImageComboBoxItem;
            string selectedItemValue = selectedItem.Value.ToString();

            if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(706965))
            {
                ShowChoiceGroup();
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(49862))
            {
                // Two actions share lockTreeCombobox and both go through PlaceTextEdit. Its action
                // argument is not read there.
                PlaceTextEdit(IconConverterContextEditor.NavigateXmlFile(49862));
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(650236))
            {
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(551112))
            {
                ShowNumberEdit();
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(706974))
            {
                PlaceTextEdit(IconConverterContextEditor.NavigateXmlFile(706974));
            }

            // Stored last, so the next selection and QuoteComponent see this choice.
            _lastSelectedAction = selectedItem.Value.ToString();
        }

        void HandleOkButtonClick(object sender, System.EventArgs e)
        {
            // Trimming means text made only of whitespace counts as empty. The message box is
            // shown and the form's result is left unchanged.
            if (actionTypeEdit.Text.Trim() == "")
            {
                XtraMessageBox.Show(IconConverterContextEditor.NavigateXmlFile(706155), IconConverterContextEditor.NavigateXmlFile(684979), (MessageBoxButtons)PaneManagerContextEditor.SaveLine(2671076));
            }
            else
            {
                // Assigning DialogResult ends a modal ShowDialog when the value is not None.
                DialogResult = (DialogResult)PaneManagerContextEditor.SaveLine(2671080);
            }
        }

        public OptionsConverter[] QuoteComponent()
        {
            // The array length is looked up. Any slot that a call does not assign stays null.
            OptionsConverter[] inspectorOptions = new OptionsConverter[PaneManagerContextEditor.SaveLine(2671084)];

            if (_selectedOption == PaneManagerContextEditor.SaveLine(2671088))
            {
                inspectorOptions[PaneManagerContextEditor.SaveLine(2671092)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + actionTypeEdit.Text);
            }
            // Uses the stored value, not the combo box, so the result reflects the last selection
            // that went through the handler.
            string selectedItemValue = _lastSelectedAction;

            if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(706965))
            {
                inspectorOptions[PaneManagerContextEditor.SaveLine(2671096)] = new StubResolver(lockBreakAfterLoop.SelectedIndex == PaneManagerContextEditor.SaveLine(2671100));
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(49862))
            {
                inspectorOptions[PaneManagerContextEditor.SaveLine(2671104)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + lockTreeCombobox.Text);
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(650236))
            {
                inspectorOptions[PaneManagerContextEditor.SaveLine(2671108)] = new WindowTree();
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(551112))
            {
                // The cast unboxes, so the numeric editor's EditValue must hold a boxed double
                // here.
                inspectorOptions[PaneManagerContextEditor.SaveLine(2671112)] = new Component((double)lockExportNameTextEdit.EditValue);
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(706974))
            {
                // Same editor as the DriveLoader branch above, but its text is passed without the
                // prefix.
                inspectorOptions[PaneManagerContextEditor.SaveLine(2671116)] = new BuilderResolver(lockTreeCombobox.Text);
            }

            return inspectorOptions;
        }

        /// <summary>
        /// Sets visibility for the editor of whichever action is stored, using looked-up flags. The
        /// branch with no control does nothing.
        /// </summary>
        void CheckControl()
        {
            string selectedItemValue = _lastSelectedAction;

            if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(706965))
            {
                lockBreakAfterLoop.Visible = PaneManagerContextEditor.SaveLine(2671120) != 0;
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(49862))
            {
                lockTreeCombobox.Visible = PaneManagerContextEditor.SaveLine(2671124) != 0;
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(650236))
            {
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(551112))
            {
                lockExportNameTextEdit.Visible = PaneManagerContextEditor.SaveLine(2671128) != 0;
            }
            else if (selectedItemValue == IconConverterContextEditor.NavigateXmlFile(706974))
            {
                lockTreeCombobox.Visible = PaneManagerContextEditor.SaveLine(2671132) != 0;
            }
        }

        void PlaceTextEdit(string action)
        {
            // Moves the shared text editor onto the numeric editor's position, so both occupy the
            // same place on the form.
            lockTreeCombobox.Location = lockExportNameTextEdit.Location;
            lockTreeCombobox.Visible = PaneManagerContextEditor.SaveLine(2671136) != 0;
        }

        void ShowNumberEdit()
        {
            lockExportNameTextEdit.Visible = PaneManagerContextEditor.SaveLine(2671140) != 0;
        }

        void ShowChoiceGroup()
        {
            lockBreakAfterLoop.Visible = PaneManagerContextEditor.SaveLine(2671144) != 0;
        }
    }
}
