namespace MivaFen.Inspector
{
    partial class ReferenceStack
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeListNavigator = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumnMethod = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnMessage = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnArgs = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditBool = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemTextEditText = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemSpinEditNumber = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemTextEditArgs = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.treeListNavigator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBool)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditArgs)).BeginInit();
            this.SuspendLayout();
            // 
            // treeListNavigator
            // 
            this.treeListNavigator.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.treeListNavigator.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.treeListNavigator.Appearance.FocusedRow.Options.UseBackColor = true;
            this.treeListNavigator.Appearance.FocusedRow.Options.UseForeColor = true;
            this.treeListNavigator.Appearance.Row.Options.UseTextOptions = true;
            this.treeListNavigator.Appearance.Row.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.treeListNavigator.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.treeListNavigator.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.treeListNavigator.Appearance.SelectedRow.Options.UseBackColor = true;
            this.treeListNavigator.Appearance.SelectedRow.Options.UseForeColor = true;
            this.treeListNavigator.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumnMethod,
            this.treeListColumnMessage,
            this.treeListColumnArgs});
            this.treeListNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListNavigator.Location = new System.Drawing.Point(0, 0);
            this.treeListNavigator.Name = "treeListNavigator";
            this.treeListNavigator.OptionsView.AutoWidth = false;
            this.treeListNavigator.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
            this.treeListNavigator.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEditBool,
            this.repositoryItemTextEditText,
            this.repositoryItemSpinEditNumber,
            this.repositoryItemTextEditArgs});
            this.treeListNavigator.Size = new System.Drawing.Size(574, 324);
            this.treeListNavigator.TabIndex = 0;
            this.treeListNavigator.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.OnBeforeExpand);
            // 
            // treeListColumnMethod
            // 
            this.treeListColumnMethod.Caption = "Method";
            this.treeListColumnMethod.FieldName = "Method";
            this.treeListColumnMethod.Name = "treeListColumnMethod";
            this.treeListColumnMethod.OptionsColumn.AllowMove = false;
            this.treeListColumnMethod.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumnMethod.OptionsColumn.AllowSort = false;
            this.treeListColumnMethod.OptionsColumn.FixedWidth = true;
            this.treeListColumnMethod.OptionsColumn.ReadOnly = true;
            this.treeListColumnMethod.Visible = true;
            this.treeListColumnMethod.VisibleIndex = 0;
            this.treeListColumnMethod.Width = 155;
            // 
            // treeListColumnMessage
            // 
            this.treeListColumnMessage.Caption = "Value";
            this.treeListColumnMessage.FieldName = "treeListColumnMessage";
            this.treeListColumnMessage.MinWidth = 51;
            this.treeListColumnMessage.Name = "treeListColumnMessage";
            this.treeListColumnMessage.OptionsColumn.AllowMove = false;
            this.treeListColumnMessage.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumnMessage.OptionsColumn.AllowSort = false;
            this.treeListColumnMessage.OptionsColumn.FixedWidth = true;
            this.treeListColumnMessage.OptionsColumn.ReadOnly = true;
            this.treeListColumnMessage.OptionsColumn.ShowInCustomizationForm = false;
            this.treeListColumnMessage.OptionsFilter.AllowAutoFilter = false;
            this.treeListColumnMessage.OptionsFilter.AllowFilter = false;
            this.treeListColumnMessage.Visible = true;
            this.treeListColumnMessage.VisibleIndex = 1;
            this.treeListColumnMessage.Width = 130;
            // 
            // treeListColumnArgs
            // 
            this.treeListColumnArgs.Caption = "Operation";
            this.treeListColumnArgs.FieldName = "Operation";
            this.treeListColumnArgs.Name = "treeListColumnArgs";
            this.treeListColumnArgs.OptionsColumn.AllowMove = false;
            this.treeListColumnArgs.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumnArgs.OptionsColumn.AllowSort = false;
            this.treeListColumnArgs.OptionsColumn.FixedWidth = true;
            this.treeListColumnArgs.OptionsColumn.ReadOnly = true;
            this.treeListColumnArgs.OptionsFilter.AllowAutoFilter = false;
            this.treeListColumnArgs.OptionsFilter.AllowFilter = false;
            this.treeListColumnArgs.Visible = true;
            this.treeListColumnArgs.VisibleIndex = 2;
            this.treeListColumnArgs.Width = 236;
            // 
            // repositoryItemCheckEditBool
            // 
            this.repositoryItemCheckEditBool.AutoHeight = false;
            this.repositoryItemCheckEditBool.Name = "repositoryItemCheckEditBool";
            // 
            // repositoryItemTextEditText
            // 
            this.repositoryItemTextEditText.AutoHeight = false;
            this.repositoryItemTextEditText.Name = "repositoryItemTextEditText";
            // 
            // repositoryItemSpinEditNumber
            // 
            this.repositoryItemSpinEditNumber.AutoHeight = false;
            this.repositoryItemSpinEditNumber.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEditNumber.Name = "repositoryItemSpinEditNumber";
            // 
            // repositoryItemTextEditArgs
            // 
            this.repositoryItemTextEditArgs.AutoHeight = false;
            this.repositoryItemTextEditArgs.Name = "repositoryItemTextEditArgs";
            this.repositoryItemTextEditArgs.ReadOnly = true;
            // 
            // NavigationList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeListNavigator);
            this.Name = "NavigationList";
            this.Size = new System.Drawing.Size(574, 324);
            ((System.ComponentModel.ISupportInitialize)(this.treeListNavigator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBool)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditArgs)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList treeListNavigator;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnMethod;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnMessage;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnArgs;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditBool;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditText;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNumber;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditArgs;
    }
}
