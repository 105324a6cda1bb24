/*
 * A dialog that collects a name, a type and a block of text, and turns that text into a handler
 * object. ChangeDomain is called before the dialog is shown; it fills in the caption, the
 * description, the type code, the combo images and the combo item. When OK is clicked, the trimmed
 * text is UTF-8 encoded, parsed by ToolbarDesigner and stored in the handler field, and can
 * optionally be wrapped in an AspectStack. QuoteComponent is then read after the dialog closes; it
 * packs that handler, plus a DriveLoader for one type code, into an array.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace MivaFen.Inspector
{
    public class ActivityInvoker : XtraForm, ReferenceEventArgs
    {
        public ActivityInvoker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores typeCode for later use by QuoteComponent, and uses it to make the name box
        /// read-only or to prefill it.
        /// </summary>
        internal void ChangeDomain(String title, String description, Char typeCode, SharedImageCollection images)
        {
            this.Text = title;
            this.typeCode = typeCode;
            descriptionLabel.Text = description;

            nameTextEdit.ReadOnly = typeCode == PaneManagerContextEditor.SaveLine(2670004);

            if (typeCode == PaneManagerContextEditor.SaveLine(2670008))
            {
                nameTextEdit.Text = IconConverterContextEditor.NavigateXmlFile(706150);
            }

            typeComboBox.Properties.SmallImages = images;

            typeComboBox.Properties.Items.Add(IconConverterContextEditor.NavigateXmlFile(684365),
                IconConverterContextEditor.NavigateXmlFile(684386), PaneManagerContextEditor.SaveLine(2670012));

            typeComboBox.SelectedIndex = PaneManagerContextEditor.SaveLine(2670016);
        }

        /// <summary>
        /// Handles the OK button click.
        /// </summary>
        /// <param name="sender">Event's sender.</param>
        /// <param name="e">Event's data.</param>
        private void OkButtonClick(object sender, System.EventArgs e)
        {
            // A blank or whitespace-only name leaves DialogResult unset, so the dialog stays open
            // after the warning is shown.
            if (nameTextEdit.Text.Trim() == "")
            {
                XtraMessageBox.Show(IconConverterContextEditor.NavigateXmlFile(706155), IconConverterContextEditor.NavigateXmlFile(684979),
                    (MessageBoxButtons)PaneManagerContextEditor.SaveLine(2670020));
            }
            else
            {
                String data = dataMemoEdit.Text.Trim();

                // When the text begins with the given prefix, a fixed number of leading characters
                // is dropped before parsing.
                if (data.StartsWith(IconConverterContextEditor.NavigateXmlFile(650282)))
                {
                    data = data.Substring(PaneManagerContextEditor.SaveLine(2670024));
                }

                // The trimmed text is parsed as UTF-8 bytes, and EditConfig receives a fresh
                // zeroed buffer along with two fixed arguments.
                ToolbarDesigner parser = new ToolbarDesigner(new EditorHelper(System.Text.Encoding.UTF8.GetBytes(data)));
                handler = parser.EditConfig(new
                    Byte[PaneManagerContextEditor.SaveLine(2670028)],
                    PaneManagerContextEditor.SaveLine(2670032), PaneManagerContextEditor.SaveLine(2670036));

                // A null result is treated as a parse failure: a warning is shown and the dialog
                // stays open.
                if (handler == null)
                {
                    XtraMessageBox.Show(IconConverterContextEditor.NavigateXmlFile(706476), IconConverterContextEditor.NavigateXmlFile(684979),
                        (MessageBoxButtons)PaneManagerContextEditor.SaveLine(2670040));
                }
                else
                {
                    // The wrapped object replaces handler, so QuoteComponent returns the
                    // AspectStack rather than the bare result.
                    if (wrapCheckEdit.Checked)
                    {
                        AspectStack wrapped = new AspectStack(handler);
                        handler = wrapped;
                    }

                    // Setting DialogResult here closes the modal dialog and reports success to the
                    // caller.
                    DialogResult = (DialogResult)PaneManagerContextEditor.SaveLine(2670044);
                }
            }
        }

        /// <summary>
        /// Builds a fixed-size array; any slot not assigned below stays null.
        /// </summary>
        public OptionsConverter[] QuoteComponent()
        {
            OptionsConverter[] result = new
                OptionsConverter[PaneManagerContextEditor.SaveLine(2670048)];

            // Only for this type code is a DriveLoader added, built from a fixed string followed
            // by the current name text.
            if (typeCode == PaneManagerContextEditor.SaveLine(2670052))
            {
                result[PaneManagerContextEditor.SaveLine(2670056)] = new
                    DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) +
                    nameTextEdit.Text);
            }

            // Holds null if OK never produced a handler, for example when the dialog was
            // cancelled.
            result[PaneManagerContextEditor.SaveLine(2670060)]
                = handler;

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            descriptionLabel = new
                DevExpress.XtraEditors.LabelControl();

            nameLabel = new
                DevExpress.XtraEditors.LabelControl();

            dataLabel = new
                DevExpress.XtraEditors.LabelControl();

            nameTextEdit = new
                DevExpress.XtraEditors.TextEdit();

            okButton = new
                DevExpress.XtraEditors.SimpleButton();

            cancelButton = new
                DevExpress.XtraEditors.SimpleButton();

            typeComboBox = new
                DevExpress.XtraEditors.ImageComboBoxEdit();

            dataMemoEdit = new
                DevExpress.XtraEditors.MemoEdit();

            wrapCheckEdit = new
                DevExpress.XtraEditors.CheckEdit();

            ((System.ComponentModel.ISupportInitialize)
                nameTextEdit.Properties).BeginInit();

            ((System.ComponentModel.ISupportInitialize)
                typeComboBox.Properties).BeginInit();

            ((System.ComponentModel.ISupportInitialize)
                dataMemoEdit.Properties).BeginInit();

            ((System.ComponentModel.ISupportInitialize)
                wrapCheckEdit.Properties).BeginInit();

            this.SuspendLayout();

            descriptionLabel.Location = new
                Point(PaneManagerContextEditor.SaveLine(2670068),
                PaneManagerContextEditor.SaveLine(2670072));

            descriptionLabel.Margin = new
                Padding(PaneManagerContextEditor.SaveLine(2670076));

            descriptionLabel.Name =
                IconConverterContextEditor.NavigateXmlFile(706275);

            descriptionLabel.Size = new
                Size(PaneManagerContextEditor.SaveLine(2670080),
                PaneManagerContextEditor.SaveLine(2670084));

            descriptionLabel.TabIndex = PaneManagerContextEditor.SaveLine(2670088);

            descriptionLabel.Text =
                IconConverterContextEditor.NavigateXmlFile(685022);

            nameLabel.Location = new
                Point(PaneManagerContextEditor.SaveLine(2670092),
                PaneManagerContextEditor.SaveLine(2670096));

            nameLabel.Margin = new
                Padding(PaneManagerContextEditor.SaveLine(2670100));

            nameLabel.Name =
                IconConverterContextEditor.NavigateXmlFile(690899);

            nameLabel.Size = new
                Size(PaneManagerContextEditor.SaveLine(2670104),
                PaneManagerContextEditor.SaveLine(2670108));

            nameLabel.TabIndex =
                PaneManagerContextEditor.SaveLine(2670112);

            nameLabel.Text =
                IconConverterContextEditor.NavigateXmlFile(706300);

            dataLabel.Location = new
                Point(PaneManagerContextEditor.SaveLine(2670116),
                PaneManagerContextEditor.SaveLine(2670120));

            dataLabel.Margin = new
                Padding(PaneManagerContextEditor.SaveLine(2670124));

            dataLabel.Name =
                IconConverterContextEditor.NavigateXmlFile(690969);

            dataLabel.Size = new
                Size(PaneManagerContextEditor.SaveLine(2670128),
                PaneManagerContextEditor.SaveLine(2670132));

            dataLabel.TabIndex =
                PaneManagerContextEditor.SaveLine(2670136);

            dataLabel.Text =
                IconConverterContextEditor.NavigateXmlFile(706569);

            nameTextEdit.Location = new
                Point(PaneManagerContextEditor.SaveLine(2670140), PaneManagerContextEditor.SaveLine(2670144));

            nameTextEdit.Margin = new
                Padding(PaneManagerContextEditor.SaveLine(2670148));

            nameTextEdit.Name =
                IconConverterContextEditor.NavigateXmlFile(706324);

            nameTextEdit.Size = new
                Size(PaneManagerContextEditor.SaveLine(2670152),
                PaneManagerContextEditor.SaveLine(2670156));

            nameTextEdit.TabIndex =
                PaneManagerContextEditor.SaveLine(2670160);

            okButton.Anchor = (AnchorStyles)PaneManagerContextEditor.SaveLine(2670164);

            okButton.Location = new
                Point(PaneManagerContextEditor.SaveLine(2670168),
                PaneManagerContextEditor.SaveLine(2670172));

            okButton.Margin = new
                Padding(PaneManagerContextEditor.SaveLine(2670176));

            okButton.Name =
                IconConverterContextEditor.NavigateXmlFile(705976);

            okButton.Size = new
                Size(PaneManagerContextEditor.SaveLine(2670180),
                PaneManagerContextEditor.SaveLine(2670184));

            okButton.TabIndex =
                PaneManagerContextEditor.SaveLine(2670188);

            okButton.Text =
                IconConverterContextEditor.NavigateXmlFile(705987);

            okButton.Click +=
                new EventHandler(OkButtonClick);

            cancelButton.Anchor = (AnchorStyles)PaneManagerContextEditor.SaveLine(2670192);

            cancelButton.DialogResult =
                (DialogResult)PaneManagerContextEditor.SaveLine(2670196);

            cancelButton.Location = new
                Point(PaneManagerContextEditor.SaveLine(2670200),
                PaneManagerContextEditor.SaveLine(2670204));

            cancelButton.Margin = new
                Padding(PaneManagerContextEditor.SaveLine(2670208));

            cancelButton.Name =
                IconConverterContextEditor.NavigateXmlFile(706339);

            cancelButton.Size = new
                Size(PaneManagerContextEditor.SaveLine(2670212),
                PaneManagerContextEditor.SaveLine(2670216));

            cancelButton.TabIndex =
                PaneManagerContextEditor.SaveLine(2670220);

            cancelButton.Text =
                IconConverterContextEditor.NavigateXmlFile(706358);

            typeComboBox.Location = new
                Point(PaneManagerContextEditor.SaveLine(2670224),
                PaneManagerContextEditor.SaveLine(2670228));

            typeComboBox.Margin = new
                Padding(PaneManagerContextEditor.SaveLine(2670232));

            typeComboBox.Name =
                IconConverterContextEditor.NavigateXmlFile(706371);

            DevExpress.XtraEditors.Controls.EditorButton[] typeButtons = new
                DevExpress.XtraEditors.Controls.EditorButton[PaneManagerContextEditor.SaveLine(2670236)];

            typeButtons[PaneManagerContextEditor.SaveLine(2670240)] = new
                DevExpress.XtraEditors.Controls.EditorButton(
                (DevExpress.XtraEditors.Controls.ButtonPredefines)PaneManagerContextEditor.SaveLine(2670244));

            typeComboBox.Properties.Buttons.AddRange(typeButtons);

            typeComboBox.Properties.ReadOnly =
                PaneManagerContextEditor.SaveLine(2670248) != 0;

            typeComboBox.Size = new Size
                (PaneManagerContextEditor.SaveLine(2670252),
                PaneManagerContextEditor.SaveLine(2670256));

            typeComboBox.TabIndex =
                PaneManagerContextEditor.SaveLine(2670260);

            dataMemoEdit.Anchor = (AnchorStyles)(
                PaneManagerContextEditor.SaveLine(2670264));

            dataMemoEdit.EditValue =
                IconConverterContextEditor.NavigateXmlFile(706592);

            dataMemoEdit.Location
                = new
                Point(PaneManagerContextEditor.SaveLine(2670268),
                PaneManagerContextEditor.SaveLine(2670272));

            dataMemoEdit.Name =
                IconConverterContextEditor.NavigateXmlFile(706603);

            dataMemoEdit.Properties.Appearance.Font =
                new Font(IconConverterContextEditor.NavigateXmlFile(1341),
                PaneManagerContextEditor.ReplaceComponent(2670276),
                (FontStyle)PaneManagerContextEditor.SaveLine(2670280),
                (GraphicsUnit)PaneManagerContextEditor.SaveLine(2670284),
                (byte)PaneManagerContextEditor.SaveLine(2670288));

            dataMemoEdit.Properties.Appearance.Options.UseFont =
                PaneManagerContextEditor.SaveLine(2670292) != 0;

            dataMemoEdit.Properties.ScrollBars =
                (ScrollBars)PaneManagerContextEditor.SaveLine(2670296);

            dataMemoEdit.Size = new
                Size(PaneManagerContextEditor.SaveLine(2670300),
                PaneManagerContextEditor.SaveLine(2670304));

            dataMemoEdit.
                TabIndex = PaneManagerContextEditor.SaveLine(2670308);

            wrapCheckEdit.Anchor = (AnchorStyles)
                (PaneManagerContextEditor.SaveLine(2670312));

            wrapCheckEdit.Location = new
                Point(PaneManagerContextEditor.SaveLine(2670316),
                PaneManagerContextEditor.SaveLine(2670320));

            wrapCheckEdit.Name =
                IconConverterContextEditor.NavigateXmlFile(706638);

            wrapCheckEdit.Properties.Caption =
                IconConverterContextEditor.NavigateXmlFile(706679);

            wrapCheckEdit.Size = new
                Size
                (PaneManagerContextEditor.SaveLine(2670324),
                PaneManagerContextEditor.SaveLine(2670328));

            wrapCheckEdit.TabIndex =
                PaneManagerContextEditor.SaveLine(2670332);

            this.AutoScaleDimensions = new SizeF
                (
                PaneManagerContextEditor.ReplaceComponent(2670336),
                PaneManagerContextEditor.ReplaceComponent(2670340));

            this.AutoScaleMode =
                (AutoScaleMode)PaneManagerContextEditor.SaveLine(2670344);

            this.ClientSize = new
                Size(PaneManagerContextEditor.SaveLine(2670348),
                PaneManagerContextEditor.SaveLine(2670352));

            this.Controls.Add(wrapCheckEdit);

            this.Controls.Add(dataMemoEdit);

            this.Controls.Add(typeComboBox);

            this.Controls.Add(cancelButton);

            this.Controls.Add(okButton);

            this.Controls.Add(nameTextEdit);

            this.Controls.Add(dataLabel);

            this.Controls.Add(nameLabel);

            this.Controls.Add(descriptionLabel);

            IconOptions.Image =
                FunctionQueue.mivafen_inspector_64;

            this.Margin = new
                Padding(PaneManagerContextEditor.SaveLine(2670356));

            this.MaximizeBox =
                PaneManagerContextEditor.SaveLine(2670360) != 0;

            this.MinimizeBox =
                PaneManagerContextEditor.SaveLine(2670364) != 0;

            this.Name =
                IconConverterContextEditor.NavigateXmlFile(706750);

            this.ShowInTaskbar =
                PaneManagerContextEditor.SaveLine(2670368) != 0;

            this.StartPosition = (FormStartPosition)
                PaneManagerContextEditor.SaveLine(2670372);

            this.Text = IconConverterContextEditor.NavigateXmlFile(706791);

            ((System.ComponentModel.ISupportInitialize)
                nameTextEdit.Properties).EndInit();

            ((System.ComponentModel.ISupportInitialize)
                typeComboBox.Properties).EndInit();

            ((System.ComponentModel.ISupportInitialize)
                dataMemoEdit.Properties).EndInit();

            ((System.ComponentModel.ISupportInitialize)
                wrapCheckEdit.Properties).EndInit();

            this.ResumeLayout(
                PaneManagerContextEditor.SaveLine(2670376) != 0);

            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl
                descriptionLabel;

        private DevExpress.XtraEditors.LabelControl
                nameLabel;

        private DevExpress.XtraEditors.LabelControl
                dataLabel;

        private DevExpress.XtraEditors.TextEdit
                nameTextEdit;

        private DevExpress.XtraEditors.SimpleButton
                okButton;

        private DevExpress.XtraEditors.SimpleButton
                cancelButton;

        private DevExpress.XtraEditors.ImageComboBoxEdit
                typeComboBox;

        private DevExpress.XtraEditors.MemoEdit
                dataMemoEdit;

        private DevExpress.XtraEditors.CheckEdit
                wrapCheckEdit;

        private System.ComponentModel.IContainer
                components = null;

        private Char typeCode;

        /// <summary>
        /// Set only by OkButtonClick and read by QuoteComponent, so it must be read after the
        /// dialog returns.
        /// </summary>
        private AddinHelper handler;

    }

}
