/*
 * Shows a modal dialog where the user picks an object from a tree that loads its children on
 * demand and, depending on a format character, enters a value. The caller first calls ChangeDomain
 * to set the captions, the format and the type combo, then ResolveImage to seed the tree with a
 * DialogProvider root. Expanding a node fires SelectIcon, which builds the children either
 * directly or through ExtractStub, AttachCommand and FormatTeltanex. Focusing a node updates the
 * OK button and _SelectedObject. OK checks the value and closes with DialogResult.OK, after which
 * QuoteComponent returns an option built from the value together with the selected object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;

namespace MivaFen.Inspector
{
	public class ControlTable
		: DevExpress.XtraEditors.XtraForm
		, ReferenceEventArgs
	{
		/// <summary>
		/// Format character set by ChangeDomain. 'n' makes the value read-only and skips the
		/// empty-value check on OK. 'v' pre-fills the value and makes QuoteComponent fill its first
		/// slot.
		/// </summary>
		private char Fmt;
		/// <summary>
		/// Data of the most recently focused tagged node, cast to AddinHelper. QuoteComponent
		/// returns it as its second entry, and it stays null until such a node is focused.
		/// </summary>
		private AddinHelper _SelectedObject;
		/// <summary>
		/// Designer component container; Dispose releases it when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl _CaptionLabel;
		private DevExpress.XtraEditors.LabelControl _ValueLabel;
		private DevExpress.XtraEditors.LabelControl _TypeLabel;
		private DevExpress.XtraEditors.TextEdit _ValueEdit;
		private DevExpress.XtraEditors.SimpleButton _OkButton;
		private DevExpress.XtraEditors.SimpleButton _CancelButton;
		private DevExpress.XtraEditors.ImageComboBoxEdit _TypeCombo;
		/// <summary>
		/// Each node carries its source object in Tag, and SelectIcon and LoadCommand decide their
		/// behaviour by the tag's type.
		/// </summary>
		private DevExpress.XtraTreeList.TreeList WHtreeList;
		/// <summary>
		/// The only column; ShowColumns is false, so it has no header. ExtractStub reads its
		/// display text for type-2 tags.
		/// </summary>
		private DevExpress.XtraTreeList.Columns.TreeListColumn WHtreeListColumn0;

		/// <summary>
		/// Only builds the controls. Captions, format, combo item and tree contents are supplied by
		/// ChangeDomain and ResolveImage.
		/// </summary>
		public
		ControlTable()
			: base()
		{
			ClearResource();
		}

		/// <summary>
		/// Each call adds one more item to the type combo, and SelectedIndex is then reset to 0 so
		/// the read-only combo shows the first item.
		/// </summary>
		internal
		void ChangeDomain(string initContext, string strInitCaption, char Fmt, DevExpress.Utils.SharedImageCollection imageCollection)
		{
			Text = initContext;
			this.Fmt = Fmt;
			_CaptionLabel.Text = strInitCaption;
			// With 'n' the user cannot type a value, which is why CleanComponent does not require
			// one.
			_ValueEdit.ReadOnly = Fmt == 'n';
			if (Fmt == 'v')
			{
				_ValueEdit.Text = IconConverterContextEditor.NavigateXmlFile(706150);
			}

			// The added item uses image index 0 of this shared collection.
			_TypeCombo.Properties.SmallImages = imageCollection;
			int iParserImw = _TypeCombo.Properties.Items.Add(IconConverterContextEditor.NavigateXmlFile(684407), IconConverterContextEditor.NavigateXmlFile(684444), 0);
			_TypeCombo.SelectedIndex = 0;
		}

		/// <summary>
		/// Clears the tree and adds a single root whose Tag is rootObject. The first expansion of
		/// that root therefore takes the DialogProvider branch of SelectIcon.
		/// </summary>
		internal
		void ResolveImage(DialogProvider rootObject, string strRootText, DevExpress.Utils.SharedImageCollection imageCollection)
		{
			WHtreeList.StateImageList = imageCollection;
			WHtreeList.Nodes.Clear();
			TreeListNode rootNode = WHtreeList.AppendNode(new object[]
			{
				strRootText
			}, null, rootObject);
			rootNode.StateImageIndex = PaneManagerContextEditor.SaveLine(2670404);
			// Marks the root as expandable before it has any child nodes; expanding it raises
			// BeforeExpand, which creates them.
			rootNode.HasChildren = true;
			// Expanding the root here runs SelectIcon, so rootNode.Nodes already holds the new
			// children when the loop reads Nodes.Count. The loop then expands each child the same
			// way.
			rootNode.Expand(PaneManagerContextEditor.SaveLine(2670412) != 0);
			for (int i = 0; i < rootNode.Nodes.Count; i++)
			{
				rootNode.Nodes[i].Expand(PaneManagerContextEditor.SaveLine(2670420) != 0);
			}

		}

		/// <summary>
		/// An editable value that is empty or only whitespace keeps the dialog open. Otherwise DialogResult
		/// OK closes the modal dialog.
		/// </summary>
		private
		void CleanComponent(object sender, System.EventArgs e)
		{
			// A value that is empty after trimming, such as "   ", is rejected unless Fmt is 'n'.
			if (Fmt != 'n' && _ValueEdit.Text.Trim() == "")
			{
				// Only shows a message. DialogResult stays unset, so the form remains open for the
				// user to correct the value.
				DialogResult drixResult = DevExpress.XtraEditors.XtraMessageBox.Show(IconConverterContextEditor.NavigateXmlFile(706155), IconConverterContextEditor.NavigateXmlFile(684979), MessageBoxButtons.OK);
			}

			else
			{
				// Setting DialogResult on a modal form closes it. The OK button sets it here
				// rather than through its own DialogResult property, so that the check above can
				// keep the dialog open.
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Always returns two slots. Slot 0 is null unless Fmt is 'v', and slot 1 is null if no
		/// tagged node was focused or the focused node's data was not an AddinHelper.
		/// </summary>
		public
		OptionsConverter[] QuoteComponent()
		{
			OptionsConverter[] arrOptions = new OptionsConverter[2];
			if (Fmt == 'v')
			{
				// The first option's text is a fixed prefix followed by the user's value exactly
				// as typed.
				arrOptions[0] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + _ValueEdit.Text);
			}

			arrOptions[1] = _SelectedObject;
			return arrOptions;
		}

		/// <summary>
		/// BeforeExpand handler that fills a node's children the first time it is expanded.
		/// </summary>
		private
		void SelectIcon(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e)
		{
			TreeListNode xniParent = e.Node;
			// A node that already has children has been loaded before, so returning here keeps its
			// children from being added a second time.
			if (xniParent.Nodes.Count > 0)
			{
				return;
			}

			// A top-level named node whose AddinHelper reports PublishBookmark 0 gets no children
			// at all.
			NamedNodeTag nsNode = xniParent.Tag as NamedNodeTag;
			if (nsNode != null && nsNode.Owner == null)
			{
				AddinHelper spLoader = nsNode.Data as AddinHelper;
				if (spLoader.PublishBookmark == 0)
				{
					return;
				}

			}

			// Node additions are bracketed by BeginUnboundLoad and EndUnboundLoad so the tree
			// updates once for the whole batch.
			WHtreeList.BeginUnboundLoad();
			// A DialogProvider node gets up to three fixed leaf children, one for each non-null
			// member. The first two use image 4 and the third uses image 5.
			DialogProvider pNode = xniParent.Tag as DialogProvider;
			if (pNode != null)
			{
				if (pNode.BuildBitmap != null)
				{
					string strText = System.String.Format(IconConverterContextEditor.NavigateXmlFile(684073), pNode.BuildBitmap.DetachForm, pNode.BuildBitmap.CleanAssistant);
					TreeListNode newNode = WHtreeList.AppendNode(new object[]
					{
						strText
					}, xniParent, new NamedNodeTag(null, pNode.BuildBitmap, null));
					newNode.StateImageIndex = 4;
					newNode.HasChildren = false;
				}

				if (pNode.CloneMenuItem != null)
				{
					string strText = System.String.Format(IconConverterContextEditor.NavigateXmlFile(684104), pNode.CloneMenuItem.DetachForm, pNode.CloneMenuItem.CleanAssistant);
					TreeListNode newNode = WHtreeList.AppendNode(new object[]
					{
						strText
					}, xniParent, new NamedNodeTag(null, pNode.CloneMenuItem, null));
					newNode.StateImageIndex = 4;
					newNode.HasChildren = false;
				}

				if (pNode.DetachRegistry != null)
				{
					TreeListNode newNode = WHtreeList.AppendNode(new object[]
					{
						IconConverterContextEditor.NavigateXmlFile(495908)
					}, xniParent, new NamedNodeTag(null, pNode.DetachRegistry, null));
					newNode.StateImageIndex = 5;
					newNode.HasChildren = false;
				}

			}

			else
			{
				// Every node whose tag is not a DialogProvider is expanded through ExtractStub.
				ExtractStub(e.Node);
			}

			WHtreeList.EndUnboundLoad();
		}

		/// <summary>
		/// AfterExpand handler that refits the column width to the nodes that have just become
		/// visible.
		/// </summary>
		private
		void SaveDevice(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
		{
			WHtreeList.BestFitColumns();
		}

		private
		void ExtractStub(DevExpress.XtraTreeList.Nodes.TreeListNode node)
		{
			// The tag must be an ObjectNodeTag; any other non-DialogProvider tag throws on the
			// next line.
			ObjectNodeTag gnsNode = node.Tag as ObjectNodeTag;
			// When the tag's Data is an AspectStack, a labelled intermediate node is inserted and
			// node is rebound to it. All children built below are then attached under that new
			// node instead of the expanded one.
			AspectStack ldLink = gnsNode.Data as AspectStack;
			string v;
			if (ldLink != null)
			{
				v = System.String.Format(IconConverterContextEditor.NavigateXmlFile(683567), ldLink.DetachForm, ldLink.CleanAssistant);
				node = node.TreeList.AppendNode(new object[]
				{
					v
				}, node, new NamedNodeTag(null, ldLink, null));
				node.HasChildren = true;
				node.StateImageIndex = 4;
			}

			// Type 1 and type 2 differ only in how the base text of indexed children is obtained.
			// Tags of other types add no children here.
			switch (gnsNode.Type)
			{
				case '\x0001':
				{
					// A tag of type 1 is cast to NamedNodeTag so that its Key can serve as the
					// base text.
					NamedNodeTag spLink = (NamedNodeTag)gnsNode;
					// For a SolutionList, one IndexedNodeTag child is added per element
					// 0..OpenQueue-1, with text = base text + formatted index. For example,
					// OpenQueue 3 gives children for indices 0, 1 and 2.
					if (gnsNode.Data.ShowServer == ProcessDesigner.childVariable)
					{
						string gv = spLink.Key.ToString();
						SolutionList pvLoader = gnsNode.Data as SolutionList;
						for (int i = 0; i < pvLoader.OpenQueue; i++)
						{
							string c = gv + System.String.Format(IconConverterContextEditor.NavigateXmlFile(683590), i);
							AttachCommand(node, c, new IndexedNodeTag(pvLoader, pvLoader[i], i));
						}

					}

					else
					{
						// Otherwise the data is treated as an AddinHelper, and one NamedNodeTag
						// child is added per name in PublishProcess, in array order.
						AddinHelper uspLoader = gnsNode.Data as AddinHelper;
						string[] nnString = uspLoader.PublishProcess;
						foreach (string qString in nnString)
						{
							AttachCommand(node, qString, new NamedNodeTag(uspLoader, uspLoader[qString], SelectionLoader.CheckClient(qString)));
						}

					}

					break;
				}

				case '\x0002':
				{
					if (gnsNode.Data.ShowServer == ProcessDesigner.childVariable)
					{
						// The base text is the node's displayed text cut to end 3 characters
						// before the first occurrence of a marker string. For example, a marker at
						// index 10 keeps the first 7 characters.
						string gv = node.GetDisplayText(WHtreeListColumn0);
						int iViewRv = gv.IndexOf(IconConverterContextEditor.NavigateXmlFile(21407));
						gv = gv.Substring(0, iViewRv - 3);
						SolutionList pvLoader = gnsNode.Data as SolutionList;
						for (int i = 0; i < pvLoader.OpenQueue; i++)
						{
							string c = gv + System.String.Format(IconConverterContextEditor.NavigateXmlFile(683590), i);
							AttachCommand(node, c, new IndexedNodeTag(pvLoader, pvLoader[i], i));
						}

					}

					else
					{
						AddinHelper uspLoader = gnsNode.Data as AddinHelper;
						string[] nnString = uspLoader.PublishProcess;
						foreach (string qString in nnString)
						{
							AttachCommand(node, qString, new NamedNodeTag(uspLoader, uspLoader[qString], SelectionLoader.CheckClient(qString)));
						}

					}

					break;
				}

			}

			// Expands the inserted intermediate node so the children just added under it are
			// shown.
			if (ldLink != null)
			{
				node.Expanded = true;
			}

		}

		/// <summary>
		/// An index of -1 means the new node stays where AppendNode put it, as the parent's last
		/// child.
		/// </summary>
		private
		void AttachCommand(DevExpress.XtraTreeList.Nodes.TreeListNode pNode, string strText, ObjectNodeTag gnsParam)
		{
			AttachCommand(pNode, strText, gnsParam, -1);
		}

		/// <summary>
		/// Appends the node, moves it to the given position when index is not -1, and then lets
		/// FormatTeltanex set its final text, icon and expandability.
		/// </summary>
		private
		void AttachCommand(DevExpress.XtraTreeList.Nodes.TreeListNode pNode, string strText, ObjectNodeTag gnsParam, int index)
		{
			TreeListNode ynsNode = pNode.TreeList.AppendNode(new object[]
			{
				strText
			}, pNode, gnsParam);
			if (index != -1)
			{
				WHtreeList.SetNodeIndex(ynsNode, index);
			}

			FormatTeltanex(ynsNode, strText, gnsParam);
		}

		/// <summary>
		/// Chooses a text suffix, an image index and whether the node can expand, all based on the
		/// ShowServer kind of the tag's data. Kinds not listed keep image 0, get no suffix and
		/// cannot expand.
		/// </summary>
		private
		void FormatTeltanex(DevExpress.XtraTreeList.Nodes.TreeListNode spiNode, string strText, ObjectNodeTag gnsParam)
		{
			// Despite its name, this ends up as HasChildren. Only the first three kinds below get
			// an expand button.
			bool saLeaf = false;
			int stiImage = 0;
			switch (gnsParam.Data.ShowServer)
			{
				case ProcessDesigner.childVariable:
				{
					// For example, a SolutionList with OpenQueue 5 has the count 5 formatted into
					// the suffix.
					int nLen = (gnsParam.Data as SolutionList).OpenQueue;
					strText += System.String.Format(IconConverterContextEditor.NavigateXmlFile(683601), nLen);
					saLeaf = true;
					stiImage = 3;
					break;
				}

				case ProcessDesigner.managerInitialized:
				{
					AspectStack hldLink = gnsParam.Data as AspectStack;
					strText += System.String.Format(IconConverterContextEditor.NavigateXmlFile(683614), hldLink.DetachForm, hldLink.CleanAssistant);
					saLeaf = true;
					stiImage = 4;
					break;
				}

				case ProcessDesigner.activeMessage:
				{
					strText += IconConverterContextEditor.NavigateXmlFile(683635);
					saLeaf = true;
					stiImage = 5;
					break;
				}

				case ProcessDesigner.messageCollection:
				{
					// These four kinds append a separator and Data.ToString(), and differ only in
					// the image index.
					strText += IconConverterContextEditor.NavigateXmlFile(1317) + gnsParam.Data.ToString();
					stiImage = 2;
					break;
				}

				case ProcessDesigner.lockMap:
				{
					strText += IconConverterContextEditor.NavigateXmlFile(1317) + gnsParam.Data.ToString();
					stiImage = 1;
					break;
				}

				case ProcessDesigner.addressAvailable:
				{
					strText += IconConverterContextEditor.NavigateXmlFile(1317) + gnsParam.Data.ToString();
					stiImage = 6;
					break;
				}

				case ProcessDesigner.rootUri:
				{
					strText += IconConverterContextEditor.NavigateXmlFile(1317) + gnsParam.Data.ToString();
					stiImage = 7;
					break;
				}

				case ProcessDesigner.activeManager:
				{
					strText += IconConverterContextEditor.NavigateXmlFile(683648) + gnsParam.Data.ToString() + IconConverterContextEditor.NavigateXmlFile(33820);
					stiImage = 1;
					break;
				}

			}

			// Overwrites column 0 with the composed text, replacing the plain text passed to
			// AppendNode.
			spiNode.SetValue(0, strText);
			spiNode.StateImageIndex = stiImage;
			spiNode.HasChildren = saLeaf;
		}

		/// <summary>
		/// OK is enabled only for an ObjectNodeTag node without an Owner, that is, a top-level
		/// object. Focusing a node with no tag disables OK.
		/// </summary>
		private
		void LoadCommand(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
		{
			if (e.Node != null)
			{
				ObjectNodeTag ccNode = e.Node.Tag as ObjectNodeTag;
				_OkButton.Enabled = ccNode != null && ccNode.Owner == null;
				if (ccNode != null)
				{
					// Updated for any tagged node, including those with an Owner. It becomes null
					// when Data is not an AddinHelper and keeps its previous value when the node
					// has no tag.
					_SelectedObject = ccNode.Data as AddinHelper;
				}

			}

		}

		protected
		override void
		Dispose(bool disposing)
		{
			// Releases the designer container only during explicit disposal, then lets the base
			// form release everything else.
			if (disposing&&components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the controls and wires their events. BeginInit/EndInit and
		/// SuspendLayout/ResumeLayout bracket the property changes so the controls apply them
		/// together.
		/// </summary>
		private
		void
		ClearResource()
		{
			_CaptionLabel = new DevExpress.XtraEditors.LabelControl();
			_ValueLabel = new DevExpress.XtraEditors.LabelControl();
			_TypeLabel = new DevExpress.XtraEditors.LabelControl();
			_ValueEdit = new DevExpress.XtraEditors.TextEdit();
			_OkButton = new DevExpress.XtraEditors.SimpleButton();
			_CancelButton = new DevExpress.XtraEditors.SimpleButton();
			_TypeCombo = new DevExpress.XtraEditors.ImageComboBoxEdit();
			WHtreeList = new DevExpress.XtraTreeList.TreeList();
			WHtreeListColumn0 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			((System.ComponentModel.ISupportInitialize)(_ValueEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_TypeCombo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(WHtreeList)).BeginInit();
			SuspendLayout();

			_CaptionLabel.Location = new System.Drawing.Point(12, 12);
			_CaptionLabel.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2670684));
			_CaptionLabel.Name = IconConverterContextEditor.NavigateXmlFile(706275);
			_CaptionLabel.Size = new System.Drawing.Size(21, 17);
			_CaptionLabel.TabIndex = 0;
			_CaptionLabel.Text = IconConverterContextEditor.NavigateXmlFile(685022);

			_ValueLabel.Location = new System.Drawing.Point(12, 54);
			_ValueLabel.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2670708));
			_ValueLabel.Name = IconConverterContextEditor.NavigateXmlFile(690899);
			_ValueLabel.Size = new System.Drawing.Size(162, 17);
			_ValueLabel.TabIndex = 1;
			_ValueLabel.Text = IconConverterContextEditor.NavigateXmlFile(706300);

			_TypeLabel.Location = new System.Drawing.Point(12, 33);
			_TypeLabel.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2670732));
			_TypeLabel.Name = IconConverterContextEditor.NavigateXmlFile(690969);
			_TypeLabel.Size = new System.Drawing.Size(32, 17);
			_TypeLabel.TabIndex = 2;
			_TypeLabel.Text = IconConverterContextEditor.NavigateXmlFile(706828);

			_ValueEdit.Location = new System.Drawing.Point(180, 54);
			_ValueEdit.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2670756));
			_ValueEdit.Name = IconConverterContextEditor.NavigateXmlFile(706324);
			_ValueEdit.Size = new System.Drawing.Size(120, 20);
			_ValueEdit.TabIndex = 3;

			_OkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			_OkButton.Location = new System.Drawing.Point(180, 380);
			_OkButton.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2670784));
			_OkButton.Name = IconConverterContextEditor.NavigateXmlFile(705976);
			_OkButton.Size = new System.Drawing.Size(75, 23);
			_OkButton.TabIndex = 4;
			_OkButton.Text = IconConverterContextEditor.NavigateXmlFile(705987);
			// OK closes the dialog through the CleanComponent handler, which can refuse to close.
			// Cancel closes directly through its DialogResult.
			_OkButton.Click += new System.EventHandler(CleanComponent);

			_CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			_CancelButton.DialogResult = DialogResult.Cancel;
			_CancelButton.Location = new System.Drawing.Point(290, 380);
			_CancelButton.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2670816));
			_CancelButton.Name = IconConverterContextEditor.NavigateXmlFile(706339);
			_CancelButton.Size = new System.Drawing.Size(75, 23);
			_CancelButton.TabIndex = 5;
			_CancelButton.Text = IconConverterContextEditor.NavigateXmlFile(706358);

			_TypeCombo.Location = new System.Drawing.Point(180, 33);
			_TypeCombo.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2670840));
			_TypeCombo.Name = IconConverterContextEditor.NavigateXmlFile(706371);
			DevExpress.XtraEditors.Controls.EditorButtonCollection tbTab = _TypeCombo.Properties.Buttons;
			DevExpress.XtraEditors.Controls.EditorButton[] tbArTab = new DevExpress.XtraEditors.Controls.EditorButton[1];
			tbArTab[0] = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo);
			tbTab.AddRange(tbArTab);
			// The combo is read-only, so it only displays the item added by ChangeDomain.
			_TypeCombo.Properties.ReadOnly = true;
			_TypeCombo.Size = new System.Drawing.Size(120, 20);
			_TypeCombo.TabIndex = 7;

			WHtreeList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			WHtreeList.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Highlight;
			WHtreeList.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
			WHtreeList.Appearance.FocusedRow.Options.UseBackColor = true;
			WHtreeList.Appearance.FocusedRow.Options.UseForeColor = true;
			WHtreeList.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Highlight;
			WHtreeList.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.HighlightText;
			WHtreeList.Appearance.SelectedRow.Options.UseBackColor = true;
			WHtreeList.Appearance.SelectedRow.Options.UseForeColor = true;
			WHtreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { WHtreeListColumn0});
			WHtreeList.FixedLineWidth = 3;
			WHtreeList.HorzScrollStep = 10;
			WHtreeList.Location = new System.Drawing.Point(12, 79);
			WHtreeList.Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2670916));
			WHtreeList.MinWidth = 1;
			WHtreeList.Name = IconConverterContextEditor.NavigateXmlFile(688440);
			WHtreeList.OptionsMenu.ShowExpandCollapseItems = false;
			WHtreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			WHtreeList.OptionsView.AutoWidth = true;
			WHtreeList.OptionsView.BestFitNodes = DevExpress.XtraTreeList.TreeListBestFitNodes.Visible;
			WHtreeList.OptionsView.ShowColumns = false;
			WHtreeList.Size = new System.Drawing.Size(353, 297);
			WHtreeList.TabIndex = 8;
			WHtreeList.TreeLevelWidth = 22;
			// Expansion loads children lazily, finished expansion refits the column, and focus
			// changes drive the OK button and the selected object.
			WHtreeList.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(SelectIcon);
			WHtreeList.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(SaveDevice);
			WHtreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(LoadCommand);

			WHtreeListColumn0.Caption = IconConverterContextEditor.NavigateXmlFile(688471);
			WHtreeListColumn0.FieldName = IconConverterContextEditor.NavigateXmlFile(688480);
			WHtreeListColumn0.MinWidth = 1;
			WHtreeListColumn0.Name = IconConverterContextEditor.NavigateXmlFile(688480);
			WHtreeListColumn0.OptionsColumn.AllowEdit = false;
			WHtreeListColumn0.OptionsColumn.AllowMove = false;
			WHtreeListColumn0.OptionsColumn.AllowMoveToCustomizationForm = false;
			WHtreeListColumn0.OptionsColumn.AllowSort = false;
			WHtreeListColumn0.OptionsColumn.ReadOnly = true;
			WHtreeListColumn0.OptionsColumn.ShowInCustomizationForm = false;
			WHtreeListColumn0.Visible = true;
			WHtreeListColumn0.VisibleIndex = 0;
			WHtreeListColumn0.Width = 20;

			AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(382, 419);
			Controls.Add(WHtreeList);
			Controls.Add(_TypeCombo);
			Controls.Add(_CancelButton);
			Controls.Add(_OkButton);
			Controls.Add(_ValueEdit);
			Controls.Add(_TypeLabel);
			Controls.Add(_ValueLabel);
			Controls.Add(_CaptionLabel);
			IconOptions.Image = FunctionQueue.mivafen_inspector_64;
			Margin = new System.Windows.Forms.Padding(PaneManagerContextEditor.SaveLine(2671020));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = IconConverterContextEditor.NavigateXmlFile(706865);
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = IconConverterContextEditor.NavigateXmlFile(706920);
			((System.ComponentModel.ISupportInitialize)(_ValueEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_TypeCombo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(WHtreeList)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}

}
