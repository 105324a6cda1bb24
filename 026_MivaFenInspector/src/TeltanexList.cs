/*
 * Builds a fixed-size dialog with an image, a bold heading, a version line, a text line, two link
 * labels and a Cancel button. The constructor first creates and lays out every control through
 * InsertSolution, then replaces the version label's text with the running assembly's version. Each
 * link label starts a process when clicked, using a string from VectorTypePageScope.PrintDrive.
 * Every displayed text, control name and resource key is looked up through PrintDrive by number.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    public class TeltanexList
        :XtraForm
    {
        /// <summary>
        /// The control fields are null until InsertSolution creates them.
        /// </summary>
        private PictureBox childGenerator;
        private Label propStoreAvailable;
        private Label previousId;
        private Label outputMap;
        private LinkLabel optionsMap;
        private LinkLabel lastUri;
        private SimpleButton cancelPosition;
        /// <summary>
        /// Dispose releases this container only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer reasonMap = null;

        public TeltanexList()
        {
            // This must run first, because previousId is null until InsertSolution creates it and
            // the next lines write to it.
            InsertSolution();
            var patternAssembly = Assembly.GetExecutingAssembly();
            // The version comes from the executing assembly's name, so it reflects the assembly
            // that holds this form.
            var v = patternAssembly.GetName().Version;
            this.previousId.Text = String.Format(CultureInfo.InvariantCulture, VectorTypePageScope.PrintDrive(623994), v.Major, v.Minor, v.Build, v.Revision);
        }
        /// <summary>
        /// This runs when optionsMap is clicked, as wired in InsertSolution.
        /// </summary>
        private void UnregisterIcon(object sender, LinkLabelLinkClickedEventArgs e) {
            Process.Start(VectorTypePageScope.PrintDrive(608353));
        }
        /// <summary>
        /// This runs when lastUri is clicked.
        /// </summary>
        private void ReduceStub(object sender, LinkLabelLinkClickedEventArgs e) {
            Process.Start(VectorTypePageScope.PrintDrive(623357));
        }
        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose call, not when disposing
            // is false.
            if (disposing && (reasonMap != null))
                reasonMap.Dispose();
            base.Dispose(disposing);
        }
        private void InsertSolution()
        {
            // The image and icon are read from this type's embedded resources by key.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TeltanexList));
            this.childGenerator = new PictureBox();
            this.propStoreAvailable = new Label();
            this.previousId = new Label();
            this.outputMap = new Label();
            this.optionsMap = new LinkLabel();
            this.lastUri = new LinkLabel();
            this.cancelPosition = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.childGenerator)).BeginInit();
            // Layout stays suspended while properties are set, and resumes at the end of this
            // method.
            this.SuspendLayout();
            this.childGenerator.Image = (System.Drawing.Image)(resources.GetObject(VectorTypePageScope.PrintDrive(623527)));
            this.childGenerator.Location = new System.Drawing.Point(11, 11);
            this.childGenerator.Name = VectorTypePageScope.PrintDrive(623562);
            this.childGenerator.Size = new System.Drawing.Size(48, 48);
            // The image is centered in the 48 by 48 box without scaling.
            this.childGenerator.SizeMode = PictureBoxSizeMode.CenterImage;
            this.childGenerator.TabIndex = 0;
            this.childGenerator.TabStop = false;
            this.propStoreAvailable.AutoSize = true;
            this.propStoreAvailable.Font = new System.Drawing.Font(VectorTypePageScope.PrintDrive(608888), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.propStoreAvailable.Location = new System.Drawing.Point(65, 32);
            this.propStoreAvailable.Name = VectorTypePageScope.PrintDrive(623585);
            this.propStoreAvailable.Size = new System.Drawing.Size(67, 17);
            this.propStoreAvailable.TabIndex = 1;
            this.propStoreAvailable.Text = VectorTypePageScope.PrintDrive(608006);
            this.previousId.AutoSize = true;
            this.previousId.Location = new System.Drawing.Point(65, 49);
            this.previousId.Name = VectorTypePageScope.PrintDrive(623598);
            this.previousId.Size = new System.Drawing.Size(64, 13);
            this.previousId.TabIndex = 2;
            // This placeholder text is replaced by the version string once the constructor
            // finishes InsertSolution.
            this.previousId.Text = VectorTypePageScope.PrintDrive(623619);
            this.outputMap.AutoSize = true;
            this.outputMap.Location = new System.Drawing.Point(65, 64);
            this.outputMap.Name = VectorTypePageScope.PrintDrive(616947);
            this.outputMap.Size = new System.Drawing.Size(340, 13);
            this.outputMap.TabIndex = 3;
            this.outputMap.Text = VectorTypePageScope.PrintDrive(623646);
            this.optionsMap.AutoSize = true;
            this.optionsMap.Location = new System.Drawing.Point(65, 92);
            this.optionsMap.Name = VectorTypePageScope.PrintDrive(623707);
            this.optionsMap.Size = new System.Drawing.Size(44, 13);
            this.optionsMap.TabIndex = 4;
            this.optionsMap.TabStop = true;
            this.optionsMap.Text = VectorTypePageScope.PrintDrive(623736);
            this.optionsMap.LinkClicked += new LinkLabelLinkClickedEventHandler(this.UnregisterIcon);
            this.lastUri.AutoSize = true;
            this.lastUri.Location = new System.Drawing.Point(65, 111);
            this.lastUri.Name = VectorTypePageScope.PrintDrive(623777);
            this.lastUri.Size = new System.Drawing.Size(67, 13);
            this.lastUri.TabIndex = 5;
            this.lastUri.TabStop = true;
            this.lastUri.Text = VectorTypePageScope.PrintDrive(623816);
            this.lastUri.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ReduceStub);
            // Clicking the button closes a modally shown form with a Cancel result.
            this.cancelPosition.DialogResult = DialogResult.Cancel;
            this.cancelPosition.Location = new System.Drawing.Point(397, 84);
            this.cancelPosition.Name = VectorTypePageScope.PrintDrive(623851);
            this.cancelPosition.Size = new System.Drawing.Size(75, 23);
            this.cancelPosition.TabIndex = 6;
            this.cancelPosition.Text = VectorTypePageScope.PrintDrive(623862);
            // Font-based scaling resizes the layout on systems whose font metrics differ from 6 by
            // 13.
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            // Pressing Escape clicks cancelPosition.
            this.CancelButton = this.cancelPosition;
            // The 484 pixel width fits the button, which ends at 397 plus 75, or 472.
            this.ClientSize = new System.Drawing.Size(484, 120);
            this.Controls.Add(this.cancelPosition);
            this.Controls.Add(this.lastUri);
            this.Controls.Add(this.optionsMap);
            this.Controls.Add(this.outputMap);
            this.Controls.Add(this.previousId);
            this.Controls.Add(this.propStoreAvailable);
            this.Controls.Add(this.childGenerator);
            // The border, the hidden minimize and maximize boxes and the missing taskbar entry
            // keep the dialog at a fixed size.
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.IconOptions.Icon = (System.Drawing.Icon)(resources.GetObject(VectorTypePageScope.PrintDrive(623867)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = VectorTypePageScope.PrintDrive(623920);
            this.ShowInTaskbar = false;
            // The form opens centered over its parent window.
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = VectorTypePageScope.PrintDrive(623939);
            ((System.ComponentModel.ISupportInitialize)(this.childGenerator)).EndInit();
            // ResumeLayout(false) defers layout, so the explicit PerformLayout call applies it
            // once.
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
