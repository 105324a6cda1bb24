namespace MivaFen.Inspector
{
    public partial class BookmarkInvoker : DevExpress.XtraEditors.XtraUserControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookmarkInvoker));
            this.childVariable = new DevExpress.XtraBars.BarManager(this.components);
            this.messageCollection = new DevExpress.XtraBars.Bar();
            this.currentName = new DevExpress.XtraBars.BarButtonItem();
            this.activeManager = new DevExpress.XtraBars.BarDockControl();
            this.addressAvailable = new DevExpress.XtraBars.BarDockControl();
            this.lockMap = new DevExpress.XtraBars.BarDockControl();
            this.rootUri = new DevExpress.XtraBars.BarDockControl();
            this.categoryEnabled = new DevExpress.XtraEditors.SplitContainerControl();
            this.objectTree = new DevExpress.XtraTreeList.TreeList();
            this.logHeader = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.managerEnabled = new System.Windows.Forms.Label();
            this.detailTree = new DevExpress.XtraTreeList.TreeList();
            this.dataHeader = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.categorySet = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.nextWrapper = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
            this.idAvailable = new DevExpress.Utils.SharedImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.childVariable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.categoryEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.categoryEnabled.Panel1)).BeginInit();
            this.categoryEnabled.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.categoryEnabled.Panel2)).BeginInit();
            this.categoryEnabled.Panel2.SuspendLayout();
            this.categoryEnabled.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.objectTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextWrapper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.idAvailable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.idAvailable.ImageSource)).BeginInit();
            this.SuspendLayout();
            // 
            // childVariable
            // 
            this.childVariable.AllowCustomization = false;
            this.childVariable.AllowQuickCustomization = false;
            this.childVariable.AllowShowToolbarsPopup = false;
            this.childVariable.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.messageCollection});
            this.childVariable.DockControls.Add(this.activeManager);
            this.childVariable.DockControls.Add(this.addressAvailable);
            this.childVariable.DockControls.Add(this.lockMap);
            this.childVariable.DockControls.Add(this.rootUri);
            this.childVariable.Form = this;
            this.childVariable.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.currentName});
            this.childVariable.MaxItemId = 1;
            // 
            // messageCollection
            // 
            this.messageCollection.BarName = "Tools";
            this.messageCollection.DockCol = 0;
            this.messageCollection.DockRow = 0;
            this.messageCollection.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.messageCollection.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.currentName)});
            this.messageCollection.OptionsBar.AllowQuickCustomization = false;
            this.messageCollection.Text = "Tools";
            // 
            // currentName
            // 
            this.currentName.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.currentName.Caption = "BarButtonItem1";
            this.currentName.Id = 0;
            this.currentName.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("TransactionCollector.SvgImage")));
            this.currentName.Name = "currentName";
            this.currentName.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.OnShowAllChanged);
            // 
            // activeManager
            // 
            this.activeManager.CausesValidation = false;
            this.activeManager.Dock = System.Windows.Forms.DockStyle.Top;
            this.activeManager.Location = new System.Drawing.Point(0, 0);
            this.activeManager.Manager = this.childVariable;
            this.activeManager.Size = new System.Drawing.Size(899, 23);
            // 
            // addressAvailable
            // 
            this.addressAvailable.CausesValidation = false;
            this.addressAvailable.Dock = System.Windows.Forms.DockStyle.Left;
            this.addressAvailable.Location = new System.Drawing.Point(0, 23);
            this.addressAvailable.Manager = this.childVariable;
            this.addressAvailable.Size = new System.Drawing.Size(0, 347);
            // 
            // lockMap
            // 
            this.lockMap.CausesValidation = false;
            this.lockMap.Dock = System.Windows.Forms.DockStyle.Right;
            this.lockMap.Location = new System.Drawing.Point(899, 23);
            this.lockMap.Manager = this.childVariable;
            this.lockMap.Size = new System.Drawing.Size(0, 347);
            // 
            // rootUri
            // 
            this.rootUri.CausesValidation = false;
            this.rootUri.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.rootUri.Location = new System.Drawing.Point(0, 370);
            this.rootUri.Manager = this.childVariable;
            this.rootUri.Size = new System.Drawing.Size(899, 0);
            // 
            // categoryEnabled
            // 
            this.categoryEnabled.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoryEnabled.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.categoryEnabled.Horizontal = false;
            this.categoryEnabled.Location = new System.Drawing.Point(0, 23);
            this.categoryEnabled.Name = "categoryEnabled";
            // 
            // categoryEnabled.Panel1
            // 
            this.categoryEnabled.Panel1.Controls.Add(this.objectTree);
            this.categoryEnabled.Panel1.Text = "Panel1";
            // 
            // categoryEnabled.Panel2
            // 
            this.categoryEnabled.Panel2.Controls.Add(this.managerEnabled);
            this.categoryEnabled.Panel2.Controls.Add(this.detailTree);
            this.categoryEnabled.Panel2.Text = "Panel2";
            this.categoryEnabled.Size = new System.Drawing.Size(899, 347);
            this.categoryEnabled.SplitterPosition = 281;
            this.categoryEnabled.TabIndex = 4;
            // 
            // treeList1
            // 
            this.objectTree.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.objectTree.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.objectTree.Appearance.FocusedRow.Options.UseBackColor = true;
            this.objectTree.Appearance.FocusedRow.Options.UseForeColor = true;
            this.objectTree.Appearance.Row.Options.UseTextOptions = true;
            this.objectTree.Appearance.Row.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.objectTree.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.objectTree.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.objectTree.Appearance.SelectedRow.Options.UseBackColor = true;
            this.objectTree.Appearance.SelectedRow.Options.UseForeColor = true;
            this.objectTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.logHeader});
            this.objectTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectTree.FixedLineWidth = 3;
            this.objectTree.HorzScrollStep = 100;
            this.objectTree.Location = new System.Drawing.Point(0, 0);
            this.objectTree.Margin = new System.Windows.Forms.Padding(2);
            this.objectTree.MinWidth = 30;
            this.objectTree.Name = "treeList1";
            this.objectTree.OptionsCustomization.AllowColumnMoving = false;
            this.objectTree.OptionsCustomization.AllowSort = false;
            this.objectTree.OptionsFilter.AllowFilterEditor = false;
            this.objectTree.OptionsLayout.AddNewColumns = false;
            this.objectTree.OptionsMenu.ShowAddNodeItems = DevExpress.Utils.DefaultBoolean.False;
            this.objectTree.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.objectTree.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
            this.objectTree.OptionsView.ShowIndicator = false;
            this.objectTree.Size = new System.Drawing.Size(281, 347);
            this.objectTree.StateImageList = this.idAvailable;
            this.objectTree.TabIndex = 1;
            this.objectTree.TreeLevelWidth = 21;
            this.objectTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.OnObjectFocusChanged);
            // 
            // logHeader
            // 
            this.logHeader.Caption = "Message Name";
            this.logHeader.FieldName = "Key";
            this.logHeader.MinWidth = 80;
            this.logHeader.Name = "Key";
            this.logHeader.OptionsColumn.AllowEdit = false;
            this.logHeader.OptionsColumn.AllowMove = false;
            this.logHeader.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.logHeader.OptionsColumn.AllowSort = false;
            this.logHeader.OptionsColumn.ReadOnly = true;
            this.logHeader.OptionsColumn.ShowInCustomizationForm = false;
            this.logHeader.Visible = true;
            this.logHeader.VisibleIndex = 0;
            this.logHeader.Width = 281;
            // 
            // managerEnabled
            // 
            this.managerEnabled.AutoSize = true;
            this.managerEnabled.Location = new System.Drawing.Point(32, 80);
            this.managerEnabled.Name = "servicesLabel";
            this.managerEnabled.Size = new System.Drawing.Size(86, 13);
            this.managerEnabled.TabIndex = 0;
            this.managerEnabled.Text = "Message Details";
            // 
            // treeList2
            // 
            this.detailTree.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.detailTree.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.detailTree.Appearance.FocusedRow.Options.UseBackColor = true;
            this.detailTree.Appearance.FocusedRow.Options.UseForeColor = true;
            this.detailTree.Appearance.Row.Options.UseTextOptions = true;
            this.detailTree.Appearance.Row.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.detailTree.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.detailTree.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.detailTree.Appearance.SelectedRow.Options.UseBackColor = true;
            this.detailTree.Appearance.SelectedRow.Options.UseForeColor = true;
            this.detailTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.detailTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.dataHeader,
            this.categorySet});
            this.detailTree.FixedLineWidth = 3;
            this.detailTree.HorzScrollStep = 100;
            this.detailTree.Location = new System.Drawing.Point(0, 95);
            this.detailTree.Margin = new System.Windows.Forms.Padding(2);
            this.detailTree.MinWidth = 30;
            this.detailTree.Name = "treeList2";
            this.detailTree.OptionsBehavior.ReadOnly = true;
            this.detailTree.OptionsCustomization.AllowColumnMoving = false;
            this.detailTree.OptionsCustomization.AllowQuickHideColumns = false;
            this.detailTree.OptionsMenu.EnableColumnMenu = false;
            this.detailTree.OptionsMenu.EnableFooterMenu = false;
            this.detailTree.OptionsMenu.ShowAutoFilterRowItem = false;
            this.detailTree.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.detailTree.OptionsView.AutoWidth = false;
            this.detailTree.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
            this.detailTree.OptionsView.ShowIndicator = false;
            this.detailTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.nextWrapper});
            this.detailTree.Size = new System.Drawing.Size(614, 252);
            this.detailTree.TabIndex = 2;
            this.detailTree.TreeLevelWidth = 21;
            this.detailTree.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.OnDetailCellEdit);
            this.detailTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.OnDetailFocusChanged);
            // 
            // dataHeader
            // 
            this.dataHeader.Caption = "Message Value";
            this.dataHeader.FieldName = "Value";
            this.dataHeader.MinWidth = 82;
            this.dataHeader.Name = "Value";
            this.dataHeader.OptionsColumn.AllowEdit = false;
            this.dataHeader.OptionsColumn.AllowMove = false;
            this.dataHeader.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.dataHeader.OptionsColumn.AllowSort = false;
            this.dataHeader.OptionsColumn.FixedWidth = true;
            this.dataHeader.OptionsColumn.ReadOnly = true;
            this.dataHeader.OptionsColumn.ShowInCustomizationForm = false;
            this.dataHeader.Visible = true;
            this.dataHeader.VisibleIndex = 0;
            this.dataHeader.Width = 450;
            // 
            // categorySet
            // 
            this.categorySet.Caption = "Format";
            this.categorySet.FieldName = "Type";
            this.categorySet.MinWidth = 80;
            this.categorySet.Name = "Type";
            this.categorySet.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.categorySet.OptionsColumn.AllowSort = false;
            this.categorySet.OptionsColumn.ShowInCustomizationForm = false;
            this.categorySet.OptionsColumn.ShowInExpressionEditor = false;
            this.categorySet.Visible = true;
            this.categorySet.VisibleIndex = 1;
            this.categorySet.Width = 97;
            // 
            // repositoryItemHyperLinkEdit2
            // 
            this.nextWrapper.AutoHeight = false;
            this.nextWrapper.Name = "repositoryItemHyperLinkEdit2";
            this.nextWrapper.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.OnDetailLinkOpen);
            // 
            // idAvailable
            // 
            this.idAvailable.ImageSource.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("TransactionLookup.ImageList")));
            this.idAvailable.ImageSource.Images.SetKeyName(0, "Abc");
            this.idAvailable.ImageSource.Images.SetKeyName(1, "Numeric");
            this.idAvailable.ImageSource.Images.SetKeyName(2, "Short");
            this.idAvailable.ImageSource.Images.SetKeyName(3, "Long");
            this.idAvailable.ImageSource.Images.SetKeyName(4, "Float");
            this.idAvailable.ImageSource.Images.SetKeyName(5, "Double");
            this.idAvailable.ImageSource.Images.SetKeyName(6, "Guid");
            this.idAvailable.ImageSource.Images.SetKeyName(7, "Decimal");
            this.idAvailable.ImageSource.Images.SetKeyName(8, "DateTime");
            this.idAvailable.ImageSource.Images.SetKeyName(9, "Char");
            this.idAvailable.ImageSource.Images.SetKeyName(10, "Byte");
            this.idAvailable.ImageSource.Images.SetKeyName(11, "Unsigned");
            this.idAvailable.ImageSource.Images.SetKeyName(12, "UnsignedShort");
            this.idAvailable.ImageSource.Images.SetKeyName(13, "UnsignedLong");
            this.idAvailable.ImageSource.Images.SetKeyName(14, "SignedByte");
            this.idAvailable.ImageSource.Images.SetKeyName(15, "Boolean");
            this.idAvailable.ImageSource.Images.SetKeyName(16, "Enum");
            this.idAvailable.ImageSource.Images.SetKeyName(17, "Object");
            this.idAvailable.ImageSource.Images.SetKeyName(18, "Error");
            this.idAvailable.ImageSource.Images.SetKeyName(19, "Class");
            this.idAvailable.ImageSource.Images.SetKeyName(20, "BeginArray");
            this.idAvailable.ImageSource.Images.SetKeyName(21, "EndArray");
            this.idAvailable.ImageSource.Images.SetKeyName(22, "NullValue");
            this.idAvailable.ImageSource.Images.SetKeyName(23, "BeginObject");
            this.idAvailable.ImageSource.Images.SetKeyName(24, "EndObject");
            this.idAvailable.ImageSource.Images.SetKeyName(25, "Image25");
            this.idAvailable.ImageSource.Images.SetKeyName(26, "Image26");
            this.idAvailable.ImageSource.Images.SetKeyName(27, "Image27");
            this.idAvailable.ImageSource.Images.SetKeyName(28, "Image28");
            this.idAvailable.ParentControl = this;
            // 
            // BookmarkInvoker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.categoryEnabled);
            this.Controls.Add(this.lockMap);
            this.Controls.Add(this.rootUri);
            this.Controls.Add(this.addressAvailable);
            this.Controls.Add(this.activeManager);
            this.Name = "NativeLog";
            this.Size = new System.Drawing.Size(899, 370);
            ((System.ComponentModel.ISupportInitialize)(this.childVariable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.categoryEnabled.Panel1)).EndInit();
            this.categoryEnabled.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.categoryEnabled.Panel2)).EndInit();
            this.categoryEnabled.Panel2.ResumeLayout(false);
            this.categoryEnabled.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.categoryEnabled)).EndInit();
            this.categoryEnabled.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.objectTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextWrapper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.idAvailable.ImageSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.idAvailable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    
        private DevExpress.XtraBars.BarDockControl activeManager;
        private DevExpress.XtraBars.BarDockControl addressAvailable;
        private DevExpress.XtraEditors.SplitContainerControl categoryEnabled;
        private DevExpress.XtraTreeList.Columns.TreeListColumn categorySet;
        private DevExpress.XtraTreeList.TreeList objectTree;
        private DevExpress.XtraBars.BarManager childVariable;
        private DevExpress.XtraBars.BarButtonItem currentName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn dataHeader;
        private DevExpress.Utils.SharedImageCollection idAvailable;
        private System.ComponentModel.Container components;
        private DevExpress.XtraBars.BarDockControl lockMap;
        private DevExpress.XtraTreeList.Columns.TreeListColumn logHeader;
        private System.Windows.Forms.Label managerEnabled;
        private DevExpress.XtraBars.Bar messageCollection;
        private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit nextWrapper;
        private DevExpress.XtraBars.BarDockControl rootUri;
        private DevExpress.XtraTreeList.TreeList detailTree;
    }
}
