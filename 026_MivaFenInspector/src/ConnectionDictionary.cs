using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Asks for the password of an encrypted file. ConnectionEventArgs shows it when parsing throws
    /// GroupSettings and retries with the text typed here (ToggleDatabase) after OK.
    /// </summary>
    public class ConnectionDictionary : XtraForm
    {
        private LabelControl passwordLabel;
        private TextEdit passwordEdit;
        private SimpleButton okButton;
        private SimpleButton cancelButton;

        public ConnectionDictionary()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The password as typed.
        /// </summary>
        internal string ToggleDatabase
        {
            get { return passwordEdit.Text; }
        }

        private void InitializeComponent()
        {
            passwordLabel = new LabelControl();
            passwordEdit = new TextEdit();
            okButton = new SimpleButton();
            cancelButton = new SimpleButton();
            SuspendLayout();

            passwordLabel.Location = new Point(12, 15);
            passwordLabel.Text = "Password:";

            passwordEdit.Location = new Point(80, 12);
            passwordEdit.Size = new Size(220, 20);
            passwordEdit.UseSystemPasswordChar = true;

            okButton.Location = new Point(144, 44);
            okButton.Size = new Size(75, 23);
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;

            cancelButton.Location = new Point(225, 44);
            cancelButton.Size = new Size(75, 23);
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;

            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(312, 79);
            Controls.Add(passwordLabel);
            Controls.Add(passwordEdit);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Password";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
