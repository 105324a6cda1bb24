/*
 * Shows the objects parsed from a byte buffer as a tree whose branches load when expanded.
 * ReplaceConnection parses the data, clears the tree and adds the top-level objects through
 * AddNode. AddNode picks each row's type text, value text, details and state image from the
 * object's runtime type or DeployProject kind, and stores the object in the node's Tag. Container
 * kinds are only marked as expandable. When the user expands one, inspectorTreeList_BeforeExpand
 * calls LoadChildNodes inside an unbound-load batch, which reads the Tag back and calls AddNode
 * for the container's elements.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Data;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace MivaFen.Inspector
{
  /// <summary>
  /// Displays parsed object nodes in a tree.
  /// </summary>
  public class ResourceLayout : DevExpress.XtraEditors.XtraUserControl
  {
    /// <summary>
    /// Initializes a new instance of ResourceLayout class.
    /// </summary>
    public ResourceLayout()
    {
      this.InitializeComponent();
      // The imageIndex values chosen in AddNode are positions in this shared image list, so they
      // must stay in step with its contents.
      this.inspectorTreeList.StateImageList = ControlDesigner.BuildDomain.BatchBuildDeployment;
    }

    internal void ReplaceConnection(byte[] data)
    {
      // The parser's result is not shown directly; only the list that OrderPackage fills from it
      // is turned into nodes.
      List<ConnectionSettings> parsed = RegistryEventArgs.AddProcess(data, PaneScopeAspectDesigner.HideSolution(2667047));
      List<MemoryContext> objects = new List<MemoryContext>();
      RegistryEventArgs.OrderPackage(parsed, objects);
      // Clearing first makes each call replace the displayed tree rather than append to it.
      this.inspectorTreeList.Nodes.Clear();
      // Top-level objects get a null parent, so they become root nodes; the loop's start index and
      // step come from constants.
      for (int i = PaneScopeAspectDesigner.HideSolution(2667051); i < objects.Count; i += PaneScopeAspectDesigner.HideSolution(2667055))
      {
        this.AddNode(null, objects[i]);
      }
    }

    private void AddNode(TreeListNode parentNode, MemoryContext item)
    {
      // This is the value for leaf kinds; only the container branches overwrite it.
      bool hasChildren = PaneScopeAspectDesigner.HideSolution(2667059) != 0;
      string details = "";
      string typeText = "";
      string suffix = "";
      // Kinds that do not overwrite valueText show the item's own text, with one substring
      // replaced.
      string valueText = item.ToString().Replace(
        ImageOptionsAspectDesigner.BuildDomain(31011), 
        ImageOptionsAspectDesigner.BuildDomain(1317));

      // Kinds with no case below, and Boolean, keep this image.
      int imageIndex = PaneScopeAspectDesigner.HideSolution(2667063);

      // The type test runs before the switch, so a table takes this branch whatever its
      // DeployProject says.
      ActivityTable table = item as ActivityTable;
      if (table != null)
      {
        // The suffix text depends on whether the count equals a fixed value.
        suffix = (table.Count == PaneScopeAspectDesigner.HideSolution(2667067) ? ImageOptionsAspectDesigner.BuildDomain(15828) : ImageOptionsAspectDesigner.BuildDomain(698531));
        // The table's kind is masked with a constant before being formatted alongside the count
        // and suffix.
        typeText = string.Format(ImageOptionsAspectDesigner.BuildDomain(698542), (int)(table.DeployProject) & PaneScopeAspectDesigner.HideSolution(2667071),
          table.Count, suffix);
        valueText = 
          ImageOptionsAspectDesigner.BuildDomain(698573);
        // No child nodes are created here; the flag only makes the tree offer expansion, and
        // LoadChildNodes adds the children on demand.
        hasChildren = PaneScopeAspectDesigner.HideSolution(2667075) != 0;
        imageIndex = PaneScopeAspectDesigner.HideSolution(2667079);
      }
      else
      {
        // Kinds not listed keep the defaults: empty type and details, the item's text and the
        // default image.
        switch (item.DeployProject)
        {
          case PluginConverter.PdfStamper:
            typeText = ImageOptionsAspectDesigner.BuildDomain(698584);
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667087);
            break;
          case PluginConverter.DictionaryCount:
            typeText = ImageOptionsAspectDesigner.BuildDomain(698605);
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667091);
            break;
          case PluginConverter.PDFCreator:
            typeText = ImageOptionsAspectDesigner.BuildDomain(698620);
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667095);
            break;
          case PluginConverter.Array:
            typeText = ImageOptionsAspectDesigner.BuildDomain(698641);
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667099);
            break;
          // Boolean rows show only the type text, because the value column is emptied.
          case PluginConverter.Boolean:
            typeText = ImageOptionsAspectDesigner.BuildDomain(187842);
            valueText = "";
            break;
          case PluginConverter.Real:
            // This case relies on a Real item being an AssemblyLayout, whose GenerateForm fills
            // the details column.
            AssemblyLayout layout = item as AssemblyLayout;
            typeText = ImageOptionsAspectDesigner.BuildDomain(698656);
            details = layout.GenerateForm;
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667103);
            break;
          case PluginConverter.Integer:
            typeText = ImageOptionsAspectDesigner.BuildDomain(698691);
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667107);
            break;
          case PluginConverter.TrueTypeFont:
            typeText = ImageOptionsAspectDesigner.BuildDomain(698716);
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667111);
            break;
          case PluginConverter.Rectangle:
            // Rectangle items are read as a DeploymentInvoker, and LoadChildNodes indexes into the
            // same type.
            DeploymentInvoker list = item as DeploymentInvoker;
            suffix = list.Count == PaneScopeAspectDesigner.HideSolution(2667115) ? ImageOptionsAspectDesigner.BuildDomain(15828) : ImageOptionsAspectDesigner.BuildDomain(698531);
            typeText = string.Format(ImageOptionsAspectDesigner.BuildDomain(698749), list.Count, suffix);
            valueText = ImageOptionsAspectDesigner.BuildDomain(698786
              );
            hasChildren = PaneScopeAspectDesigner.HideSolution(2667119) != 0;
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667123);
            break;
          case PluginConverter.Null:
            // Null items are read as an AddinType, with the same count-based suffix and expandable
            // flag as the other containers.
            AddinType map = item as AddinType;
            suffix = map.Count == PaneScopeAspectDesigner.HideSolution(2667127) ? ImageOptionsAspectDesigner.BuildDomain(15828) : ImageOptionsAspectDesigner.BuildDomain(698531);
            typeText = string.Format(ImageOptionsAspectDesigner.BuildDomain(698797), map.Count, suffix);
            valueText = ImageOptionsAspectDesigner.BuildDomain(698824
              );
            hasChildren = PaneScopeAspectDesigner.HideSolution(2667131) != 0;
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667135);
            break;
          case PluginConverter.SpecialColorSpace:
            typeText =
              ImageOptionsAspectDesigner.BuildDomain(698835);
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667139);
            break;
          case PluginConverter.RadioButtonList:
            typeText = ImageOptionsAspectDesigner.BuildDomain(698852);
            imageIndex = PaneScopeAspectDesigner.HideSolution(2667143);
            break;
        }
      }

      // The values are matched to columns by position, so typeText, valueText and details must
      // follow the column order added in InitializeComponent. The item goes into the node's Tag,
      // where LoadChildNodes reads it back.
      TreeListNode node = this.inspectorTreeList.AppendNode(new object[]
                                                          {
                                                            typeText,
                                                            valueText,
                                                            details
                                                          }, parentNode, item);

      node.StateImageIndex = imageIndex;
      // Setting this to true shows an expand button with no children present, which is what
      // triggers BeforeExpand.
      node.HasChildren = hasChildren;
    }

    private void LoadChildNodes(TreeListNode parentNode)
    {
      // Tag holds the object that AddNode attached to this node.
      MemoryContext item = parentNode.Tag as MemoryContext;
      ActivityTable table = item as ActivityTable;
      // The checks follow the same order as in AddNode, so the kinds AddNode flags as expandable
      // are the ones that get children here.
      if (table != null)
      {
        for (int i = PaneScopeAspectDesigner.HideSolution(2667163); i < table.Count; i += PaneScopeAspectDesigner.HideSolution(2667167))
        {
          this.AddNode(parentNode, table[i]);
        }
        return;
      }

      // Other kinds were never flagged as expandable and add nothing.
      switch (item.DeployProject)
      {
        case PluginConverter.Rectangle:
          DeploymentInvoker list = item as DeploymentInvoker;
          for (int i = PaneScopeAspectDesigner.HideSolution(2667179); i < list.Count; i += PaneScopeAspectDesigner.HideSolution(2667183))
          {
            this.AddNode(parentNode, list[i]);
          }
          break;
        case PluginConverter.Null:
          AddinType map = item as AddinType;
          for (int i = PaneScopeAspectDesigner.HideSolution(2667187); i < map.Count; i += PaneScopeAspectDesigner.HideSolution(2667191))
          {
            this.AddNode(parentNode, map[i]);
          }
          break;
      }
    }

    private void inspectorTreeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
    {
      // A node that already has child nodes returns early, so expanding it again does not append
      // its children a second time.
      if (e.Node.Nodes.Count > PaneScopeAspectDesigner.HideSolution(2667195))
      {
        return;
      }

      // The begin and end calls bracket all the AppendNode calls, so the tree updates once per
      // expansion instead of once per child.
      this.inspectorTreeList.BeginUnboundLoad();

      this.LoadChildNodes(e.Node);

      this.inspectorTreeList.EndUnboundLoad();
    }

    /// <summary>
    /// Releases resources used by this control.
    /// </summary>
    /// <param name="disposing">Specifies whether managed resources should be disposed.</param>
    protected override void Dispose(bool disposing)
    {
      // Components are disposed only on an explicit dispose. Child controls such as the tree list
      // are released by the base call.
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component code (Do not change or move).

    /// <summary>
    /// The BeforeExpand handler wired here is what drives on-demand loading. The order of the three
    /// columns fixes which value in AppendNode's array lands in which column.
    /// </summary>
    private void InitializeComponent()
    {
      this.inspectorTreeList = new DevExpress.XtraTreeList.TreeList();
      this.collectionStateTreeListColumn0 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      ((System.ComponentModel.ISupportInitialize)(this.inspectorTreeList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
      this.SuspendLayout();
      // 
      // inspectorTreeList
      // 
      this.inspectorTreeList.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Highlight;
      this.inspectorTreeList.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
      this.inspectorTreeList.Appearance.FocusedRow.Options.UseBackColor = PaneScopeAspectDesigner.HideSolution(2667203) != 0;
      this.inspectorTreeList.Appearance.FocusedRow.Options.UseForeColor = PaneScopeAspectDesigner.HideSolution(2667207) != 0;
      this.inspectorTreeList.Appearance.Row.Options.UseTextOptions = PaneScopeAspectDesigner.HideSolution(2667211) != 0;
      this.inspectorTreeList.Appearance.Row.TextOptions.WordWrap = ((DevExpress.Utils.WordWrap)(PaneScopeAspectDesigner.HideSolution(2667215)));
      this.inspectorTreeList.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Highlight;
      this.inspectorTreeList.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
      this.inspectorTreeList.Appearance.SelectedRow.Options.UseBackColor = PaneScopeAspectDesigner.HideSolution(2667219) != 0;
      this.inspectorTreeList.Appearance.SelectedRow.Options.UseForeColor = PaneScopeAspectDesigner.HideSolution(2667223) != 0;
      this.inspectorTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.collectionStateTreeListColumn0,
            this.treeListColumn1,
            this.treeListColumn2});
      this.inspectorTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.inspectorTreeList.Location = new System.Drawing.Point(PaneScopeAspectDesigner.HideSolution(2667247), PaneScopeAspectDesigner.HideSolution(2667251));
      this.inspectorTreeList.Name = ImageOptionsAspectDesigner.BuildDomain(698875);
      this.inspectorTreeList.OptionsView.AutoWidth = PaneScopeAspectDesigner.HideSolution(2667255) != 0;
      this.inspectorTreeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
      this.inspectorTreeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemTextEdit2});
      this.inspectorTreeList.Size = new System.Drawing.Size(PaneScopeAspectDesigner.HideSolution(2667283), PaneScopeAspectDesigner.HideSolution(2667287));
      this.inspectorTreeList.TabIndex = PaneScopeAspectDesigner.HideSolution(2667291);
      this.inspectorTreeList.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.inspectorTreeList_BeforeExpand);
      // 
      // collectionStateTreeListColumn0
      // 
      this.collectionStateTreeListColumn0.Caption = ImageOptionsAspectDesigner.BuildDomain(2176);
      this.collectionStateTreeListColumn0.FieldName = ImageOptionsAspectDesigner.BuildDomain(2176);
      this.collectionStateTreeListColumn0.Name = ImageOptionsAspectDesigner.BuildDomain(690978);
      this.collectionStateTreeListColumn0.OptionsColumn.AllowMove = PaneScopeAspectDesigner.HideSolution(2667295) != 0;
      this.collectionStateTreeListColumn0.OptionsColumn.AllowMoveToCustomizationForm = PaneScopeAspectDesigner.HideSolution(2667299) != 0;
      this.collectionStateTreeListColumn0.OptionsColumn.AllowSort = PaneScopeAspectDesigner.HideSolution(2667303) != 0;
      this.collectionStateTreeListColumn0.OptionsColumn.FixedWidth = PaneScopeAspectDesigner.HideSolution(2667307) != 0;
      this.collectionStateTreeListColumn0.OptionsColumn.ReadOnly = PaneScopeAspectDesigner.HideSolution(2667311) != 0;
      this.collectionStateTreeListColumn0.Visible = PaneScopeAspectDesigner.HideSolution(2667315) != 0;
      this.collectionStateTreeListColumn0.VisibleIndex = PaneScopeAspectDesigner.HideSolution(2667319);
      this.collectionStateTreeListColumn0.Width = PaneScopeAspectDesigner.HideSolution(2667323);
      // 
      // treeListColumn1
      // 
      this.treeListColumn1.Caption = ImageOptionsAspectDesigner.BuildDomain(186493);
      this.treeListColumn1.FieldName = ImageOptionsAspectDesigner.BuildDomain(690993);
      this.treeListColumn1.MinWidth = PaneScopeAspectDesigner.HideSolution(2667327);
      this.treeListColumn1.Name = ImageOptionsAspectDesigner.BuildDomain(690993);
      this.treeListColumn1.OptionsColumn.AllowMove = PaneScopeAspectDesigner.HideSolution(2667331) != 0;
      this.treeListColumn1.OptionsColumn.AllowMoveToCustomizationForm = PaneScopeAspectDesigner.HideSolution(2667335) != 0;
      this.treeListColumn1.OptionsColumn.AllowSort = PaneScopeAspectDesigner.HideSolution(2667339) != 0;
      this.treeListColumn1.OptionsColumn.FixedWidth = PaneScopeAspectDesigner.HideSolution(2667343) != 0;
      this.treeListColumn1.OptionsColumn.ReadOnly = PaneScopeAspectDesigner.HideSolution(2667347) != 0;
      this.treeListColumn1.OptionsColumn.ShowInCustomizationForm = PaneScopeAspectDesigner.HideSolution(2667351) != 0;
      this.treeListColumn1.OptionsFilter.AllowAutoFilter = PaneScopeAspectDesigner.HideSolution(2667355) != 0;
      this.treeListColumn1.OptionsFilter.AllowFilter = PaneScopeAspectDesigner.HideSolution(2667359) != 0;
      this.treeListColumn1.Visible = PaneScopeAspectDesigner.HideSolution(2667363) != 0;
      this.treeListColumn1.VisibleIndex = PaneScopeAspectDesigner.HideSolution(2667367);
      this.treeListColumn1.Width = PaneScopeAspectDesigner.HideSolution(2667371);
      // 
      // treeListColumn2
      // 
      this.treeListColumn2.Caption = ImageOptionsAspectDesigner.BuildDomain(698896);
      this.treeListColumn2.FieldName = ImageOptionsAspectDesigner.BuildDomain(698896);
      this.treeListColumn2.Name = ImageOptionsAspectDesigner.BuildDomain(698919);
      this.treeListColumn2.OptionsColumn.AllowMove = PaneScopeAspectDesigner.HideSolution(2667375) != 0;
      this.treeListColumn2.OptionsColumn.AllowMoveToCustomizationForm = PaneScopeAspectDesigner.HideSolution(2667379) != 0;
      this.treeListColumn2.OptionsColumn.AllowSort = PaneScopeAspectDesigner.HideSolution(2667383) != 0;
      this.treeListColumn2.OptionsColumn.FixedWidth = PaneScopeAspectDesigner.HideSolution(2667387) != 0;
      this.treeListColumn2.OptionsColumn.ReadOnly = PaneScopeAspectDesigner.HideSolution(2667391) != 0;
      this.treeListColumn2.OptionsFilter.AllowAutoFilter = PaneScopeAspectDesigner.HideSolution(2667395) != 0;
      this.treeListColumn2.OptionsFilter.AllowFilter = PaneScopeAspectDesigner.HideSolution(2667399) != 0;
      this.treeListColumn2.Visible = PaneScopeAspectDesigner.HideSolution(2667403) != 0;
      this.treeListColumn2.VisibleIndex = PaneScopeAspectDesigner.HideSolution(2667407);
      this.treeListColumn2.Width = PaneScopeAspectDesigner.HideSolution(2667411);
      // 
      // repositoryItemCheckEdit1
      // 
      this.repositoryItemCheckEdit1.AutoHeight = PaneScopeAspectDesigner.HideSolution(2667415) != 0;
      this.repositoryItemCheckEdit1.Name = ImageOptionsAspectDesigner.BuildDomain(691010);
      // 
      // repositoryItemTextEdit1
      // 
      this.repositoryItemTextEdit1.AutoHeight = PaneScopeAspectDesigner.HideSolution(2667419) != 0;
      this.repositoryItemTextEdit1.Name = ImageOptionsAspectDesigner.BuildDomain(691033);
      // 
      // repositoryItemSpinEdit1
      // 
      this.repositoryItemSpinEdit1.AutoHeight = PaneScopeAspectDesigner.HideSolution(2667423) != 0;
      this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.repositoryItemSpinEdit1.Name = ImageOptionsAspectDesigner.BuildDomain(691066);
      // 
      // repositoryItemTextEdit2
      // 
      this.repositoryItemTextEdit2.AutoHeight = PaneScopeAspectDesigner.HideSolution(2667439) != 0;
      this.repositoryItemTextEdit2.Name = ImageOptionsAspectDesigner.BuildDomain(691099);
      this.repositoryItemTextEdit2.ReadOnly = PaneScopeAspectDesigner.HideSolution(2667443) != 0;
      // 
      // InspectorTree
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(PaneScopeAspectDesigner.Publish(2667447), PaneScopeAspectDesigner.Publish(2667451));
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.inspectorTreeList);
      this.Name = ImageOptionsAspectDesigner.BuildDomain(698948);
      this.Size = new System.Drawing.Size(PaneScopeAspectDesigner.HideSolution(2667459), PaneScopeAspectDesigner.HideSolution(2667463));
      ((System.ComponentModel.ISupportInitialize)(this.inspectorTreeList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
      this.ResumeLayout(PaneScopeAspectDesigner.HideSolution(2667467) != 0);
    }

    // ReSharper disable NotAccessedField.Local
    private DevExpress.XtraTreeList.TreeList inspectorTreeList;
    /// <summary>
    /// This column receives typeText, the first value passed to AppendNode.
    /// </summary>
    private DevExpress.XtraTreeList.Columns.TreeListColumn collectionStateTreeListColumn0;
    /// <summary>
    /// This column receives valueText.
    /// </summary>
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
    /// <summary>
    /// This column receives details, filled only for Real items.
    /// </summary>
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
    // ReSharper restore NotAccessedField.Local
    #endregion

    private IContainer components = null;
  }
}
