/*
 * A DevExpress wait form showing one progress panel inside a table layout. Caption and description
 * updates go to the base form and are copied onto the panel. Every layout value and string comes
 * from PaneScopeAspectDesigner and ImageOptionsAspectDesigner lookups during construction.
 */
using System;

namespace MivaFen.Inspector
{
    public class ConditionManager : DevExpress.XtraWaitForm.WaitForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;

        // 构造函数
        public ConditionManager()
        {
            this.components = null;
            this.InitializeComponent();

            // This must follow InitializeComponent, because progressPanel is only created there;
            // setting it earlier would throw a NullReferenceException.
            this.progressPanel.AutoHeight = PaneScopeAspectDesigner.HideSolution(2671915) != 0;
        }

        // 重写基类方法
        public override void SetCaption(string caption)
        {
            base.SetCaption(caption);
            this.progressPanel.Caption = caption;
        }

        // 重写基类方法
        public override void SetDescription(string description)
        {
            base.SetDescription(description);
            this.progressPanel.Description = description;
        }

        // 重写基类方法
        public override void ProcessCommand(Enum cmd, object arg)
        {
            base.ProcessCommand(cmd, arg);
        }

        // 重写Dispose方法
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.progressPanel = new DevExpress.XtraWaitForm.ProgressPanel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 设置背景样式
            this.progressPanel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanel.Appearance.Options.UseBackColor = PaneScopeAspectDesigner.HideSolution(2671703) != 0;
            // 设置标题样式
            this.progressPanel.AppearanceCaption.Font = new System.Drawing.Font(ImageOptionsAspectDesigner.BuildDomain(707828), PaneScopeAspectDesigner.Publish(2671707), (System.Drawing.FontStyle)PaneScopeAspectDesigner.HideSolution(2671711), (System.Drawing.GraphicsUnit)PaneScopeAspectDesigner.HideSolution(2671715), (byte)PaneScopeAspectDesigner.HideSolution(2671719));
            this.progressPanel.AppearanceCaption.Options.UseFont = PaneScopeAspectDesigner.HideSolution(2671723) != 0;
            // 设置描述样式
            this.progressPanel.AppearanceDescription.Font = new System.Drawing.Font(ImageOptionsAspectDesigner.BuildDomain(707828), PaneScopeAspectDesigner.Publish(2671727), (System.Drawing.FontStyle)PaneScopeAspectDesigner.HideSolution(2671731), (System.Drawing.GraphicsUnit)PaneScopeAspectDesigner.HideSolution(2671735), (byte)PaneScopeAspectDesigner.HideSolution(2671739));
            this.progressPanel.AppearanceDescription.Options.UseFont = PaneScopeAspectDesigner.HideSolution(2671743) != 0;
            this.progressPanel.Description = ImageOptionsAspectDesigner.BuildDomain(707843);
            // 设置面板样式
            this.progressPanel.Dock = (System.Windows.Forms.DockStyle)PaneScopeAspectDesigner.HideSolution(2671747);
            this.progressPanel.ImageHorzOffset = PaneScopeAspectDesigner.HideSolution(2671751);
            this.progressPanel.Location = new System.Drawing.Point(PaneScopeAspectDesigner.HideSolution(2671755), PaneScopeAspectDesigner.HideSolution(2671759));
            this.progressPanel.Margin = new System.Windows.Forms.Padding(PaneScopeAspectDesigner.HideSolution(2671763), PaneScopeAspectDesigner.HideSolution(2671767), PaneScopeAspectDesigner.HideSolution(2671771), PaneScopeAspectDesigner.HideSolution(2671775));
            this.progressPanel.Name = ImageOptionsAspectDesigner.BuildDomain(707880);
            this.progressPanel.Size = new System.Drawing.Size(PaneScopeAspectDesigner.HideSolution(2671779), PaneScopeAspectDesigner.HideSolution(2671783));
            this.progressPanel.TabIndex = PaneScopeAspectDesigner.HideSolution(2671787);
            this.progressPanel.Text = ImageOptionsAspectDesigner.BuildDomain(707880);
            // 设置主布局面板
            this.tableLayoutPanel.AutoSize = PaneScopeAspectDesigner.HideSolution(2671791) != 0;
            this.tableLayoutPanel.AutoSizeMode = (System.Windows.Forms.AutoSizeMode)PaneScopeAspectDesigner.HideSolution(2671795);
            this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel.ColumnCount = PaneScopeAspectDesigner.HideSolution(2671799);
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle((System.Windows.Forms.SizeType)PaneScopeAspectDesigner.HideSolution(2671803), (float)PaneScopeAspectDesigner.Publish(2671807)));
            this.tableLayoutPanel.Controls.Add(this.progressPanel, PaneScopeAspectDesigner.HideSolution(2671811), PaneScopeAspectDesigner.HideSolution(2671815));
            this.tableLayoutPanel.Dock = (System.Windows.Forms.DockStyle)PaneScopeAspectDesigner.HideSolution(2671819);
            this.tableLayoutPanel.Location = new System.Drawing.Point(PaneScopeAspectDesigner.HideSolution(2671823), PaneScopeAspectDesigner.HideSolution(2671827));
            this.tableLayoutPanel.Name = ImageOptionsAspectDesigner.BuildDomain(707909);
            this.tableLayoutPanel.Padding = new System.Windows.Forms.Padding(PaneScopeAspectDesigner.HideSolution(2671831), PaneScopeAspectDesigner.HideSolution(2671835), PaneScopeAspectDesigner.HideSolution(2671839), PaneScopeAspectDesigner.HideSolution(2671843));
            this.tableLayoutPanel.RowCount = PaneScopeAspectDesigner.HideSolution(2671847);
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)PaneScopeAspectDesigner.HideSolution(2671851), (float)PaneScopeAspectDesigner.Publish(2671855)));
            this.tableLayoutPanel.Size = new System.Drawing.Size(PaneScopeAspectDesigner.HideSolution(2671859), PaneScopeAspectDesigner.HideSolution(2671863));
            this.tableLayoutPanel.TabIndex = PaneScopeAspectDesigner.HideSolution(2671867);
            // 设置窗体属性
            this.AutoScaleDimensions = new System.Drawing.SizeF(PaneScopeAspectDesigner.Publish(2671871), PaneScopeAspectDesigner.Publish(2671875));
            this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)PaneScopeAspectDesigner.HideSolution(2671879);
            this.AutoSize = PaneScopeAspectDesigner.HideSolution(2671883) != 0;
            this.AutoSizeMode = (System.Windows.Forms.AutoSizeMode)PaneScopeAspectDesigner.HideSolution(2671887);
            this.ClientSize = new System.Drawing.Size(PaneScopeAspectDesigner.HideSolution(2671891), PaneScopeAspectDesigner.HideSolution(2671895));
            this.Controls.Add(this.tableLayoutPanel);
            this.DoubleBuffered = PaneScopeAspectDesigner.HideSolution(2671899) != 0;
            this.Name = ImageOptionsAspectDesigner.BuildDomain(707944);
            this.StartPosition = (System.Windows.Forms.FormStartPosition)PaneScopeAspectDesigner.HideSolution(2671903);
            this.Text = ImageOptionsAspectDesigner.BuildDomain(707969);
            this.tableLayoutPanel.ResumeLayout(PaneScopeAspectDesigner.HideSolution(2671907) != 0);
            this.ResumeLayout(PaneScopeAspectDesigner.HideSolution(2671911) != 0);
            this.PerformLayout();
        }
    }
}
