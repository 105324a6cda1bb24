using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace MivaFen.Inspector
{
    public class RegistryInfo : XtraUserControl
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

        public RegistryInfo()
        {
            this.InitializeComponent();

            this.treeObjectStreams.StateImageList = InspectorProgram.MainForm.TestOutline;
        }

        internal AspectStack ReduceDialog
        {
            get { return this.currentObject; }
        }

        internal void JoinEmulator(AspectStack value, TreeListNode node)
        {
            this.currentNode = node;

            if (this.currentObject != value)
            {
                this.currentObject = value;
                LoadEntries();
            }
        }

        internal void CopyLine()
        {
            this.directoryXObjects.SetupPDFResourceDataStream();
        }

        private void LoadEntries()
        {
            this.treeObjectStreams.Nodes.Clear();

            if (this.currentObject != null)
            {
                foreach (string key in this.currentObject.PublishProcess)
                {
                    this.AddEntryNode(null, key, this.currentObject[key]);
                }

                WindowType document = this.currentObject as WindowType;

                if (document != null)
                {
                    this.splitControl.PanelVisibility = SplitPanelVisibility.Both;

                    this.directoryXObjects.DisposeGroup(document, this.currentNode);
                }
                else
                {
                    this.splitControl.PanelVisibility = SplitPanelVisibility.Panel1;
                }
            }
            else
            {
                this.splitControl.PanelVisibility = SplitPanelVisibility.Panel1;
            }
        }

        private void LoadChildNodes(TreeListNode parentNode)
        {
            OptionsConverter converter = parentNode.Tag as OptionsConverter;

            switch (converter.ShowServer)
            {
                case ProcessDesigner.managerInitialized:
                case ProcessDesigner.lastPropStore:
                    {
                        AspectStack stack = converter as AspectStack;

                        if (stack != null)
                        {
                            string message = string.Format(IconConverterContextEditor.NavigateXmlFile(683567), stack.DetachForm, stack.CleanAssistant);

                            parentNode = this.treeObjectStreams.AppendNode(new[] { message, IconConverterContextEditor.NavigateXmlFile(691135), "" }, parentNode, converter);
                            parentNode.HasChildren = true;
                            parentNode.StateImageIndex = (int)ProcessDesigner.managerInitialized;
                        }

                        AddinHelper addin = converter as AddinHelper;

                        foreach (string key in addin.PublishProcess)
                        {
                            this.AddEntryNode(parentNode, key, addin[key]);
                        }

                        break;
                    }
                case ProcessDesigner.childVariable:
                    {
                        string message = parentNode.GetDisplayText(this.columnTitle);

                        SolutionList component = converter as SolutionList;

                        for (int index = 0; index < component.OpenQueue; index++)
                        {
                            var text = message + string.Format(IconConverterContextEditor.NavigateXmlFile(683590), index);
                            this.AddEntryNode(parentNode, text, component[index]);
                        }
                        break;
                    }
            }
        }

        private void AddEntryNode(TreeListNode parentNode, string key, OptionsConverter value)
        {
            bool hasChildren = false;

            string valueDataTypeName = string.Empty;
            string valueString = value.ToString().Replace(IconConverterContextEditor.NavigateXmlFile(31324), IconConverterContextEditor.NavigateXmlFile(1317));
            int stateImageIndex = (int)ProcessDesigner.activeMessage;

            switch (value.ShowServer)
            {
                case ProcessDesigner.childVariable:
                    valueDataTypeName = IconConverterContextEditor.NavigateXmlFile(684354);
                    hasChildren = true;
                    stateImageIndex = (int)ProcessDesigner.childVariable;
                    break;
                case ProcessDesigner.managerInitialized:
                    {
                        AspectStack stack = value as AspectStack;
                        valueDataTypeName = IconConverterContextEditor.NavigateXmlFile(684407);
                        valueString = string.Format(IconConverterContextEditor.NavigateXmlFile(683614), stack.DetachForm, stack.CleanAssistant);
                        hasChildren = true;
                        stateImageIndex = (int)ProcessDesigner.managerInitialized;
                    }
                    break;
                case ProcessDesigner.lastPropStore:
                    valueDataTypeName = IconConverterContextEditor.NavigateXmlFile(684365);
                    hasChildren = true;
                    stateImageIndex = (int)ProcessDesigner.lastPropStore;
                    break;
                case ProcessDesigner.lockMap:
                    valueDataTypeName = IconConverterContextEditor.NavigateXmlFile(691142);
                    stateImageIndex = (int)ProcessDesigner.lockMap;
                    break;
                case ProcessDesigner.addressAvailable:
                    valueDataTypeName = IconConverterContextEditor.NavigateXmlFile(2036);
                    stateImageIndex = (int)ProcessDesigner.addressAvailable;
                    break;
                case ProcessDesigner.rootUri:
                    valueDataTypeName = IconConverterContextEditor.NavigateXmlFile(691151);
                    stateImageIndex = (int)ProcessDesigner.rootUri;
                    break;
                case ProcessDesigner.messageCollection:
                    valueDataTypeName = IconConverterContextEditor.NavigateXmlFile(691160);
                    stateImageIndex = (int)ProcessDesigner.messageCollection;
                    break;
                case ProcessDesigner.activeManager:
                    valueDataTypeName = IconConverterContextEditor.NavigateXmlFile(691173);
                    stateImageIndex = (int)ProcessDesigner.activeManager;
                    break;
            }

            var node = this.treeObjectStreams.AppendNode(new[] { key, valueDataTypeName, valueString }, parentNode, value);
            node.StateImageIndex = stateImageIndex;
            node.HasChildren = hasChildren;
        }

        private void TreeBeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (e.Node.Nodes.Count > 0)
            {
                return;
            }

            this.treeObjectStreams.BeginUnboundLoad();
            this.LoadChildNodes(e.Node);
            this.treeObjectStreams.EndUnboundLoad();
        }

        private void TreeCustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Column.FieldName == IconConverterContextEditor.NavigateXmlFile(186844))
            {
                OptionsConverter converter = e.Node.Tag as OptionsConverter;

                if (converter != null)
                {
                    switch (converter.ShowServer)
                    {
                        case ProcessDesigner.lockMap:
                            e.RepositoryItem = this.repositoryCheckEdit;
                            this.repositoryCheckEdit.ValueChecked = IconConverterContextEditor.NavigateXmlFile(33070);
                            this.repositoryCheckEdit.ValueUnchecked = IconConverterContextEditor.NavigateXmlFile(21705);
                            break;
                        case ProcessDesigner.messageCollection:
                            e.RepositoryItem = this.repositorySpinEdit;
                            break;
                        case ProcessDesigner.activeManager:
                        case ProcessDesigner.addressAvailable:
                            e.RepositoryItem = this.repositoryTextEdit;
                            break;
                        default:
                            e.RepositoryItem = this.repositoryReadOnlyTextEdit;
                            break;
                    }
                }
            }
        }

        private void TreeCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            OptionsConverter converter = e.Node.Tag as OptionsConverter;

            if (converter != null)
            {
                switch (converter.ShowServer)
                {
                    case ProcessDesigner.lockMap:
                        StubResolver stubResolver = converter as StubResolver;
                        stubResolver.AddMethod = e.Value.ToString() == IconConverterContextEditor.NavigateXmlFile(33070);
                        break;
                    case ProcessDesigner.messageCollection:
                        Component component = converter as Component;
                        component.AddMethod = (double)(decimal)e.Value;
                        break;
                    case ProcessDesigner.addressAvailable:
                        DriveLoader loader = converter as DriveLoader;

                        string name = (string)e.Value;

                        if (!name.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)))
                        {
                            name = IconConverterContextEditor.NavigateXmlFile(1671) + name;
                            e.Node.SetValue(this.columnValue, name);
                        }

                        loader.AddMethod = name;
                        break;
                    case ProcessDesigner.activeManager:
                        BuilderResolver builderResolver = converter as BuilderResolver;
                        builderResolver.AddMethod = (string)e.Value;
                        break;
                }

                TreeListNode node = e.Node.ParentNode;

                while (node != null)
                {
                    converter = node.Tag as OptionsConverter;

                    if (converter != null)
                    {
                        if (converter.ShowServer == ProcessDesigner.managerInitialized)
                        {
                            break;
                        }

                        string text = converter.ToString().Replace(IconConverterContextEditor.NavigateXmlFile(31324), IconConverterContextEditor.NavigateXmlFile(1317));

                        node.SetValue(this.columnValue, text);
                    }

                    node = node.ParentNode;
                }
            }
        }

        private void TreeValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            e.Valid = e.Value != null;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.treeObjectStreams = new DevExpress.XtraTreeList.TreeList();
            this.columnTitle = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.columnType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.columnValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositorySpinEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryReadOnlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.directoryXObjects = new MivaFen.Inspector.QueueType();
            ((System.ComponentModel.ISupportInitialize)(this.splitControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitControl.Panel1)).BeginInit();
            this.splitControl.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitControl.Panel2)).BeginInit();
            this.splitControl.Panel2.SuspendLayout();
            this.splitControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeObjectStreams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositorySpinEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryReadOnlyTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // splitControl
            // 
            this.splitControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitControl.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitControl.Horizontal = false;
            this.splitControl.Location = new System.Drawing.Point(0, 0);
            this.splitControl.Name = IconConverterContextEditor.NavigateXmlFile(691186);
            // 
            // splitControl.Panel1
            // 
            this.splitControl.Panel1.Controls.Add(this.treeObjectStreams);
            this.splitControl.Panel1.Text = IconConverterContextEditor.NavigateXmlFile(690499);
            // 
            // splitControl.Panel2
            // 
            this.splitControl.Panel2.Controls.Add(this.directoryXObjects);
            this.splitControl.Panel2.Text = IconConverterContextEditor.NavigateXmlFile(690512);
            this.splitControl.Size = new System.Drawing.Size(176, 335);
            this.splitControl.SplitterPosition = 45;
            this.splitControl.TabIndex = 0;
            this.splitControl.Text = IconConverterContextEditor.NavigateXmlFile(691193);
            // 
            // treeObjectStreams
            // 
            this.treeObjectStreams.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.treeObjectStreams.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.treeObjectStreams.Appearance.FocusedRow.Options.UseBackColor = true;
            this.treeObjectStreams.Appearance.FocusedRow.Options.UseForeColor = true;
            this.treeObjectStreams.Appearance.Row.Options.UseTextOptions = true;
            this.treeObjectStreams.Appearance.Row.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.treeObjectStreams.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Highlight;
            this.treeObjectStreams.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.treeObjectStreams.Appearance.SelectedRow.Options.UseBackColor = true;
            this.treeObjectStreams.Appearance.SelectedRow.Options.UseForeColor = true;
            this.treeObjectStreams.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.columnTitle,
            this.columnType,
            this.columnValue});
            this.treeObjectStreams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeObjectStreams.Location = new System.Drawing.Point(0, 0);
            this.treeObjectStreams.Name = IconConverterContextEditor.NavigateXmlFile(691238);
            this.treeObjectStreams.OptionsView.AutoWidth = false;
            this.treeObjectStreams.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
            this.treeObjectStreams.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryCheckEdit,
            this.repositoryTextEdit,
            this.repositorySpinEdit,
            this.repositoryReadOnlyTextEdit});
            this.treeObjectStreams.Size = new System.Drawing.Size(176, 305);
            this.treeObjectStreams.TabIndex = 0;
            this.treeObjectStreams.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.TreeCustomNodeCellEdit);
            this.treeObjectStreams.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.TreeBeforeExpand);
            this.treeObjectStreams.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.TreeValidatingEditor);
            this.treeObjectStreams.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.TreeCellValueChanged);
            // 
            // columnTitle
            // 
            this.columnTitle.Caption = IconConverterContextEditor.NavigateXmlFile(20008);
            this.columnTitle.FieldName = IconConverterContextEditor.NavigateXmlFile(688480);
            this.columnTitle.MinWidth = 100;
            this.columnTitle.Name = IconConverterContextEditor.NavigateXmlFile(688480);
            this.columnTitle.OptionsColumn.AllowMove = false;
            this.columnTitle.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.columnTitle.OptionsColumn.AllowSort = false;
            this.columnTitle.OptionsColumn.FixedWidth = true;
            this.columnTitle.OptionsColumn.ReadOnly = true;
            this.columnTitle.OptionsColumn.ShowInCustomizationForm = false;
            this.columnTitle.OptionsFilter.AllowAutoFilter = false;
            this.columnTitle.OptionsFilter.AllowFilter = false;
            this.columnTitle.Visible = true;
            this.columnTitle.VisibleIndex = 0;
            this.columnTitle.Width = 355;
            // 
            // columnType
            // 
            this.columnType.Caption = IconConverterContextEditor.NavigateXmlFile(2176);
            this.columnType.FieldName = IconConverterContextEditor.NavigateXmlFile(2176);
            this.columnType.Name = IconConverterContextEditor.NavigateXmlFile(691263);
            this.columnType.OptionsColumn.AllowMove = false;
            this.columnType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.columnType.OptionsColumn.AllowSort = false;
            this.columnType.OptionsColumn.FixedWidth = true;
            this.columnType.OptionsColumn.ReadOnly = true;
            this.columnType.Visible = true;
            this.columnType.VisibleIndex = 1;
            this.columnType.Width = 355;
            // 
            // columnValue
            // 
            this.columnValue.Caption = IconConverterContextEditor.NavigateXmlFile(186844);
            this.columnValue.FieldName = IconConverterContextEditor.NavigateXmlFile(186844);
            this.columnValue.Name = IconConverterContextEditor.NavigateXmlFile(691278);
            this.columnValue.OptionsColumn.AllowMove = false;
            this.columnValue.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.columnValue.OptionsColumn.AllowSort = false;
            this.columnValue.OptionsColumn.FixedWidth = true;
            this.columnValue.OptionsFilter.AllowAutoFilter = false;
            this.columnValue.OptionsFilter.AllowFilter = false;
            this.columnValue.Visible = true;
            this.columnValue.VisibleIndex = 2;
            this.columnValue.Width = 340;
            // 
            // repositoryCheckEdit
            // 
            this.repositoryCheckEdit.AutoHeight = false;
            this.repositoryCheckEdit.Name = IconConverterContextEditor.NavigateXmlFile(691295);
            // 
            // repositoryTextEdit
            // 
            this.repositoryTextEdit.AutoHeight = false;
            this.repositoryTextEdit.Name = IconConverterContextEditor.NavigateXmlFile(691318);
            // 
            // repositorySpinEdit
            // 
            this.repositorySpinEdit.AutoHeight = false;
            this.repositorySpinEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositorySpinEdit.Name = IconConverterContextEditor.NavigateXmlFile(691351);
            // 
            // repositoryReadOnlyTextEdit
            // 
            this.repositoryReadOnlyTextEdit.AutoHeight = false;
            this.repositoryReadOnlyTextEdit.Name = IconConverterContextEditor.NavigateXmlFile(691384);
            this.repositoryReadOnlyTextEdit.ReadOnly = true;
            // 
            // directoryXObjects
            // 
            this.directoryXObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.directoryXObjects.Location = new System.Drawing.Point(0, 0);
            this.directoryXObjects.Name = IconConverterContextEditor.NavigateXmlFile(691421);
            this.directoryXObjects.Size = new System.Drawing.Size(176, 282);
            this.directoryXObjects.TabIndex = 0;
            // 
            // RegistryInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitControl);
            this.Name = IconConverterContextEditor.NavigateXmlFile(691448);
            this.Size = new System.Drawing.Size(176, 335);
            ((System.ComponentModel.ISupportInitialize)(this.splitControl.Panel1)).EndInit();
            this.splitControl.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitControl.Panel2)).EndInit();
            this.splitControl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitControl)).EndInit();
            this.splitControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeObjectStreams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositorySpinEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryReadOnlyTextEdit)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private TreeListNode currentNode;
        private AspectStack currentObject;

        private SplitContainerControl splitControl;
        private TreeList treeObjectStreams;
        private MivaFen.Inspector.QueueType directoryXObjects;

        private TreeListColumn columnTitle;
        private TreeListColumn columnType;
        private TreeListColumn columnValue;

        private RepositoryItemCheckEdit repositoryCheckEdit;
        private RepositoryItemTextEdit repositoryTextEdit;
        private RepositoryItemSpinEdit repositorySpinEdit;
        private RepositoryItemTextEdit repositoryReadOnlyTextEdit;
    }
}
