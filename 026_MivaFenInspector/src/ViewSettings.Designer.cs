namespace MivaFen.Inspector
{
    partial class ViewSettings
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewSettings));
            DevExpress.XtraTreeList.StyleFormatConditions.TreeListFormatRule markerFormatRule = new DevExpress.XtraTreeList.StyleFormatConditions.TreeListFormatRule();
            DevExpress.XtraEditors.FormatConditionRuleValue markerRuleValue = new DevExpress.XtraEditors.FormatConditionRuleValue();
            DevExpress.XtraTreeList.StyleFormatConditions.TreeListFormatRule highlightFormatRule = new DevExpress.XtraTreeList.StyleFormatConditions.TreeListFormatRule();
            DevExpress.XtraEditors.FormatConditionRuleValue highlightRuleValue = new DevExpress.XtraEditors.FormatConditionRuleValue();
            this.colHighlight = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.toolbar = new DevExpress.XtraBars.Bar();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem6 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
            this.chkHighlight = new DevExpress.XtraBars.BarCheckItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.mainSplitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.contentSplitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.dataTree = new DevExpress.XtraTreeList.TreeList();
            this.colOperator = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemHypertextLabel = new DevExpress.XtraEditors.Repository.RepositoryItemHypertextLabel();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.stateSplitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.nodeProfiler = new DevExpress.XtraTreeList.TreeList();
            this.colStateName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colStateValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.colMarker = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer.Panel1)).BeginInit();
            this.mainSplitContainer.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer.Panel2)).BeginInit();
            this.mainSplitContainer.Panel2.SuspendLayout();
            this.mainSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contentSplitContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contentSplitContainer.Panel1)).BeginInit();
            this.contentSplitContainer.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contentSplitContainer.Panel2)).BeginInit();
            this.contentSplitContainer.Panel2.SuspendLayout();
            this.contentSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHypertextLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateSplitContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateSplitContainer.Panel1)).BeginInit();
            this.stateSplitContainer.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stateSplitContainer.Panel2)).BeginInit();
            this.stateSplitContainer.Panel2.SuspendLayout();
            this.stateSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nodeProfiler)).BeginInit();
            this.SuspendLayout();
            // 
            // colHighlight
            // 
            this.colHighlight.Caption = "Highlight";
            this.colHighlight.FieldName = "colHighlight";
            this.colHighlight.Name = "colHighlight";
            this.colHighlight.UnboundDataType = typeof(bool);
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.toolbar});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3,
            this.barButtonItem4,
            this.barButtonItem5,
            this.barButtonItem6,
            this.barButtonItem7,
            this.chkHighlight});
            this.barManager.MaxItemId = 8;
            // 
            // toolbar
            // 
            this.toolbar.BarName = "Tools";
            this.toolbar.DockCol = 0;
            this.toolbar.DockRow = 0;
            this.toolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.toolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem5),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem6),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem7),
            new DevExpress.XtraBars.LinkPersistInfo(this.chkHighlight, true)});
            this.toolbar.OptionsBar.AllowQuickCustomization = false;
            this.toolbar.OptionsBar.DisableClose = true;
            this.toolbar.OptionsBar.DisableCustomization = true;
            this.toolbar.Text = "Tools";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "barButtonItem2";
            this.barButtonItem2.Id = 1;
            this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "barButtonItem3";
            this.barButtonItem3.Id = 2;
            this.barButtonItem3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem3.ImageOptions.SvgImage")));
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barButtonItem4
            // 
            this.barButtonItem4.Caption = "barButtonItem4";
            this.barButtonItem4.Id = 3;
            this.barButtonItem4.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem4.ImageOptions.SvgImage")));
            this.barButtonItem4.Name = "barButtonItem4";
            // 
            // barButtonItem5
            // 
            this.barButtonItem5.Caption = "barButtonItem5";
            this.barButtonItem5.Id = 4;
            this.barButtonItem5.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem5.ImageOptions.SvgImage")));
            this.barButtonItem5.Name = "barButtonItem5";
            // 
            // barButtonItem6
            // 
            this.barButtonItem6.Caption = "barButtonItem6";
            this.barButtonItem6.Id = 5;
            this.barButtonItem6.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem6.ImageOptions.SvgImage")));
            this.barButtonItem6.Name = "barButtonItem6";
            // 
            // barButtonItem7
            // 
            this.barButtonItem7.Caption = "barButtonItem7";
            this.barButtonItem7.Id = 6;
            this.barButtonItem7.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem7.ImageOptions.SvgImage")));
            this.barButtonItem7.Name = "barButtonItem7";
            // 
            // chkHighlight
            // 
            this.chkHighlight.Caption = "Highlight";
            this.chkHighlight.Id = 7;
            this.chkHighlight.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("chkHighlight.ImageOptions.SvgImage")));
            this.chkHighlight.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F9);
            this.chkHighlight.Name = "chkHighlight";
            this.chkHighlight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnHighlightItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(1000, 24);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 600);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(1000, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 24);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 576);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1000, 24);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 576);
            // 
            // mainSplitContainer
            // 
            this.mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitContainer.Location = new System.Drawing.Point(0, 24);
            this.mainSplitContainer.Name = "mainSplitContainer";
            this.mainSplitContainer.Panel1.Controls.Add(this.contentSplitContainer);
            this.mainSplitContainer.Panel1.Text = "Panel1";
            this.mainSplitContainer.Panel2.Controls.Add(this.labelControl4);
            this.mainSplitContainer.Panel2.Text = "Panel2";
            this.mainSplitContainer.Size = new System.Drawing.Size(1000, 576);
            this.mainSplitContainer.SplitterPosition = 760;
            this.mainSplitContainer.TabIndex = 4;
            // 
            // contentSplitContainer
            // 
            this.contentSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.contentSplitContainer.Name = "contentSplitContainer";
            this.contentSplitContainer.Panel1.Controls.Add(this.dataTree);
            this.contentSplitContainer.Panel1.Controls.Add(this.labelControl1);
            this.contentSplitContainer.Panel1.Text = "Panel1";
            this.contentSplitContainer.Panel2.Controls.Add(this.stateSplitContainer);
            this.contentSplitContainer.Panel2.Text = "Panel2";
            this.contentSplitContainer.Size = new System.Drawing.Size(760, 576);
            this.contentSplitContainer.SplitterPosition = 450;
            this.contentSplitContainer.TabIndex = 0;
            // 
            // dataTree
            // 
            this.dataTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataTree.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Highlight;
            this.dataTree.Appearance.FocusedCell.Options.UseBackColor = true;
            this.dataTree.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.dataTree.Appearance.FocusedRow.Options.UseBackColor = true;
            this.dataTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colOperator,
            this.colHighlight,
            this.colMarker});
            markerFormatRule.ApplyToRow = true;
            markerFormatRule.Column = this.colMarker;
            markerFormatRule.Name = "formatMarker";
            markerRuleValue.Appearance.BackColor = System.Drawing.Color.FromArgb(0x19, 0x31, 0x52);
            markerRuleValue.Appearance.Options.UseBackColor = true;
            markerRuleValue.Condition = DevExpress.XtraEditors.FormatCondition.Equal;
            markerRuleValue.Value1 = true;
            markerFormatRule.Rule = markerRuleValue;
            highlightFormatRule.ApplyToRow = true;
            highlightFormatRule.Column = this.colHighlight;
            highlightFormatRule.Name = "formatHighlight";
            highlightRuleValue.Appearance.BackColor = System.Drawing.Color.Yellow;
            highlightRuleValue.Appearance.Options.UseBackColor = true;
            highlightRuleValue.Condition = DevExpress.XtraEditors.FormatCondition.Equal;
            highlightRuleValue.Value1 = true;
            highlightFormatRule.Rule = highlightRuleValue;
            this.dataTree.FormatRules.Add(markerFormatRule);
            this.dataTree.FormatRules.Add(highlightFormatRule);
            this.dataTree.Location = new System.Drawing.Point(0, 19);
            this.dataTree.MenuManager = this.barManager;
            this.dataTree.Name = "dataTree";
            this.dataTree.OptionsBehavior.Editable = false;
            this.dataTree.OptionsBehavior.ReadOnly = true;
            this.dataTree.OptionsCustomization.AllowFilter = false;
            this.dataTree.OptionsCustomization.AllowQuickHideColumns = false;
            this.dataTree.OptionsCustomization.AllowSort = false;
            this.dataTree.OptionsCustomization.AutoFocusCustomizationForm = DevExpress.Utils.DefaultBoolean.False;
            this.dataTree.OptionsCustomization.UseAdvancedCustomizationForm = DevExpress.Utils.DefaultBoolean.False;
            this.dataTree.OptionsMenu.EnableColumnMenu = false;
            this.dataTree.OptionsMenu.EnableFooterMenu = false;
            this.dataTree.OptionsMenu.ShowAutoFilterRowItem = false;
            this.dataTree.OptionsMenu.ShowExpandCollapseItems = false;
            this.dataTree.OptionsSelection.InvertSelection = true;
            this.dataTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemHypertextLabel});
            this.dataTree.Size = new System.Drawing.Size(450, 557);
            this.dataTree.TabIndex = 1;
            this.dataTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.OnFocusedNodeChanged);
            this.dataTree.CustomDrawNodeIndicator += new DevExpress.XtraTreeList.CustomDrawNodeIndicatorEventHandler(this.OnCustomDrawNodeIndicator);
            this.dataTree.CustomDrawNodeIndent += new DevExpress.XtraTreeList.CustomDrawNodeIndentEventHandler(this.OnCustomDrawNodeIndent);
            // 
            // colOperator
            // 
            this.colOperator.ColumnEdit = this.repositoryItemHypertextLabel;
            this.colOperator.Name = "colOperator";
            this.colOperator.Visible = true;
            this.colOperator.VisibleIndex = 0;
            // 
            // repositoryItemHypertextLabel
            // 
            this.repositoryItemHypertextLabel.Name = "repositoryItemHypertextLabel";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(3, 3);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(52, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Operators";
            // 
            // stateSplitContainer
            // 
            this.stateSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stateSplitContainer.Horizontal = false;
            this.stateSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.stateSplitContainer.Name = "stateSplitContainer";
            this.stateSplitContainer.Panel1.Controls.Add(this.nodeProfiler);
            this.stateSplitContainer.Panel1.Controls.Add(this.labelControl2);
            this.stateSplitContainer.Panel1.Text = "Panel1";
            this.stateSplitContainer.Panel2.Controls.Add(this.labelControl3);
            this.stateSplitContainer.Panel2.Text = "Panel2";
            this.stateSplitContainer.Size = new System.Drawing.Size(300, 576);
            this.stateSplitContainer.SplitterPosition = 300;
            this.stateSplitContainer.TabIndex = 0;
            // 
            // nodeProfiler
            // 
            this.nodeProfiler.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nodeProfiler.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colStateName,
            this.colStateValue});
            this.nodeProfiler.Location = new System.Drawing.Point(0, 19);
            this.nodeProfiler.MenuManager = this.barManager;
            this.nodeProfiler.Name = "nodeProfiler";
            this.nodeProfiler.OptionsBehavior.Editable = false;
            this.nodeProfiler.OptionsBehavior.ReadOnly = true;
            this.nodeProfiler.OptionsCustomization.AllowColumnMoving = false;
            this.nodeProfiler.OptionsCustomization.AllowFilter = false;
            this.nodeProfiler.OptionsCustomization.AllowSort = false;
            this.nodeProfiler.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.False;
            this.nodeProfiler.OptionsFilter.AllowFilterEditor = false;
            this.nodeProfiler.OptionsFilter.AllowMRUFilterList = false;
            this.nodeProfiler.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFullFocus;
            this.nodeProfiler.Size = new System.Drawing.Size(300, 281);
            this.nodeProfiler.TabIndex = 1;
            // 
            // colStateName
            // 
            this.colStateName.Caption = "Name";
            this.colStateName.FieldName = "colStateName";
            this.colStateName.Name = "colStateName";
            this.colStateName.Visible = true;
            this.colStateName.VisibleIndex = 0;
            // 
            // colStateValue
            // 
            this.colStateValue.Caption = "Value";
            this.colStateValue.FieldName = "colStateValue";
            this.colStateValue.Name = "colStateValue";
            this.colStateValue.Visible = true;
            this.colStateValue.VisibleIndex = 1;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(3, 3);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(76, 13);
            this.labelControl2.TabIndex = 0;
            this.labelControl2.Text = "Graphics state";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(3, 3);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(36, 13);
            this.labelControl3.TabIndex = 0;
            this.labelControl3.Text = "Details";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(3, 3);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(34, 13);
            this.labelControl4.TabIndex = 0;
            this.labelControl4.Text = "Output";
            // 
            // colMarker
            // 
            this.colMarker.Caption = "colMarker";
            this.colMarker.FieldName = "colMarker";
            this.colMarker.Name = "colMarker";
            this.colMarker.UnboundDataType = typeof(bool);
            // 
            // ViewSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainSplitContainer);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ViewSettings";
            this.Size = new System.Drawing.Size(1000, 600);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer.Panel1)).EndInit();
            this.mainSplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer.Panel2)).EndInit();
            this.mainSplitContainer.Panel2.ResumeLayout(false);
            this.mainSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitContainer)).EndInit();
            this.mainSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.contentSplitContainer.Panel1)).EndInit();
            this.contentSplitContainer.Panel1.ResumeLayout(false);
            this.contentSplitContainer.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contentSplitContainer.Panel2)).EndInit();
            this.contentSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.contentSplitContainer)).EndInit();
            this.contentSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHypertextLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stateSplitContainer.Panel1)).EndInit();
            this.stateSplitContainer.Panel1.ResumeLayout(false);
            this.stateSplitContainer.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stateSplitContainer.Panel2)).EndInit();
            this.stateSplitContainer.Panel2.ResumeLayout(false);
            this.stateSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stateSplitContainer)).EndInit();
            this.stateSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nodeProfiler)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar toolbar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem6;
        private DevExpress.XtraBars.BarButtonItem barButtonItem7;
        private DevExpress.XtraBars.BarCheckItem chkHighlight;
        private DevExpress.XtraEditors.SplitContainerControl mainSplitContainer;
        private DevExpress.XtraEditors.SplitContainerControl contentSplitContainer;
        private DevExpress.XtraEditors.SplitContainerControl stateSplitContainer;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraTreeList.TreeList dataTree;
        private DevExpress.XtraTreeList.TreeList nodeProfiler;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colOperator;
        private DevExpress.XtraEditors.Repository.RepositoryItemHypertextLabel repositoryItemHypertextLabel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colStateName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colStateValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colHighlight;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colMarker;
    }
}
