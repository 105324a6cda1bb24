/*
 * Content-selection handler that chooses, on each left press, between text selection and a
 * rectangle drag, then forwards input to an inner handler. A press that ProcessIcon finds on a
 * text fragment of the page gets a ControlQueue with this object's appearance and markup type. Any
 * other press gets an OutlineDesigner with the view's selection appearance that keeps its
 * rectangle drawn. Until the first such press, queries answer true and other events are dropped.
 */
namespace MivaFen.View.Win
{
    using System.Drawing;
    using System.Windows.Forms;
    using MivaFen.Content;
    using MivaFen.Annotations;

    internal class TeltanexService : ActivatorOptions
    {
        /// <summary>
        /// Inner handler chosen by the most recent left press; null until the first one.
        /// </summary>
        private ActivatorOptions logSet;
        private PathVisualAppearance sessionEnabled;
        private PdfTextMarkupAnnotationType colorCollection;

        internal TeltanexService(PdfDocumentView dataSet, PathVisualAppearance keywordsList, PdfTextMarkupAnnotationType lineList)
            : base(dataSet)
        {
            this.sessionEnabled = keywordsList;
            this.colorCollection = lineList;
        }

        internal override bool ExitOutline(KeyEventArgs dataSet)
        {
            if (this.logSet == null)
            {
                return true;
            }

            return this.logSet.ExitOutline(dataSet);
        }

        internal override bool ReduceTextFile(Point dataSet, MouseButtons keywordsList)
        {
            if (this.logSet == null)
            {
                return true;
            }

            return this.logSet.ReduceTextFile(dataSet, keywordsList);
        }

        internal override void ReplaceBuilder(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            if (lineList == MouseButtons.Left)
            {
                if (dataSet != null)
                {
                    // The previous inner handler is closed out on its own page and disposed before
                    // it is replaced.
                    this.QuoteSymbol();
                    this.childUri = dataSet;
                    // Text fragments of the pressed page, fetched from the document for this view.
                    // ProcessIcon returns -1 when the point lies on none of them.
                    PdfTextFragmentCollection eventArgs = this.lastOptions.Document.ExitDevice(this.lastOptions, dataSet.RegisterImage.Page).LoadRegistry;
                    int tmpPos;
                    if (ControlQueue.ProcessIcon(dataSet, eventArgs, keywordsList, out tmpPos) != -1)
                    {
                        this.logSet = new ControlQueue(this.lastOptions, this.sessionEnabled, this.colorCollection);
                    }
                    else
                    {
                        this.logSet = new OutlineDesigner(this.lastOptions, this.lastOptions.SelectionRectangleAppearance, true);
                    }

                    // The new handler gets the same press, so its own drag state starts from this
                    // point.
                    this.logSet.ReplaceBuilder(dataSet, keywordsList, lineList);
                }
            }
        }

        internal override void AllocateTreeNode(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            switch (logSet)
            {
                case null:
                    break;
                default:
                    this.logSet.AllocateTreeNode(dataSet, keywordsList, lineList);
                    break;
            }
        }

        internal override void DisconnectPane(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            this.logSet?.DisconnectPane(dataSet, keywordsList, lineList);
        }

        internal override void ReplaceFile(OutlineSet dataSet, Point keywordsList, MouseButtons lineList)
        {
            this.logSet?.ReplaceFile(dataSet, keywordsList, lineList);
        }

        internal override void DisposeNode(Graphics dataSet)
        {
            switch (logSet)
            {
                case null:
                    break;
                default:
                    this.logSet.DisposeNode(dataSet);
                    break;
            }
        }

        /// <summary>
        /// Only the inner handler is rescaled; this object's own stored zoom is left as it was.
        /// </summary>
        internal override void ClearMemory(int dataSet)
        {
            this.logSet?.ClearMemory(dataSet);
        }

        /// <summary>
        /// Dispose cleanup: closes out and disposes the current inner handler.
        /// </summary>
        protected override void JoinVector()
        {
            this.QuoteSymbol();
        }

        /// <summary>
        /// Ends the inner handler's interaction by sending a left press and then a release at
        /// childUri's origin, then disposes it; logSet keeps its reference afterwards.
        /// </summary>
        private void QuoteSymbol()
        {
            if (this.logSet != null)
            {
                Point keywordsList = new Point(this.childUri.JoinVector, this.childUri.ReplaceFile);
                this.logSet.ReplaceBuilder(this.childUri, keywordsList, MouseButtons.Left);
                this.logSet.DisconnectPane(this.childUri, keywordsList, MouseButtons.Left);
                this.logSet.Dispose();
            }
        }
    }
}
