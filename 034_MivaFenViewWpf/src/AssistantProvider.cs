/*
 * Two pointer tools built on ClientToken. The first is a left-button drag: press records the
 * pointer, each move forwards the change since the previous event to InsertToolbox, and any
 * release stops it. The second, ResourceAttribute, handles nothing itself and passes each event to
 * an inner tool that it picks on every left press on a page. If the press lands on a text
 * fragment, the inner tool is a MethodFactory using the given appearance and markup type;
 * otherwise it is a StreamScope rectangle selection. Before a new inner tool replaces the old one,
 * FinishActiveTool completes the old one.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using System.Windows;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class that provides moving the page because of scale > 100%
    /// </summary>
    internal class AssistantProvider : ClientToken
    {
        /// <summary>
        /// Set only by a left press and cleared by a release of any button; move events do nothing
        /// while it is false.
        /// </summary>
        bool isPanning;
        /// <summary>
        /// Origin for the next delta, taken from the press and then from every processed move.
        /// </summary>
        Point lastPosition;

        internal AssistantProvider(PdfDocumentView view)
            :
            base(view)
        {
            this.isPanning = false;
        }

        internal override bool QuoteCommand(Point position, System.Windows.Input.MouseButton button)
        {
            return true;
        }

        internal override void SplitSelection(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            // Only the left button starts a drag; other buttons leave the state as it is.
            if (button == System.Windows.Input.MouseButton.Left)
            {
                this.isPanning = true;
                this.lastPosition = position;
            }
        }

        internal override void DeployBuilder(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            if (this.isPanning)
            {
                // Example: last (100,50) and move to (110,45) give dX=10 and dY=-5.
                double dX = position.X - this.lastPosition.X;
                double dY = position.Y - this.lastPosition.Y;
                this.dataLength.InsertToolbox(dX, dY);
                // Advancing the origin makes each call carry only the step since the previous
                // event; without it the deltas would grow as the total offset from the press
                // point.
                this.lastPosition = position;
            }
        }

        internal override void OpenEmulator(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            // Any button's release ends the drag, not just the left one.
            this.isPanning = false;
        }
    }

    /// <summary>
    /// Provides way of creating text markup annotation.
    /// </summary>
    internal class ResourceAttribute : ClientToken
    {
        /// <summary>
        /// Null until the first left press on a page, then either a MethodFactory or a StreamScope,
        /// replaced on every later left press with a non-null page.
        /// </summary>
        ClientToken activeTool;

        PathVisualAppearance appearance;
        global::MivaFen.Annotations.PdfTextMarkupAnnotationType markupType;

        /// <summary>
        /// Initializes new instance of the class.
        /// </summary>
        internal ResourceAttribute(PdfDocumentView view, PathVisualAppearance appearance, global::MivaFen.Annotations.PdfTextMarkupAnnotationType markupType)
            : base(view)
        {
            this.appearance = appearance;
            this.markupType = markupType;
        }

        internal override bool UpdateStub(KeyEventArgs e)
        {
            // With no inner tool this returns true, as AssistantProvider always does.
            if (this.activeTool == null)
            {
                return true;
            }

            return this.activeTool.UpdateStub(e);
        }

        internal void UnregisterMenuItem(Point start, Point end)
        {
            // Only a MethodFactory inner tool accepts this call; for a StreamScope or no tool the
            // call is ignored.
            MethodFactory textTool = this.activeTool as MethodFactory;

            if (textTool == null)
            {
                return;
            }

            textTool.UnregisterMenuItem(start, end);
        }

        internal override bool QuoteCommand(Point position, System.Windows.Input.MouseButton button)
        {
            if (this.activeTool == null)
            {
                return true;
            }

            return this.activeTool.QuoteCommand(position, button);
        }

        internal override void SplitSelection(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            // A press on a page other than the recorded one releases the old tool for any button,
            // but the recorded page changes only on a left press.
            if (pageView != this.dataAvailable)
            {
                if (this.dataAvailable != null)
                {
                    this.activeTool?.AllocateBuilder();
                }
            }

            if (button == System.Windows.Input.MouseButton.Left)
            {
                if (pageView != null)
                {
                    this.dataAvailable = pageView;

                    // The old tool is finished before it is replaced, so two inner tools never
                    // handle events at once.
                    this.FinishActiveTool();

                    PdfTextFragmentCollection fragments = this.dataLength.Document.CleanContext(this.dataLength.UISyncContext, pageView.SplitSelection.Page).ProcessAssistant;
                    int firstFragmentTextIndex;
                    // A result of -1 means no fragment lies under the press point.
                    int fragmentIndex = MethodFactory.FindDialog(pageView, fragments, position, out firstFragmentTextIndex);

                    if (fragmentIndex != -1)
                    {
                        this.activeTool = new MethodFactory(this.dataLength, this.appearance, this.markupType);
                    }
                    else
                    {
                        // The rectangle tool is created with keepSelection true, so its shape
                        // stays visible after release.
                        this.activeTool = new StreamScope(this.dataLength, this.dataLength.SelectionRectangleAppearance, true);
                    }

                    // The new tool gets the same press, so its work starts at this point.
                    this.activeTool.SplitSelection(pageView, position, pagePosition, button);
                }
            }
        }

        internal override void DeployBuilder(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            this.activeTool?.DeployBuilder(pageView, position, pagePosition, button);
        }

        internal override void OpenEmulator(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            this.activeTool?.OpenEmulator(pageView, position, pagePosition, button);
        }

        internal override void FormatDrive(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            this.activeTool?.FormatDrive(pageView, position, pagePosition, button);
        }

        internal override void RebuildTextFile(int value)
        {
            this.activeTool?.RebuildTextFile(value);
        }

        internal override void AllocateBuilder()
        {
            // The inner tool is finished but the reference stays set until the next left press
            // replaces it.
            FinishActiveTool();
        }

        private void FinishActiveTool()
        {
            if (this.activeTool != null)
            {
                if (this.dataAvailable != null)
                {
                    // Press and release at one point: for a StreamScope this gives a zero-size
                    // rectangle, so its release raises no select event.
                    Point position = new Point(this.dataAvailable.RegisterDrive, this.dataAvailable.PrintToolbox);

                    this.activeTool.SplitSelection(this.dataAvailable, position, position, System.Windows.Input.MouseButton.Left);
                    this.activeTool.OpenEmulator(this.dataAvailable, position, position, System.Windows.Input.MouseButton.Left);
                    this.activeTool.AllocateBuilder();
                }
            }
        }
    }
}
