namespace MivaFen.View.Wpf
{
    using MivaFen.Forms;
    using MivaFen.Content;
    using MivaFen.Annotations;
    using System.Windows;
    using System.Windows.Input;

    internal class ServerContext : TreeNodeOptions
    {
        /// <summary>
        /// This is the tool created by the last left press on a page, and it is null until then.
        /// </summary>
        private TreeNodeOptions currentTool;
        private PathVisualAppearance markupAppearance;
        private PdfTextMarkupAnnotationType markupType;

        internal ServerContext(PdfDocumentView documentView, PathVisualAppearance markupAppearance, PdfTextMarkupAnnotationType markupType) : base(documentView)
        {
            this.markupAppearance = markupAppearance;
            this.markupType = markupType;
        }

        internal override bool ResolveAction(KeyEventArgs e)
        {
            if (this.currentTool == null)
            {
                return true;
            }
            return this.currentTool.ResolveAction(e);
        }

        /// <summary>
        /// This only acts while a LineSerializer is current; with a selection tool or no tool it
        /// does nothing.
        /// </summary>
        internal void FindDirectory(Point firstPoint, Point secondPoint)
        {
            LineSerializer textTool = this.currentTool as LineSerializer;
            if (textTool == null)
            {
                return;
            }
            textTool.FindDirectory(firstPoint, secondPoint);
        }

        internal override bool EnableDockingPane(Point point, MouseButton button)
        {
            if (this.currentTool == null)
            {
                return true;
            }
            return this.currentTool.EnableDockingPane(point, button);
        }

        internal override void BuildReference(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            // A press on a different page first calls AddSymbol on the current tool. Because
            // managerInstance is reassigned before CompleteCurrentTool, the replay below then runs
            // against the new page.
            if (pageLayout != this.managerInstance)
            {
                if (this.managerInstance != null)
                {
                    this.currentTool?.AddSymbol();
                }
            }
            if (button == MouseButton.Left)
            {
                if (pageLayout != null)
                {
                    this.managerInstance = pageLayout;
                    this.CompleteCurrentTool();
                    // Text fragments for the pressed page come from the document through the
                    // view's UI sync context. SplitOutline returns -1 when viewPoint hits no
                    // character.
                    PdfTextFragmentCollection textFragments = this.valuesMap.Document.OpenAspect(this.valuesMap.UISyncContext, pageLayout.EnableDockingPane.Page).CloneXmlFile;
                    int charIndex = 0;
                    if (LineSerializer.SplitOutline(pageLayout, textFragments, viewPoint, out charIndex) != -1)
                    {
                        this.currentTool = new LineSerializer(this.valuesMap, this.markupAppearance, this.markupType);
                    }
                    else
                    {
                        this.currentTool = new ComponentSettings(this.valuesMap, this.valuesMap.SelectionRectangleAppearance, true);
                    }
                    // The new tool receives the same press, so it starts its gesture from this
                    // point.
                    this.currentTool.BuildReference(pageLayout, viewPoint, pagePoint, button);
                }
            }
        }

        internal override void CleanStore(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            if (this.currentTool == null)
            {
                return;
            }
            this.currentTool.CleanStore(pageLayout, viewPoint, pagePoint, button);
        }

        internal override void HideControl(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            if (this.currentTool == null)
            {
                return;
            }
            this.currentTool.HideControl(pageLayout, viewPoint, pagePoint, button);
        }

        internal override void DisableCondition(StoreLayout pageLayout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            if (this.currentTool == null)
            {
                return;
            }
            this.currentTool.DisableCondition(pageLayout, viewPoint, pagePoint, button);
        }

        internal override void CleanDeployment(int value)
        {
            if (this.currentTool == null)
            {
                return;
            }
            this.currentTool.CleanDeployment(value);
        }

        /// <summary>
        /// This wraps up through CompleteCurrentTool, which does nothing before the first press on
        /// a page.
        /// </summary>
        internal override void AddSymbol()
        {
            this.CompleteCurrentTool();
        }

        private void CompleteCurrentTool()
        {
            if ((this.currentTool != null) && (this.managerInstance != null))
            {
                // The replay point is built from the page's IncreaseView and GenerateEmulator
                // values and is used as both the view and the page point.
                Point point = new Point((double) this.managerInstance.IncreaseView, (double) this.managerInstance.GenerateEmulator);
                // A left press and release at the same point are followed by AddSymbol.
                // currentTool still refers to the finished tool afterwards.
                this.currentTool.BuildReference(this.managerInstance, point, point, MouseButton.Left);
                this.currentTool.HideControl(this.managerInstance, point, point, MouseButton.Left);
                this.currentTool.AddSymbol();
            }
        }
    }
}
