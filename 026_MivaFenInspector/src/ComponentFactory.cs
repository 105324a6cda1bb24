/*
 * A modal DevExpress dialog that takes a name and a block of text, parses the text into a
 * QueueOptions when OK is clicked, and hands the result back through ListConfig. UpdateIcon must
 * run before the form is shown, because it stores the mode character and fills the type combo box.
 * The click handler sets parsedValue and closes the dialog only when parsing succeeds. ListConfig
 * then reads both mode and parsedValue.
 */
using System;
using System.Text;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using System.Drawing;

namespace MivaFen.Inspector
{
    public class ComponentFactory : XtraForm, EmulatorSite
    {
        #region Private properties.
        /// <summary>
        /// Set by UpdateIcon and read again by ListConfig. 'F' makes the name read-only and fills
        /// the first slot of ListConfig's result. 'K' pre-fills the name.
        /// </summary>
        private char mode;
        private QueueOptions parsedValue;
        private LabelControl promptLabel;
        private LabelControl nameLabel;
        private LabelControl typeLabel;
        private TextEdit nameTextEdit;
        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private ImageComboBoxEdit typeImageComboBox;
        private MemoEdit valueMemoEdit;
        private IContainer components = null;
        #endregion

        public ComponentFactory()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call appends another item to the type combo box and selects index 0, so calling it
        /// twice leaves two entries.
        /// </summary>
        internal void UpdateIcon(string title, string prompt, char mode, SharedImageCollection images)
        {
            Text = title;
            this.mode = mode;

            this.promptLabel.Text = prompt;

            this.nameTextEdit.ReadOnly = (mode == 'F');
            if (mode == 'K')
            {
                this.nameTextEdit.Text = ImageOptionsAspectDesigner.BuildDomain(705341);
            }

            typeImageComboBox.Properties.SmallImages = images;
            this.typeImageComboBox.Properties.Items.Add(ImageOptionsAspectDesigner.BuildDomain(684069), ImageOptionsAspectDesigner.BuildDomain(649808), 0);
            this.typeImageComboBox.SelectedIndex = 0;

        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // A name that is empty or only whitespace leaves DialogResult unset, so the dialog
            // stays open.
            if (this.nameTextEdit.Text.Trim() == "")
            {
                XtraMessageBox.Show(ImageOptionsAspectDesigner.BuildDomain(705346), ImageOptionsAspectDesigner.BuildDomain(684694), MessageBoxButtons.OK);
            }
            else
            {
                var serialized = valueMemoEdit.Text.Trim();
                if (serialized.StartsWith(ImageOptionsAspectDesigner.BuildDomain(30946)))
                {
                    // Drops exactly three leading characters when the text starts with the prefix
                    // string.
                    serialized = serialized.Substring(3);
                }

                // The trimmed text is turned into UTF-8 bytes and passed through the converter
                // into the serializer.
                var serializer = new ActivatorSerializer(new TreeNodeConverter(Encoding.UTF8.GetBytes(serialized)));
                this.parsedValue = serializer.SplitBookmark(new byte[0], 0, -1);

                // A null result means the text could not be parsed, so the dialog stays open and
                // parsedValue remains null.
                if (this.parsedValue == null)
                {
                    XtraMessageBox.Show(ImageOptionsAspectDesigner.BuildDomain(705383), ImageOptionsAspectDesigner.BuildDomain(684694), MessageBoxButtons.AbortRetryIgnore);
                }
                else
                {
                    // Setting DialogResult on a modal form closes it and returns OK to the caller.
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Always returns two slots. Slot 0 is null unless mode is 'F', and slot 1 is null if OK
        /// never succeeded.
        /// </summary>
        public WindowLoader[] ListConfig()
        {
            WindowLoader[] caption = new WindowLoader[2];

            if (this.mode == 'F')
            {
                caption[0] = new ImageList(ImageOptionsAspectDesigner.BuildDomain(1671) + this.nameTextEdit.Text);
            }
            caption[1] = parsedValue;

            return caption;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.promptLabel = new DevExpress.XtraEditors.LabelControl();
            this.nameLabel = new DevExpress.XtraEditors.LabelControl();
            this.typeLabel = new DevExpress.XtraEditors.LabelControl();
            this.nameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.typeImageComboBox = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.valueMemoEdit = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.nameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeImageComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueMemoEdit.Properties)).BeginInit();
            SuspendLayout();
            // 
            // promptLabel
            // 
            this.promptLabel.Location = new System.Drawing.Point(13, 47);
            this.promptLabel.Margin = new System.Windows.Forms.Padding(4);
            this.promptLabel.Name = ImageOptionsAspectDesigner.BuildDomain(705466);
            this.promptLabel.Size = new System.Drawing.Size(189, 16);
            this.promptLabel.TabIndex = 1;
            this.promptLabel.Text = ImageOptionsAspectDesigner.BuildDomain(684737);
            // 
            // nameLabel
            // 
            this.nameLabel.Location = new System.Drawing.Point(13, 13);
            this.nameLabel.Margin = new System.Windows.Forms.Padding(4);
            this.nameLabel.Name = ImageOptionsAspectDesigner.BuildDomain(690614);
            this.nameLabel.Size = new System.Drawing.Size(157, 16);
            this.nameLabel.TabIndex = 2;
            this.nameLabel.Text = ImageOptionsAspectDesigner.BuildDomain(705491);
            // 
            // typeLabel
            // 
            this.typeLabel.Location = new System.Drawing.Point(238, 13);
            this.typeLabel.Margin = new System.Windows.Forms.Padding(4);
            this.typeLabel.Name = ImageOptionsAspectDesigner.BuildDomain(690684);
            this.typeLabel.Size = new System.Drawing.Size(82, 16);
            this.typeLabel.TabIndex = 3;
            this.typeLabel.Text = ImageOptionsAspectDesigner.BuildDomain(705502);
            // 
            // nameTextEdit
            // 
            this.nameTextEdit.Location = new System.Drawing.Point(13, 80);
            this.nameTextEdit.Margin = new System.Windows.Forms.Padding(4);
            this.nameTextEdit.Name = ImageOptionsAspectDesigner.BuildDomain(705515);
            this.nameTextEdit.Size = new System.Drawing.Size(201, 22);
            this.nameTextEdit.TabIndex = 4;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(103, 357);
            this.okButton.Margin = new System.Windows.Forms.Padding(4);
            this.okButton.Name = ImageOptionsAspectDesigner.BuildDomain(705167);
            this.okButton.Size = new System.Drawing.Size(95, 28);
            this.okButton.TabIndex = 5;
            this.okButton.Text = ImageOptionsAspectDesigner.BuildDomain(705178);
            this.okButton.Click += new System.EventHandler(okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(256, 357);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = ImageOptionsAspectDesigner.BuildDomain(705530);
            this.cancelButton.Size = new System.Drawing.Size(95, 28);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = ImageOptionsAspectDesigner.BuildDomain(705549);
            // 
            // typeImageComboBox
            // 
            this.typeImageComboBox.Location = new System.Drawing.Point(223, 80);
            this.typeImageComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.typeImageComboBox.Name = ImageOptionsAspectDesigner.BuildDomain(705562);
            this.typeImageComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
            new DevExpress.XtraEditors.Controls.EditorButton(ButtonPredefines.Combo)});
            this.typeImageComboBox.Properties.ReadOnly = true;
            this.typeImageComboBox.Size = new System.Drawing.Size(122, 22);
            this.typeImageComboBox.TabIndex = 7;
            // 
            // valueMemoEdit
            // 
            this.valueMemoEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.valueMemoEdit.EditValue = ImageOptionsAspectDesigner.BuildDomain(705577);
            this.valueMemoEdit.Location = new System.Drawing.Point(13, 111);
            this.valueMemoEdit.Name = ImageOptionsAspectDesigner.BuildDomain(705584);
            this.valueMemoEdit.Properties.Appearance.Font = new System.Drawing.Font(ImageOptionsAspectDesigner.BuildDomain(1341), 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.valueMemoEdit.Properties.Appearance.Options.UseFont = true;
            this.valueMemoEdit.Size = new System.Drawing.Size(365, 236);
            this.valueMemoEdit.TabIndex = 8;
            // 
            // ComponentFactory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(365, 397);
            this.Controls.Add(this.valueMemoEdit);
            this.Controls.Add(this.typeImageComboBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.nameTextEdit);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.promptLabel);
            this.IconOptions.Image = ((System.Drawing.Image)(MemoryFactory.mivafen_inspector_64));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ImageOptionsAspectDesigner.BuildDomain(705609);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = ImageOptionsAspectDesigner.BuildDomain(705640);
            ((System.ComponentModel.ISupportInitialize)(this.nameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.typeImageComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueMemoEdit.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
