/*
 * Tracks a rubber-band selection over thumbnail pages: PublishComponent turns two drag points into
 * a normalized rectangle, BatchBuildPage hit-tests page bounds against it through DeployOutline
 * and swaps the highlighted pages, and PrintDisk answers whether a given page is selected. The
 * rectangle and the index array are the shared state. SelectControl and a null index set reset
 * both, while ProcessAssistant only zeroes the rectangle.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal class ActionConverter
    {
        private PdfThumbnailsView thumbnailsView;
        private Rect selectionRectangle;
        /// <summary>
        /// Sorted indexes of the currently highlighted pages, or null when nothing is selected;
        /// BatchBuildPage unhighlights the old set before storing a new one.
        /// </summary>
        private int[] selectedIndexes;

        internal ActionConverter(PdfThumbnailsView thumbnailsView)
        {
            this.thumbnailsView = thumbnailsView;
            this.selectionRectangle = new Rect();
        }

        internal int[] CopyAddin { get { return this.selectedIndexes; } }

        internal int ProcessSelection
        {
            get { return this.selectedIndexes == null ? 0 : this.selectedIndexes.Length; }
        }

        internal bool ShowCondition
        {
            // A zero-size rectangle, as left by ProcessAssistant or by a click without a drag,
            // reports false.
            get { return this.selectionRectangle.Width > 0 && this.selectionRectangle.Height > 0; }
        }

        internal void ProcessAssistant()
        {
            this.selectionRectangle.X = 0;
            this.selectionRectangle.Y = 0;
            this.selectionRectangle.Width = 0;
            this.selectionRectangle.Height = 0;
        }

        /// <summary>
        /// Example: start (50,80) and end (20,100) give X=20, Width=30, Y=80, Height=20.
        /// </summary>
        internal void PublishComponent(Point startPoint, Point endPoint)
        {
            this.selectionRectangle.X = startPoint.X;
            double diff = endPoint.X - startPoint.X;

            // A negative difference is negated and the other point becomes the origin, because
            // Rect throws on a negative Width or Height.
            if (diff < 0d)
            {
                this.selectionRectangle.X = endPoint.X;
                diff = -diff;
            }

            this.selectionRectangle.Width = diff;
            this.selectionRectangle.Y = startPoint.Y;
            diff = endPoint.Y - startPoint.Y;

            if (diff < 0d)
            {
                this.selectionRectangle.Y = endPoint.Y;
                diff = -diff;
            }

            this.selectionRectangle.Height = diff;
        }

        internal void BatchBuildPage()
        {
            // Hit-testing comes first, then the highlights are swapped, so the old set is cleared
            // via SelectComponent before the new set is painted.
            int[] intersectIndexes = this.DeployOutline();
            this.BatchBuildPage(intersectIndexes);
        }

        internal void SelectControl()
        {
            // Resets every visible page, not only the selected ones, then forgets both the
            // selection and the rectangle.
            foreach (ConnectionEditor pagePresentation in (HashSet<ConnectionEditor>)this.thumbnailsView.VisiblePages)
            {
                pagePresentation.SelectComponent();
            }

            this.selectedIndexes = null;
            this.selectionRectangle = new Rect();
        }

        internal void BatchBuildPage(int[] indexes)
        {
            List<ConnectionEditor> visiblePages = (List<ConnectionEditor>)this.thumbnailsView.Pages;

            // The old indexes are cleared first, so a page that is in both sets ends up
            // highlighted by the second loop.
            if (this.selectedIndexes != null)
            {
                for (int i = 0; i < this.selectedIndexes.Length; i++)
                {
                    visiblePages[this.selectedIndexes[i]].SelectComponent();
                }
            }

            this.selectedIndexes = indexes;

            if (this.selectedIndexes != null)
            {
                for (int i = 0; i < this.selectedIndexes.Length; i++)
                {
                    visiblePages[this.selectedIndexes[i]].DisableLine(this.thumbnailsView.SelectionRectangleAppearance);
                }
            }
            else
            {
                // A null set also discards the rectangle, so ShowCondition becomes false.
                this.selectionRectangle = new Rect();
            }
        }

        internal bool PrintDisk(ConnectionEditor page)
        {
            // Membership is checked by the page's position in the Pages list; with no selection
            // the result is false.
            int index = ((List<ConnectionEditor>)this.thumbnailsView.Pages).IndexOf(page);

            if (this.selectedIndexes != null)
            {
                return Array.IndexOf<int>(this.selectedIndexes, index) != -1;
            }

            return false;
        }

        internal int[] DeployOutline()
        {
            List<int> indexes = new List<int>();
            List<ConnectionEditor> visiblePages = (List<ConnectionEditor>)this.thumbnailsView.Pages;

            for (int i = 0; i < visiblePages.Count; i++)
            {
                // Page bounds are built from four members in Rect's (x, y, width, height) order.
                Rect pageIntersection = new Rect(visiblePages[i].RegisterDrive, visiblePages[i].PrintToolbox, visiblePages[i].SortGroup, (double)visiblePages[i].ReplacePath);

                if (pageIntersection.IntersectsWith(this.selectionRectangle))
                {
                    // The stored value is the page's index in the document, not its position in
                    // the Pages list.
                    indexes.Add(this.thumbnailsView.Document.Pages.IndexOf(visiblePages[i].SplitSelection));
                }
            }

            // Sorting makes the result ascending regardless of the order of the thumbnails.
            indexes.Sort();

            return indexes.ToArray();
        }
    }
}
