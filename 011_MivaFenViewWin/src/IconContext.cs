/*
 * Routes mouse, key, paint and zoom events for a page to one inner handler, which it picks on each
 * left-button press. A press first finishes any current handler. It then asks
 * ActivityOptions.CopyBitmap whether the point hits the page's text fragments. A hit installs an
 * ActivityOptions built from the stored appearance and markup type, and a miss installs an
 * IconProvider that draws a selection rectangle. The new handler receives the same press, and each
 * later event is passed on to it.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using MivaFen.Annotations;
namespace MivaFen.View.Win
{
    internal class IconContext : ComponentType
    {
        /// <summary>
        /// Handler chosen on the last left press. It is null until then, so each forwarding method
        /// checks it first.
        /// </summary>
        private ComponentType previousMessage;
        private PathVisualAppearance filterPosition;
        private PdfTextMarkupAnnotationType reasonID;

        internal IconContext(PdfDocumentView reasonSet, PathVisualAppearance wrapperSet, PdfTextMarkupAnnotationType queryID) : base(reasonSet)
        {
            filterPosition = wrapperSet;
            reasonID = queryID;
        }
        internal override bool DeletePane(KeyEventArgs reasonSet)
        {
            // With no handler yet, key input is answered with true, the same default TestNetwork
            // uses.
            if (previousMessage == null)
                return true;
            return previousMessage.DeletePane(reasonSet);
        }
        internal override bool TestNetwork(Point reasonSet, MouseButtons wrapperSet)
        {
            if (previousMessage == null)
                return true;
            return previousMessage.TestNetwork(reasonSet, wrapperSet);
        }
        internal override void ListPartition(ActivatorStream reasonSet, Point wrapperSet, MouseButtons queryID)
        {

            // Only left presses switch handlers; other buttons are ignored here and are not
            // forwarded.
            if (queryID == MouseButtons.Left)
            {

                // Presses that carry no page are ignored.
                if (reasonSet != null)
                {
                    // Runs before userDataCache is replaced, so the outgoing handler is completed
                    // on the page where it was started.
                    PrintControl();
                    userDataCache = reasonSet;
                    PdfTextFragmentCollection lineCollection = handlerHeader.Document.OrderOptions(handlerHeader.UISyncContext, reasonSet.CloseDatabase.Page).IncreaseStream;
                    int count2 = 0;
                    // A result of -1 means no text fragment was found under the press point.
                    int highlightSelectArea = ActivityOptions.CopyBitmap(reasonSet, lineCollection, wrapperSet, out count2);

                    if (highlightSelectArea != -1)
                    {

                        previousMessage = new ActivityOptions(handlerHeader, filterPosition, reasonID);
                    }
                    else

                        previousMessage = new IconProvider(handlerHeader, handlerHeader.SelectionRectangleAppearance, true);

                    // The new handler has not seen this press yet, so it is forwarded to start its
                    // own drag.
                    previousMessage.ListPartition(reasonSet, wrapperSet, queryID);


                }

            }

        }

        internal override void AddAction(ActivatorStream reasonSet, Point wrapperSet, MouseButtons queryID)
        { 

            // Copied to a local before the null check; the other forwarding methods below follow
            // the same pattern.
            ComponentType previousMessage = this.previousMessage;
            if (previousMessage != null)
            {
                previousMessage.AddAction(reasonSet, wrapperSet, queryID);
            }
        }

        internal override void HideCommand(ActivatorStream reasonSet, Point wrapperSet, MouseButtons queryID)
        { 


            previousMessage?.HideCommand(reasonSet, wrapperSet, queryID);
        }

        internal override void HideStore(ActivatorStream e, Point capturedMousePosition, MouseButtons eventArgs)
        { 

            ComponentType previousMessage = this.previousMessage;
            if (previousMessage != null)
            {
                previousMessage.HideStore(e, capturedMousePosition, eventArgs);
            }
        }

        internal override void RebuildImage(System.Drawing.Graphics e)
        {

            ComponentType previousMessage = this.previousMessage;
            if (previousMessage != null)
            {
                previousMessage.RebuildImage(e);
            }
        }

        internal override void UncheckSolution(int ratingNum)
        {
            ComponentType previousMessage = this.previousMessage;
            if (previousMessage != null)
            {
                previousMessage.UncheckSolution(ratingNum);
            }
        }

        protected override void HidePartition()
        {

            // Ending this handler completes and disposes the inner one.
            PrintControl();
        }
        private void PrintControl()
        {

            if (previousMessage != null)
            {
                // Sends the inner handler a left press and then a release at the point built from
                // the page's HideStore and DeletePane values, and then disposes it.
                Point wrapperSet = new Point(userDataCache.HideStore, userDataCache.DeletePane);
                previousMessage.ListPartition(userDataCache, wrapperSet, MouseButtons.Left);
                previousMessage.HideCommand(userDataCache, wrapperSet, MouseButtons.Left);
                previousMessage.Dispose();
            }
        }
    }
}
