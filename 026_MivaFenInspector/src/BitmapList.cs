using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The "Variable" value dialog of the Object Tree's Add menu: a key name and a text value.
    /// QuoteComponent hands back the key, the value and an empty third slot, in the order
    /// ConnectionEventArgs.SaveComponent reads them.
    /// </summary>
    public class BitmapList : XtraForm, ReferenceEventArgs
    {
        private LabelControl nameLabel;
        private TextEdit nameEdit;
        private LabelControl valueLabel;
        private TextEdit valueEdit;
        private SimpleButton okButton;
        private SimpleButton cancelButton;

        public BitmapList()
        {
            InitializeComponent();
        }

        internal void ChangeDomain(string title, string caption, char mode, SharedImageCollection images)
        {
            Text = title;
            nameLabel.Text = caption;
        }

        public OptionsConverter[] QuoteComponent()
        {
            return new OptionsConverter[] { new DriveLoader(nameEdit.Text), new BuilderResolver(valueEdit.Text), null };
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            // The key must have a name; the dialog stays open until it has one.
            if (nameEdit.Text.Trim() == "")
            {
                XtraMessageBox.Show("Enter a name.", Text, MessageBoxButtons.OK);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            nameLabel = new LabelControl();
            nameEdit = new TextEdit();
            valueLabel = new LabelControl();
            valueEdit = new TextEdit();
            okButton = new SimpleButton();
            cancelButton = new SimpleButton();
            SuspendLayout();

            nameLabel.Location = new Point(12, 15);
            nameEdit.Location = new Point(80, 12);
            nameEdit.Size = new Size(220, 20);

            valueLabel.Location = new Point(12, 43);
            valueLabel.Text = "Value:";
            valueEdit.Location = new Point(80, 40);
            valueEdit.Size = new Size(220, 20);

            okButton.Location = new Point(144, 72);
            okButton.Size = new Size(75, 23);
            okButton.Text = "OK";
            okButton.Click += OkButtonClick;

            cancelButton.Location = new Point(225, 72);
            cancelButton.Size = new Size(75, 23);
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;

            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(312, 107);
            Controls.Add(nameLabel);
            Controls.Add(nameEdit);
            Controls.Add(valueLabel);
            Controls.Add(valueEdit);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
