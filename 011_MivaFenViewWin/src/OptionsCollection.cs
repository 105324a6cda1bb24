/*
 * On each left press, picks between a text-markup tool and a rectangle-selection tool, then
 * forwards every later key, mouse, paint and DPI call to the one it picked. The press is
 * hit-tested against the elements of the page under the pointer. A hit creates a Memory tool that
 * carries the stored appearance and markup type; a miss creates a VectorContext. Before each
 * switch, and on ClearServer, the previous inner tool gets a synthetic press and release and is
 * then disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class OptionsCollection : SolutionDesigner
    {
        protected override void ClearServer()
        {
            BuildStore();
        }

        internal OptionsCollection(PdfDocumentView pdfView, PathVisualAppearance focusVisualAppearance, PdfTextMarkupAnnotationType selectionMode)
            : base(pdfView)
        {
            nextFilter = focusVisualAppearance;
            childWindow = selectionMode;
        }

        internal override bool CloseNetwork(KeyEventArgs keyEventArgs)
        {
            // Until the first left press creates an inner tool, CloseNetwork and DeletePackage
            // both answer true.
            if (syncObjectID == null)
            {
                return true;
            }
            return syncObjectID.CloseNetwork(keyEventArgs);
        }

        internal override bool DeletePackage(Point startPoint, MouseButtons buttons)
        {
            if (syncObjectID == null)
            {
                return true;
            }
            return syncObjectID.DeletePackage(startPoint, buttons);
        }

        internal override void CleanConnection(ProcessTree handler, Point startPoint, MouseButtons buttons)
        {
            if (buttons == MouseButtons.Left && handler != null)
            {
                // BuildStore reads valuesInstance for its synthetic click, so the previous inner
                // tool is finished and disposed on its own page before the new page is stored.
                BuildStore();
                valuesInstance = handler;
                // Gets the element collection of the pressed handler's page, which SplitBookmark
                // tests against the press point; a result of -1 counts as no hit.
                var elements = optionsEnabled.Document.AttachBuilder(optionsEnabled, handler.UncheckSolution.Page).AttachStream;
                int num;
                if (Memory.SplitBookmark(handler, elements, startPoint, out num) != -1)
                {
                    syncObjectID = new Memory(optionsEnabled, nextFilter, childWindow);
                }
                else
                {
                    // The new VectorContext uses the view's selection-rectangle appearance, and
                    // draw is true, so its rectangle stays painted after release.
                    syncObjectID = new VectorContext(optionsEnabled, optionsEnabled.SelectionRectangleAppearance, true);
                }
                // The chosen tool receives the same press, so its gesture starts at the point that
                // selected it.
                syncObjectID.CleanConnection(handler, startPoint, buttons);
            }
        }

        internal override void UnregisterActivity(ProcessTree handler, Point movePoint, MouseButtons buttons)
        {
            var selectParent = syncObjectID;
            if (selectParent != null)
            {
                selectParent.UnregisterActivity(handler, movePoint, buttons);
            }
        }

        internal override void ShowActivator(ProcessTree handler, Point endPoint, MouseButtons buttons)
        {
            var selectParent = syncObjectID;
            if (selectParent != null)
            {
                selectParent.ShowActivator(handler, endPoint, buttons);
            }
        }

        internal override void HideClient(ProcessTree handler, Point startPoint, MouseButtons buttons)
        {
            var selectParent = syncObjectID;
            if (selectParent != null)
            {
                selectParent.HideClient(handler, startPoint, buttons);
            }
        }

        internal override void ClearXmlFile(System.Drawing.Graphics g)
        {
            var selectParent = syncObjectID;
            if (selectParent != null)
            {
                selectParent.ClearXmlFile(g);
            }
        }

        internal override void FindSelection(int dpi)
        {
            var selectParent = syncObjectID;
            if (selectParent != null)
            {
                selectParent.FindSelection(dpi);
            }
        }

        private void BuildStore()
        {
            if (syncObjectID != null)
            {
                // The synthetic press and release land on the page origin; a VectorContext stores
                // that as start and end (0,0), so its rectangle ends zero-sized and no selection
                // event fires.
                var point = new Point(valuesInstance.FindPlugin, valuesInstance.ChangeResource);
                syncObjectID.CleanConnection(valuesInstance, point, MouseButtons.Left);
                syncObjectID.ShowActivator(valuesInstance, point, MouseButtons.Left);
                syncObjectID.Dispose();
            }
        }

        /// <summary>
        /// Current inner tool; null until the first left press with a non-null handler.
        /// </summary>
        private SolutionDesigner syncObjectID;

        private PathVisualAppearance nextFilter;

        private PdfTextMarkupAnnotationType childWindow;
    }
}
