/*
 * Routes mouse, keyboard, paint and DPI events for a page view to one of two delegate handlers,
 * chosen fresh on each left press over a page. The page's text fragments are tested against the
 * press point: a hit creates a ConfigHelper for text markup, a miss creates a StreamDesigner for
 * rectangle selection. Before a new delegate is made, the old one is finished by replaying a left
 * press and release and is then disposed. Every later event goes unchanged to the current
 * delegate, and nothing happens while there is none.
 */
using System.Drawing;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.View.Win
{
    internal class GroupLayout : ProcessAttribute
    {
        /// <summary>
        /// Delegate picked on the last left press over a page. It is null until then, so the
        /// forwarding methods do nothing and the two bool queries return true.
        /// </summary>
        ProcessAttribute _processor;
        PathVisualAppearance _highlightTemplate;
        MivaFen.Annotations.PdfTextMarkupAnnotationType _selectionType;

        internal GroupLayout(PdfDocumentView view, PathVisualAppearance highlightTemplate, MivaFen.Annotations.PdfTextMarkupAnnotationType selectionType) : base(view)
        {
            _highlightTemplate = highlightTemplate;
            _selectionType = selectionType;
        }

        internal override bool DisposeAction(System.Windows.Forms.KeyEventArgs e)
        {
            if (_processor == null) return true;
            return _processor.DisposeAction(e);
        }

        internal override bool RegisterResource(System.Drawing.Point mousePoint, System.Windows.Forms.MouseButtons buttons)
        {
            if (_processor == null) return true;
            return _processor.RegisterResource(mousePoint, buttons);
        }

        internal override void ChangeMenu(RegistryCollection segments, System.Drawing.Point mousePoint, System.Windows.Forms.MouseButtons buttons)
        {
            // Only a left press with a non-null page switches delegates. Other buttons, or a press
            // with null segments, leave the current delegate in place and send it nothing.
            if (buttons == System.Windows.Forms.MouseButtons.Left)
            {
                if (segments != null)
                {
                    DisconnectPartition();
                    // The page is stored after the old handler is finished, because finishing it
                    // reads the offsets of the old handler's page from this field.
                    colorInstance = segments;

                    // The page's fragments let OpenToolbar test the press point against text. A
                    // result of -1 picks the rectangle handler; any other result picks the
                    // text-markup handler, built from the template and type given to the
                    // constructor.
                    PdfTextFragmentCollection fragments = wrapperMap.Document.RebuildPackage(wrapperMap, segments.TestSolution.Page).JoinSelection;
                    int index;
                    int result = ConfigHelper.OpenToolbar(segments, fragments, mousePoint, out index);
                    if (result != -1)
                    {
                        _processor = new ConfigHelper(wrapperMap, _highlightTemplate, _selectionType);
                    }
                    else
                    {
                        // Passing true keeps the selection rectangle drawn after the button is
                        // released.
                        _processor = new StreamDesigner(wrapperMap, wrapperMap.SelectionRectangleAppearance, true);
                    }

                    // The new delegate gets the same press so it starts tracking here. Without it,
                    // a StreamDesigner would stay inactive and ignore the moves and the release
                    // that follow.
                    _processor.ChangeMenu(segments, mousePoint, buttons);
                }
            }
        }

        internal override void ClosePartition(RegistryCollection segments, System.Drawing.Point mousePoint, System.Windows.Forms.MouseButtons buttons)
        {
            // Moves, releases, right-clicks, painting and DPI changes are passed through unchanged
            // while a delegate exists.
            ProcessAttribute processor = _processor;
            if (processor == null)
            {
                return;
            }
            processor.ClosePartition(segments, mousePoint, buttons);
        }

        internal override void ClearTemplate(RegistryCollection segments, System.Drawing.Point mousePoint, System.Windows.Forms.MouseButtons buttons)
        {
            ProcessAttribute processor = _processor;
            if (processor == null)
            {
                return;
            }
            processor.ClearTemplate(segments, mousePoint, buttons);
        }

        internal override void ViewDockingPane(RegistryCollection segments, System.Drawing.Point mousePoint, System.Windows.Forms.MouseButtons buttons)
        {
            ProcessAttribute processor = _processor;
            if (processor == null)
            {
                return;
            }
            processor.ViewDockingPane(segments, mousePoint, buttons);
        }

        internal override void CloneReference(System.Drawing.Graphics g)
        {
            ProcessAttribute processor = _processor;
            if (processor == null)
            {
                return;
            }
            processor.CloneReference(g);
        }

        internal override void DeployForm(int finalDpi)
        {
            ProcessAttribute processor = _processor;
            if (processor == null)
            {
                return;
            }
            processor.DeployForm(finalDpi);
        }

        /// <summary>
        /// Finishes and disposes the current delegate the same way a new left press does.
        /// </summary>
        protected override void ConnectAssembly()
        {
            this.DisconnectPartition();
        }

        private void DisconnectPartition()
        {
            ProcessAttribute processor = _processor;
            if (processor == null)
            {
                return;
            }
            // The replay point is the page's offset pair. StreamDesigner subtracts these same
            // offsets, so for it the press lands at page-relative (0,0), and the release that
            // follows ends any drag before Dispose.
            Point mousePoint = new Point(colorInstance.BuildAspect, colorInstance.UpdateMenu);
            processor.ChangeMenu(colorInstance, mousePoint, System.Windows.Forms.MouseButtons.Left);
            processor.ClearTemplate(colorInstance, mousePoint, System.Windows.Forms.MouseButtons.Left);
            processor.Dispose();
        }
    }
}
