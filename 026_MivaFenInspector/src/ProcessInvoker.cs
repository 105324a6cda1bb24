/*
 * An about dialog. The constructor first builds the controls, then writes the executing assembly's
 * four-part version into versionLabel. Each link label starts a fixed target through
 * Process.Start. The close button's Cancel result, which is also the form's CancelButton, lets the
 * button or Escape dismiss it.
 */
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace MivaFen.Inspector
{
    public class ProcessInvoker : XtraForm
    {
        private PictureBox logoPictureBox;
        private Label titleLabel;
        private Label versionLabel;
        private Label infoLabel;
        private LinkLabel websiteLinkLabel;
        private LinkLabel productLinkLabel;
        private SimpleButton closeButton;
        private IContainer components = null;

        public ProcessInvoker()
        {
            InitializeComponent();

            var version = Assembly.GetExecutingAssembly().GetName().Version;
            // The invariant culture keeps the number formatting the same under any user locale.
            versionLabel.Text = string.Format(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(705310), version.Major, version.Minor, version.Build, version.Revision);
        }

        private void websiteLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The target string is handed to the shell, which opens it with its default handler.
            Process.Start(ImageOptionsAspectDesigner.BuildDomain(684996));
        }

        private void productLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(ImageOptionsAspectDesigner.BuildDomain(704686));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The logo image and the window icon come from this form's embedded resources, looked up
        /// by key.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ProcessInvoker));
            logoPictureBox = new System.Windows.Forms.PictureBox();
            titleLabel = new System.Windows.Forms.Label();
            versionLabel = new System.Windows.Forms.Label();
            infoLabel = new System.Windows.Forms.Label();
            websiteLinkLabel = new System.Windows.Forms.LinkLabel();
            productLinkLabel = new System.Windows.Forms.LinkLabel();
            closeButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(logoPictureBox)).BeginInit();
            SuspendLayout();
            // 
            // logoPictureBox
            // 
            logoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject(ImageOptionsAspectDesigner.BuildDomain(704856))));
            logoPictureBox.Location = new System.Drawing.Point(285, 12);
            logoPictureBox.Name = ImageOptionsAspectDesigner.BuildDomain(704891);
            logoPictureBox.Size = new System.Drawing.Size(370, 145);
            logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            logoPictureBox.TabIndex = 0;
            logoPictureBox.TabStop = false;
            // 
            // titleLabel
            // 
            titleLabel.AutoSize = true;
            titleLabel.Font = new System.Drawing.Font(ImageOptionsAspectDesigner.BuildDomain(685610), 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            titleLabel.Location = new System.Drawing.Point(13, 13);
            titleLabel.Name = ImageOptionsAspectDesigner.BuildDomain(19242);
            titleLabel.Size = new System.Drawing.Size(130, 27);
            titleLabel.TabIndex = 3;
            titleLabel.Text = ImageOptionsAspectDesigner.BuildDomain(684694);
            // 
            // versionLabel
            // 
            versionLabel.AutoSize = true;
            versionLabel.Location = new System.Drawing.Point(15, 96);
            versionLabel.Name = ImageOptionsAspectDesigner.BuildDomain(704914);
            versionLabel.Size = new System.Drawing.Size(270, 13);
            versionLabel.TabIndex = 4;
            versionLabel.Text = ImageOptionsAspectDesigner.BuildDomain(704935);
            // 
            // infoLabel
            // 
            infoLabel.AutoSize = true;
            infoLabel.Location = new System.Drawing.Point(15, 111);
            infoLabel.Name = ImageOptionsAspectDesigner.BuildDomain(696036);
            infoLabel.Size = new System.Drawing.Size(232, 13);
            infoLabel.TabIndex = 5;
            infoLabel.Text = ImageOptionsAspectDesigner.BuildDomain(704962);
            // 
            // websiteLinkLabel
            // 
            websiteLinkLabel.AutoSize = true;
            websiteLinkLabel.Location = new System.Drawing.Point(15, 41);
            websiteLinkLabel.Name = ImageOptionsAspectDesigner.BuildDomain(705023);
            websiteLinkLabel.Size = new System.Drawing.Size(54, 13);
            websiteLinkLabel.TabIndex = 7;
            websiteLinkLabel.TabStop = true;
            websiteLinkLabel.Text = ImageOptionsAspectDesigner.BuildDomain(705052);
            websiteLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(websiteLinkLabel_LinkClicked);
            // 
            // productLinkLabel
            // 
            productLinkLabel.AutoSize = true;
            productLinkLabel.Location = new System.Drawing.Point(15, 68);
            productLinkLabel.Name = ImageOptionsAspectDesigner.BuildDomain(705093);
            productLinkLabel.Size = new System.Drawing.Size(230, 13);
            productLinkLabel.TabIndex = 8;
            productLinkLabel.TabStop = true;
            productLinkLabel.Text = ImageOptionsAspectDesigner.BuildDomain(705132);
            productLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(productLinkLabel_LinkClicked);
            // 
            // closeButton
            // 
            closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(579, 329);
            this.closeButton.Name = ImageOptionsAspectDesigner.BuildDomain(705167);
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 9;
            this.closeButton.Text = ImageOptionsAspectDesigner.BuildDomain(705178);
            // 
            // ProcessInvoker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(665, 364);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.productLinkLabel);
            this.Controls.Add(this.websiteLinkLabel);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.logoPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject(ImageOptionsAspectDesigner.BuildDomain(705183))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ImageOptionsAspectDesigner.BuildDomain(705236);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = ImageOptionsAspectDesigner.BuildDomain(705255);
            ((System.ComponentModel.ISupportInitialize)(logoPictureBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
