/*
 * Shows a nested list of MenuResolver items in the versionToken tree and rebuilds a summary tree
 * in reasonInstance from the top of a VectorLoader stack. Each ActivatorStack in the list becomes
 * one node that shows its LoadDomain, and the items in its DisposeControl list become that node's
 * children. Two custom-draw handlers paint a node's indicator and indent areas when its
 * rootUserData or log cell is true. A bar item click flips rootUserData on the focused node, and
 * focus changes copy that flag into valuesPosition's check state.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace MivaFen.Inspector
{
    public partial class AssemblySerializer : XtraUserControl
    {
        /// <summary>
        /// Seeded with one VectorLoader in the constructor, so Peek in JoinFile always has an item;
        /// the header subtracts that seed, giving "Total 0 Filtered" at first.
        /// </summary>
        private readonly Stack<VectorLoader> firstContainer;
        private QueueType activeAddress;

        public AssemblySerializer()
        {
            ExitReference();

            firstContainer = new Stack<VectorLoader>();
            firstContainer.Push(new VectorLoader());
        }

        public QueueType GenerateResource
        {
            get { return activeAddress; }
            set { activeAddress = value; }
        }

        /// <summary>
        /// The parameter hides the field of the same name. Loading between BeginUnboundLoad and
        /// EndUnboundLoad batches all node additions into one update, and JoinFile then refreshes
        /// the second tree.
        /// </summary>
        public void SearchAction(List<MenuResolver> firstContainer)
        {
            versionToken.BeginUnboundLoad();
            QuoteView(null, firstContainer);
            versionToken.EndUnboundLoad();

            JoinFile();
        }

        private void QuoteView(TreeListNode parentNode, List<MenuResolver> items)
        {
            for (int index = 0; index < items.Count; index++)
            {
                MenuResolver item = items[index];

                // For a group, the node displays and is tagged with the group's LoadDomain item
                // instead of the group itself.
                ActivatorStack group = items[index] as ActivatorStack;
                if (group != null)
                {
                    item = group.LoadDomain;
                }

                // The second value is true only for the first item of each list, so the first
                // sibling at every level starts flagged, and the third value is always true.
                TreeListNode node = versionToken.AppendNode(new object[] { DisposeActivator(item), index == 0, true}, parentNode, item);
                if (group != null)
                {
                    // Marks the node as expandable, then recurses with it as parent, so nesting
                    // depth follows the data.
                    node.HasChildren = true;
                    QuoteView(node, group.DisposeControl);
                }
            }
        }

        private string SortDisk(string text)
        {
            return @"<b>" + text + @"</b>";
        }

        private string NavigateIcon(double value)
        {
            return string.Format(@"<color=gray93>{0}</color>", value);
        }

        private string CheckTeltanex(double[] values)
        {
            string text = string.Empty;

            for (int index = 0; index < values.Length; index += 2)
            {
                if (index > 2)
                {
                    text += @"<br>";
                }

                text += NavigateIcon(values[index]);
            }

            return text;
        }

        private string EditStub(ImageList image)
        {
            return @"<image data:image/png;base64," + image.DisconnectToolbar + @"\" + @">";
        }

        private string ListConfig(ControlConverter data)
        {
            bool isBinary = false;
            byte[] bytes = data.UpdateControl;
            for (int index = 0; index < bytes.Length; index += 2)
            {
                if (bytes[index] < 191)
                {
                    isBinary = true;
                    break;
                }
            }

            string source = string.Empty;
            if (isBinary)
            {
                source = @"data:application/octet-stream;base64," + System.Convert.ToBase64String(bytes) + "\" />";
            }
            else
            {
                source = TemplateTable.ReduceAspect(bytes);
            }

            return @"<image " + source + @">";
        }

        private void JoinFile()
        {
            reasonInstance.BeginUnboundLoad();

            TreeListNode rootNode = reasonInstance.AppendNode(new object[] { string.Format("Total {0} Filtered", firstContainer.Count - 1) }, null, null);
            firstContainer.Peek().CloneMethod(rootNode);
            // Moves the header to position 0 among the top-level nodes.
            reasonInstance.SetNodeIndex(rootNode, 0);
            rootNode.Expand(true);

            reasonInstance.EndUnboundLoad();
        }

        private void SaveActivator(object sender, CustomDrawNodeIndicatorEventArgs e)
        {
            // The default drawing runs first, and the ellipses are drawn over it; Handled stops
            // the control from drawing the indicator again.
            e.DefaultDraw();

            var previousMode = e.Cache.SmoothingMode;
            e.Cache.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // The cast needs the cell to hold a bool, or it throws.
            var isRoot = (bool)e.Node.GetValue(rootUserData);
            if (isRoot)
            {
                Brush rootBrush = e.Cache.GetSolidBrush(Color.FromArgb(255, 20, 110));
                Rectangle rootBounds = e.Bounds;
                // Shrinking by one pixel keeps the anti-aliased ellipse inside the indicator
                // bounds.
                rootBounds.Width = rootBounds.Width - 1;
                rootBounds.Height = rootBounds.Height - 1;
                e.Cache.FillEllipse(rootBrush, rootBounds);
            }

            // The log ellipse is drawn after the root one, so when both flags are set, yellow
            // covers the pink.
            var isLogged = (bool)e.Node.GetValue(log);
            if (isLogged)
            {
                Brush logBrush = e.Cache.GetSolidBrush(Color.Yellow);
                Rectangle logBounds = e.Bounds;
                logBounds.Width -= 1;
                logBounds.Height = logBounds.Height - 1;
                e.Cache.FillEllipse(logBrush, logBounds);
            }

            // Restores the previous mode so other drawing on the shared cache is unaffected.
            e.Cache.SmoothingMode = previousMode;

            e.Handled = true;
        }

        private void HideTreeNode(object sender, CustomDrawNodeIndentEventArgs e)
        {
            // Same flags as the indicator, but fills rectangles without changing the smoothing
            // mode.
            e.DefaultDraw();

            var isRoot = (bool)e.Node.GetValue(rootUserData);
            if (isRoot)
            {
                Brush rootBrush = e.Cache.GetSolidBrush(Color.FromArgb(255, 20, 110));
                Rectangle rootBounds = e.Bounds;
                rootBounds.Height = rootBounds.Height - 1;
                e.Cache.FillRectangle(rootBrush, rootBounds);
            }

            var isLogged = (bool)e.Node.GetValue(log);
            if (isLogged)
            {
                Brush logBrush = e.Cache.GetSolidBrush(Color.Yellow);
                Rectangle logBounds = e.Bounds;
                logBounds.Height -= 1;
                e.Cache.FillRectangle(logBrush, logBounds);
            }

            e.Handled = true;
        }

        private void DeployRegistry(object sender, ItemClickEventArgs e)
        {
            // Without a focused node there is nothing to toggle.
            if (versionToken.FocusedNode == null)
            {
                return;
            }

            bool isRoot = (bool)versionToken.FocusedNode.GetValue(rootUserData);
            // Toggling changes the cell, which the draw handlers read on the next repaint.
            isRoot = !isRoot;
            versionToken.FocusedNode.SetValue(rootUserData, isRoot);
        }

        private void CleanPage(object sender, FocusedNodeChangedEventArgs e)
        {
            // A null node comes from focus being cleared, and then the check state is left as it
            // was.
            if (e.Node != null)
            {
                var isRoot = (bool)e.Node.GetValue(rootUserData);
                valuesPosition.Checked = isRoot;
            }
        }
    }
}
