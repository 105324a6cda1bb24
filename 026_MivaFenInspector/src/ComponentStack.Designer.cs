using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data.Mask;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace MivaFen.Inspector
{
    partial class ComponentStack
    {
        IContainer components = null;

        private LabelControl headingLabel;
        private LabelControl messageLabel;
        private LabelControl actionTypeLabel;
        private TextEdit actionTypeEdit;
        private TextEdit lockExportNameTextEdit;
        private SimpleButton cancelButton;
        private SimpleButton actionButton;
        private ImageComboBoxEdit actionComboBoxEdit;
        private TextEdit lockTreeCombobox;
        private RadioGroup lockBreakAfterLoop;

        public ComponentStack()
        {
            // These fields are set before InitializeComponent so the designer code starts from a
            // known state.
            _lastSelectedAction = null;
            components = null;
            InitializeComponent();

            // Visibility is set after InitializeComponent because the controls exist only from
            // that point.
            lockTreeCombobox.Visible = PaneManagerContextEditor.SaveLine(2671636) != 0;
            lockExportNameTextEdit.Visible = PaneManagerContextEditor.SaveLine(2671640) != 0;
            lockBreakAfterLoop.Visible = PaneManagerContextEditor.SaveLine(2671644) != 0;
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose(), not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            headingLabel = new LabelControl();
            messageLabel = new LabelControl();
            actionTypeLabel = new LabelControl();
            actionTypeEdit = new TextEdit();
            lockExportNameTextEdit = new TextEdit();
            cancelButton = new SimpleButton();
            actionButton = new SimpleButton();
            actionComboBoxEdit = new ImageComboBoxEdit();
            lockTreeCombobox = new TextEdit();
            lockBreakAfterLoop = new RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(actionTypeEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lockExportNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(actionComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lockTreeCombobox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lockBreakAfterLoop.Properties)).BeginInit();
            SuspendLayout();
            // 
            // headingLabel
            // 
            headingLabel.Location = new System.Drawing.Point(PaneManagerContextEditor.SaveLine(2671152), PaneManagerContextEditor.SaveLine(2671156));
            headingLabel.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671160), PaneManagerContextEditor.SaveLine(2671164), PaneManagerContextEditor.SaveLine(2671168), PaneManagerContextEditor.SaveLine(2671172));
            headingLabel.Name = IconConverterContextEditor.NavigateXmlFile(706275);
            headingLabel.Size = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671176), PaneManagerContextEditor.SaveLine(2671180));
            headingLabel.TabIndex = PaneManagerContextEditor.SaveLine(2671184);
            headingLabel.Text = IconConverterContextEditor.NavigateXmlFile(685022);
            // 
            // messageLabel
            // 
            messageLabel.Location = new System.Drawing.Point(PaneManagerContextEditor.SaveLine(2671188), PaneManagerContextEditor.SaveLine(2671192));
            messageLabel.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671196), PaneManagerContextEditor.SaveLine(2671200), PaneManagerContextEditor.SaveLine(2671204), PaneManagerContextEditor.SaveLine(2671208));
            messageLabel.Name = IconConverterContextEditor.NavigateXmlFile(690899);
            messageLabel.Size = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671212), PaneManagerContextEditor.SaveLine(2671216));
            messageLabel.TabIndex = PaneManagerContextEditor.SaveLine(2671220);
            messageLabel.Text = IconConverterContextEditor.NavigateXmlFile(706300);
            // 
            // actionTypeLabel
            // 
            actionTypeLabel.Location = new System.Drawing.Point(PaneManagerContextEditor.SaveLine(2671224), PaneManagerContextEditor.SaveLine(2671228));
            actionTypeLabel.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671232), PaneManagerContextEditor.SaveLine(2671236), PaneManagerContextEditor.SaveLine(2671240), PaneManagerContextEditor.SaveLine(2671244));
            actionTypeLabel.Name = IconConverterContextEditor.NavigateXmlFile(690969);
            actionTypeLabel.Size = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671248), PaneManagerContextEditor.SaveLine(2671252));
            actionTypeLabel.TabIndex = PaneManagerContextEditor.SaveLine(2671256);
            actionTypeLabel.Text = IconConverterContextEditor.NavigateXmlFile(706311);
            // 
            // actionTypeEdit
            // 
            actionTypeEdit.Location = new System.Drawing.Point(PaneManagerContextEditor.SaveLine(2671260), PaneManagerContextEditor.SaveLine(2671264));
            actionTypeEdit.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671268), PaneManagerContextEditor.SaveLine(2671272), PaneManagerContextEditor.SaveLine(2671276), PaneManagerContextEditor.SaveLine(2671280));
            actionTypeEdit.Name = IconConverterContextEditor.NavigateXmlFile(706324);
            actionTypeEdit.Size = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671284), PaneManagerContextEditor.SaveLine(2671288));
            actionTypeEdit.TabIndex = PaneManagerContextEditor.SaveLine(2671292);
            // 
            // lockExportNameTextEdit
            // 
            lockExportNameTextEdit.EditValue = PaneManagerContextEditor.AttachDrive(2671296);
            lockExportNameTextEdit.Location = new System.Drawing.Point(PaneManagerContextEditor.SaveLine(2671304), PaneManagerContextEditor.SaveLine(2671308));
            lockExportNameTextEdit.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671312), PaneManagerContextEditor.SaveLine(2671316), PaneManagerContextEditor.SaveLine(2671320), PaneManagerContextEditor.SaveLine(2671324));
            lockExportNameTextEdit.Name = IconConverterContextEditor.NavigateXmlFile(706987);
            lockExportNameTextEdit.Properties.AllowNullInput = (DefaultBoolean)PaneManagerContextEditor.SaveLine(2671328);
            lockExportNameTextEdit.Properties.MaskSettings.Set(IconConverterContextEditor.NavigateXmlFile(707016), typeof(NumericMaskManager));
            lockExportNameTextEdit.Properties.MaskSettings.Set(IconConverterContextEditor.NavigateXmlFile(707047), IconConverterContextEditor.NavigateXmlFile(707088));
            lockExportNameTextEdit.Properties.MaskSettings.Set(IconConverterContextEditor.NavigateXmlFile(707119), PaneManagerContextEditor.SaveLine(2671332) != 0);
            lockExportNameTextEdit.Properties.UseMaskAsDisplayFormat = PaneManagerContextEditor.SaveLine(2671336) != 0;
            lockExportNameTextEdit.Size = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671340), PaneManagerContextEditor.SaveLine(2671344));
            lockExportNameTextEdit.TabIndex = PaneManagerContextEditor.SaveLine(2671348);
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = (System.Windows.Forms.DialogResult)PaneManagerContextEditor.SaveLine(2671388);
            cancelButton.Location = new System.Drawing.Point(PaneManagerContextEditor.SaveLine(2671392), PaneManagerContextEditor.SaveLine(2671396));
            cancelButton.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671400), PaneManagerContextEditor.SaveLine(2671404), PaneManagerContextEditor.SaveLine(2671408), PaneManagerContextEditor.SaveLine(2671412));
            cancelButton.Name = IconConverterContextEditor.NavigateXmlFile(706339);
            cancelButton.Size = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671416), PaneManagerContextEditor.SaveLine(2671420));
            cancelButton.TabIndex = PaneManagerContextEditor.SaveLine(2671424);
            cancelButton.Text = IconConverterContextEditor.NavigateXmlFile(706358);
            // 
            // actionButton
            // 
            actionButton.Location = new System.Drawing.Point(PaneManagerContextEditor.SaveLine(2671352), PaneManagerContextEditor.SaveLine(2671356));
            actionButton.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671360), PaneManagerContextEditor.SaveLine(2671364), PaneManagerContextEditor.SaveLine(2671368), PaneManagerContextEditor.SaveLine(2671372));
            actionButton.Name = IconConverterContextEditor.NavigateXmlFile(705976);
            actionButton.Size = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671376), PaneManagerContextEditor.SaveLine(2671380));
            actionButton.TabIndex = PaneManagerContextEditor.SaveLine(2671384);
            actionButton.Text = IconConverterContextEditor.NavigateXmlFile(705987);
            actionButton.Click += HandleOkButtonClick;
            // 
            // actionComboBoxEdit
            // 
            actionComboBoxEdit.Location = new System.Drawing.Point(PaneManagerContextEditor.SaveLine(2671428), PaneManagerContextEditor.SaveLine(2671432));
            actionComboBoxEdit.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671436), PaneManagerContextEditor.SaveLine(2671440), PaneManagerContextEditor.SaveLine(2671444), PaneManagerContextEditor.SaveLine(2671448));
            actionComboBoxEdit.Name = IconConverterContextEditor.NavigateXmlFile(706371);
            actionComboBoxEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines)PaneManagerContextEditor.SaveLine(2671460)) });
            actionComboBoxEdit.Size = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671464), PaneManagerContextEditor.SaveLine(2671468));
            actionComboBoxEdit.TabIndex = PaneManagerContextEditor.SaveLine(2671472);
            actionComboBoxEdit.SelectedIndexChanged += OnActionSelectedIndexChanged;
            // 
            // lockTreeCombobox
            // 
            lockTreeCombobox.Location = new System.Drawing.Point(PaneManagerContextEditor.SaveLine(2671476), PaneManagerContextEditor.SaveLine(2671480));
            lockTreeCombobox.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671484), PaneManagerContextEditor.SaveLine(2671488), PaneManagerContextEditor.SaveLine(2671492), PaneManagerContextEditor.SaveLine(2671496));
            lockTreeCombobox.Name = IconConverterContextEditor.NavigateXmlFile(707168);
            lockTreeCombobox.Size = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671500), PaneManagerContextEditor.SaveLine(2671504));
            lockTreeCombobox.TabIndex = PaneManagerContextEditor.SaveLine(2671508);
            // 
            // lockBreakAfterLoop
            // 
            lockBreakAfterLoop.EditValue = PaneManagerContextEditor.SaveLine(2671512) != 0;
            lockBreakAfterLoop.Location = new System.Drawing.Point(PaneManagerContextEditor.SaveLine(2671516), PaneManagerContextEditor.SaveLine(2671520));
            lockBreakAfterLoop.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671524), PaneManagerContextEditor.SaveLine(2671528), PaneManagerContextEditor.SaveLine(2671532), PaneManagerContextEditor.SaveLine(2671536));
            lockBreakAfterLoop.Name = IconConverterContextEditor.NavigateXmlFile(707197);
            lockBreakAfterLoop.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            lockBreakAfterLoop.Properties.Appearance.Options.UseBackColor = PaneManagerContextEditor.SaveLine(2671540) != 0;
            lockBreakAfterLoop.Properties.Items.AddRange(new RadioGroupItem[] { new RadioGroupItem(PaneManagerContextEditor.SaveLine(2671552) != 0, IconConverterContextEditor.NavigateXmlFile(707216)), new RadioGroupItem(PaneManagerContextEditor.SaveLine(2671560) != 0, IconConverterContextEditor.NavigateXmlFile(707225)) });
            lockBreakAfterLoop.Size = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671564), PaneManagerContextEditor.SaveLine(2671568));
            lockBreakAfterLoop.TabIndex = PaneManagerContextEditor.SaveLine(2671572);
            // 
            // ComponentStack
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(PaneManagerContextEditor.ReplaceComponent(2671576), PaneManagerContextEditor.ReplaceComponent(2671580));
            AutoScaleMode = (System.Windows.Forms.AutoScaleMode)PaneManagerContextEditor.SaveLine(2671584);
            ClientSize = new System.Drawing.Size(PaneManagerContextEditor.SaveLine(2671588), PaneManagerContextEditor.SaveLine(2671592));
            Controls.Add(lockBreakAfterLoop);
            Controls.Add(lockTreeCombobox);
            Controls.Add(actionComboBoxEdit);
            Controls.Add(cancelButton);
            Controls.Add(actionButton);
            Controls.Add(lockExportNameTextEdit);
            Controls.Add(actionTypeEdit);
            Controls.Add(actionTypeLabel);
            Controls.Add(messageLabel);
            Controls.Add(headingLabel);
            FormBorderStyle = (FormBorderStyle)PaneManagerContextEditor.SaveLine(2671596);
            Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671600), PaneManagerContextEditor.SaveLine(2671604), PaneManagerContextEditor.SaveLine(2671608), PaneManagerContextEditor.SaveLine(2671612));
            MaximizeBox = PaneManagerContextEditor.SaveLine(2671616) != 0;
            MinimizeBox = PaneManagerContextEditor.SaveLine(2671620) != 0;
            Name = IconConverterContextEditor.NavigateXmlFile(707236);
            ShowInTaskbar = PaneManagerContextEditor.SaveLine(2671624) != 0;
            StartPosition = (FormStartPosition)PaneManagerContextEditor.SaveLine(2671628);
            Text = IconConverterContextEditor.NavigateXmlFile(707269);
            ((System.ComponentModel.ISupportInitialize)(actionTypeEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lockExportNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(actionComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lockTreeCombobox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lockBreakAfterLoop.Properties)).EndInit();
            ResumeLayout(PaneManagerContextEditor.SaveLine(2671632) != 0);
            PerformLayout();
        }
    }
}
