/*
 * Fills tree controls with nodes for AssemblyConverter elements and turns focus changes into view
 * updates. Each object node carries its element in Tag; focusing it runs ShowObject, which passes
 * the NetworkScope from ShowDetails to view.TestSelection, while focusing a detail node passes its
 * tag to view.QuoteWindow. FillObjectTree rebuilds the tree by recursing through AddObjectNode,
 * and FindObjectsAt walks visualObjects in the same depth-first way, descending into each
 * lastPropStore element's CloneMenuItem list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraBars;
using System.Windows.Forms;
using DevExpress.Data;

namespace MivaFen.Inspector
{
    public partial class BookmarkInvoker : XtraUserControl
    {
        /// <summary>
        /// Returns the box enclosing every point: origin at the smallest SaveLine and RebuildAddin,
        /// extents as max minus min. For points (1,5) and (4,2) the result is NetworkScope(1, 2, 3,
        /// 3). An empty array keeps the start values, so both extents come out as negative
        /// infinity.
        /// </summary>
        private NetworkScope GetPointsBounds(ActionList[] elementQueue)
        {
            // Each minimum starts at MaxValue and each maximum at MinValue, so the first point
            // replaces all four.
            double val1 = double.MaxValue;
            double val2 = double.MinValue;
            double val3 = double.MaxValue;
            double val4 = double.MinValue;

            for (int i = 0; i < elementQueue.Length; i++)
            {
                if (elementQueue[i].SaveLine < val1) val1 = elementQueue[i].SaveLine;
                if (elementQueue[i].SaveLine > val2) val2 = elementQueue[i].SaveLine;
                if (elementQueue[i].RebuildAddin < val3) val3 = elementQueue[i].RebuildAddin;
                if (elementQueue[i].RebuildAddin > val4) val4 = elementQueue[i].RebuildAddin;
            }

            return new NetworkScope(val1, val3, val2 - val1, val4 - val3);
        }

        private void OnDetailLinkOpen(object Sender, OpenLinkEventArgs e)
        {
            // The detail node's tag supplies the stub's first text and the link editor's value
            // supplies the second.
            if (this.detailTree.FocusedNode != null && this.detailTree.FocusedNode.Tag != null)
            {
                string value = this.detailTree.FocusedNode.Tag.ToString();
                TreeListNode parentNode = InspectorProgram.MainForm.DetachClient(this.page.PublishBookmark as AspectStack);
                if (parentNode != null)
                {
                    // The stub is added under the node that DetachClient returns for the page's
                    // PublishBookmark; a null from either call leaves the tree unchanged.
                    TreeListNode item = InspectorProgram.MainForm.AddStub(parentNode, value, e.EditValue.ToString());
                    if (item != null)
                    {
                        item.Expanded = true;
                        InspectorProgram.MainForm.ViewPane(item);
                    }
                }
            }
            // This runs whether or not a node was added, so the default link handling is always
            // skipped.
            e.Handled = true;
        }

        private void OnObjectFocusChanged(object Sender, FocusedNodeChangedEventArgs e)
        {
            ShowObject(e.Node);
        }

        /// <summary>
        /// Reports the focused element's area for highlighting. A node with no tag clears the
        /// detailTree tree and reports null.
        /// </summary>
        private void ShowObject(TreeListNode node)
        {
            // A null node leaves the current selection untouched rather than clearing it.
            if (node == null) return;

            NetworkScope result = null;
            if (node.Tag != null) result = this.ShowDetails(node.Tag as AssemblyConverter);
            else this.detailTree.Nodes.Clear();

            // With no tag, result stays null and the selection is cleared.
            this.view.TestSelection(result);
        }

        private void FillObjectTree(TreeList branch, IList<AssemblyConverter> elements, bool expanded)
        {
            branch.Columns[0].Caption = string.Format(RS.EFRadarTitle, elements.Count);
            // Batching the node loads between BeginUnboundLoad and EndUnboundLoad keeps the tree
            // from redrawing for every node added.
            branch.BeginUnboundLoad();
            // The old nodes are cleared first so that calling this again rebuilds the tree instead
            // of appending duplicates.
            branch.Nodes.Clear();
            for (int i = 0; i < elements.Count; i++)
            {
                this.AddObjectNode(branch, null, elements[i], expanded);
            }
            branch.EndUnboundLoad();
        }

        private void AddObjectNode(TreeList branch, TreeListNode parent, AssemblyConverter element, bool resetChildren)
        {
            string text = "";
            string toolTip = element.ToString();
            // Elements of any other kind keep image 4 and an empty caption.
            int imageIndex = 4;
            switch (element.OpenQueue)
            {
                case DiskSite.lineAvailable:
                    DialogLayout page = element as DialogLayout;
                    text = string.Format(RS.EFPageTitle, CountPathPoints(page));
                    imageIndex = 1;
                    break;
                case DiskSite.managerInitialized:
                    text = RS.EFParagraphTitle + element.ToString();
                    imageIndex = 2;
                    break;
                case DiskSite.activeMessage:
                    ControlDesigner gp = element as ControlDesigner;
                    text = string.Format(RS.EFGraphicsPathTitle, gp.ViewVector.ShowConnection, gp.ViewVector.SaveAspect, gp.ViewVector.OrderComponent);
                    imageIndex = 3;
                    break;
                case DiskSite.lastPropStore:
                    OptionsToken rg = element as OptionsToken;
                    string format = RS.EFRestartTitle;
                    // The EFRestartTitleS piece goes in only when the child count isn't 1, so one
                    // child and three children get different formats.
                    if (rg.CloneMenuItem.Count != 1) format += RS.EFRestartTitleS;
                    format += RS.EFRestartTitle1;
                    text = string.Format(format, rg.SelectProcess, rg.CloneMenuItem.Count);
                    imageIndex = 5;
                    break;
                case DiskSite.childVariable:
                    DialogCollection rf = element as DialogCollection;
                    text = string.Format(RS.EFCollectionTitle, rf.ResolveImage);
                    imageIndex = 6;
                    break;
            }
            // The element is stored as the node's Tag, which is what ShowObject reads later.
            TreeListNode node = branch.AppendNode(new object[] { text }, parent, element);
            node.StateImageIndex = imageIndex;

            OptionsToken pg = element as OptionsToken;
            // Children are added only when resetChildren is true, so otherwise just the top-level
            // nodes appear.
            if (pg != null && resetChildren)
            {
                for (int i = 0; i < pg.CloneMenuItem.Count; i++)
                {
                    this.AddObjectNode(branch, node, pg.CloneMenuItem[i], resetChildren);
                }
            }
        }

        private List<AssemblyConverter> FindObjectsAt(double top, double left)
        {
            List<AssemblyConverter> res = new List<AssemblyConverter>();

            // With no visualObjects the caller gets an empty list, never null.
            if (this.visualObjects != null)
            {
                this.CollectObjectsAt(this.visualObjects, top, left, res);
            }

            return res;
        }

        private void CollectObjectsAt(IList<AssemblyConverter> elements, double top, double left, List<AssemblyConverter> res)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                // A match is added before its children are searched, so parents precede their
                // descendants, and a match does not stop the descent.
                if (elements[i].ShowConnection.ExitAssistant(top, left))
                {
                    res.Add(elements[i]);
                }

                // Only form elements (lastPropStore) are searched for children, and they are cast to
                // OptionsToken.
                if (elements[i].OpenQueue == DiskSite.lastPropStore)
                {
                    this.CollectObjectsAt((elements[i] as OptionsToken).CloneMenuItem, top, left, res);
                }
            }
        }

        private void OnShowAllChanged(object Sender, ItemClickEventArgs e)
        {
            // The tree is refilled, fully expanded, only when the button goes down; releasing it
            // leaves the tree as it is.
            if (currentName.Down)
            {
                this.FillObjectTree(this.objectTree, this.visualObjects, true);
            }
        }

        private void OnDetailFocusChanged(object Sender, FocusedNodeChangedEventArgs e)
        {
            if (e.Node == null) return;

            // A tag that isn't a ConditionStream reaches QuoteWindow as null.
            this.view.QuoteWindow(e.Node.Tag as ConditionStream);
        }

        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose, not from the finalizer path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
