/*
 * Holds the visual stack for one page. A one-pixel black Border wraps a content canvas that holds
 * the page's element visuals. On top of it sit a markup layer (DockingPaneResolver) and a
 * search-highlight layer (BookmarkTree), added later so they draw above the content.
 * AllocateBitmap sizes and places the whole stack from the page's dimensions as scaled by the
 * view. ExtractConnection only updates the sizes. Both then redraw the search highlights. Two
 * methods convert points between page units and canvas pixels. Most of the remaining overrides
 * pass the content canvas to base-class helpers and then call the same member on each OutlineType
 * child.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using MivaFen.Annotations;
    using MivaFen.Content;
    using MivaFen.Graphics;
    using MivaFen.View.Annotations;
    using MivaFen.View.Content;

    internal class FunctionContext : StoreLoader
    {
        private Border border;

        private DockingPaneResolver markupLayer;

        private BookmarkTree searchLayer;

        private DockingPaneToken contentCanvas;

        internal FunctionContext(ToolbarQueue page)
            : base(page)
        {
            border = new Border();
            Children.Add(border);
            contentCanvas = new DockingPaneToken(page);
            border.Child = contentCanvas;

            // Element visuals are created from the page's FormatTextFile list in list order, so
            // their z-order follows that list.
            for (var i = 0; i < page.FormatTextFile.Count; i++)
            {
                OutlineType element = page.FormatTextFile[i]
                    .ReplaceAssistant();

                contentCanvas.Children.Add(element);
            }

            // Added after the border, so the markup and search layers render above the page
            // content; the search layer is added last and is topmost.
            markupLayer = new DockingPaneResolver(this);
            Children.Add(markupLayer);
            searchLayer = new BookmarkTree(this);
            Children.Add(searchLayer);
        }

        internal DockingPaneToken ReplaceAssistant
        {
            get
            {
                return contentCanvas;
            }
        }

        /// <summary>
        /// Returns the index of the first child that is not a QueueSettings, that is, the count of
        /// leading QueueSettings children. If every child is one, it returns Count, and for an
        /// empty canvas it returns 0.
        /// </summary>
        internal int ConnectOutline
        {
            get
            {
                var index = 0;

                for (index = 0; index < contentCanvas.Children.Count; index++)
                {
                    if (((contentCanvas.Children[index] is QueueSettings) == false))
                    {
                        break;
                    }
                }

                return index;
            }
        }

        internal override void AllocateBitmap()
        {
            ToolbarQueue page = userDataDisposed as ToolbarQueue;
            PdfDocumentView view = page.ReplaceSelection;

            // The content size is the page size passed through the view's HideMenu; the outer size
            // adds 2 for the one-pixel border on each side.
            contentCanvas.Width = view.HideMenu(page.RebuildGroup);
            contentCanvas.Height = view.HideMenu(page.CleanQueue);
            // Shifted left and up by 1 so that the content canvas, placed at (1,1) inside, lines
            // up with the page's own position.
            Canvas.SetLeft(this, view.HideMenu(page.BuildEditor) - 1);
            Canvas.SetTop(this, view.HideMenu(page.RebuildConfig) - 1);

            // For example, content of 600 by 800 gives an outer size of 602 by 802.
            Width = 2 + contentCanvas.Width;
            Height = 2 + contentCanvas.Height;
            Background = Brushes.White;
            border.Width = Width;
            border.Height = Height;
            border.BorderBrush = Brushes.Black;
            border.BorderThickness = new Thickness(1);
            Canvas.SetLeft(contentCanvas, 1);
            Canvas.SetTop(contentCanvas, 1);

            for (var i = 0; i < contentCanvas.Children.Count; i++)
            {
                OutlineType element = contentCanvas.Children[i] as OutlineType;

                if (element != null)
                {
                    element.AllocateBitmap();
                }
            }

            // Search highlights are rebuilt after every layout, because their figures are in
            // canvas pixels and go stale when the size changes.
            GenerateAspect(
                (userDataDisposed as ToolbarQueue).ExtractConnection);
        }

        /// <summary>
        /// A lighter resize: it updates the sizes but not the position, border style or background,
        /// and it calls ToggleDialog(true) on the elements instead of AllocateBitmap.
        /// </summary>
        internal void ExtractConnection()
        {
            ToolbarQueue page = userDataDisposed as ToolbarQueue;
            PdfDocumentView view = page.ReplaceSelection;

            contentCanvas.Width = view.HideMenu(page.RebuildGroup);
            contentCanvas.Height = view.HideMenu(page.CleanQueue);

            Width = 2 + contentCanvas.Width;
            Height = 2 + contentCanvas.Height;
            border.Width = Width;
            border.Height = Height;

            for (var i = 0; i < contentCanvas.Children.Count; i++)
            {
                OutlineType element = contentCanvas.Children[i] as OutlineType;

                if (element != null)
                {
                    element.ToggleDialog(true);
                }
            }

            GenerateAspect(
                (userDataDisposed as ToolbarQueue).ExtractConnection);
        }

        internal override Point ResolveTemplate(
            double x, double y)
        {
            // Canvas-to-page conversion that divides by the outer Width and Height, which include
            // the border. For example, with Width 602 and a page width of 612, x = 301 becomes
            // 306.
            x = x / Width *
                (userDataDisposed as ToolbarQueue).DisconnectProject.Page.Width;

            double pageY = y / Height *
                (userDataDisposed as ToolbarQueue).DisconnectProject.Page.Height;

            return new Point(x, pageY);
        }

        internal Point FormatTextFile(double x, double y)
        {
            var pdfPage = (userDataDisposed as ToolbarQueue).DisconnectProject.Page;

            // The inverse direction, page units to canvas pixels, used by BookmarkTree for
            // highlight corners.
            x = x / pdfPage.Width * Width;
            double canvasY = y / pdfPage.Height * Height;

            return new Point(x, canvasY);
        }

        internal override void EditStore()
        {
            ToolbarQueue page = userDataDisposed as ToolbarQueue;
            // Existing element visuals are removed first so that rebuilding does not leave
            // duplicates.
            PublishProject();
            // New visuals are inserted after the leading QueueSettings children and ahead of any
            // other remaining children, which keeps them in their earlier stacking position.
            int insertIndex = ConnectOutline;

            for (var i = 0; i < page.FormatTextFile.Count; i++)
            {
                OutlineType element = page.FormatTextFile[i]
                    .ReplaceAssistant();

                contentCanvas.Children.Insert(insertIndex, element);
                insertIndex++;
            }
        }

        internal void DisconnectProject(
            PdfTextMarkupAnnotationType markupType,
            PdfTextFragmentCollection fragments,
            int value1,
            int value2,
            int value3,
            int value4)
        {
            markupLayer.ViewIcon(markupType, fragments, value1, value2,
                value3, value4);
        }

        internal void DeployDrive()
        {
            markupLayer.TestCondition();
        }

        /// <summary>
        /// The highlight layer is invalidated after its geometry changes, so it redraws.
        /// </summary>
        internal void GenerateAspect(
            List<PdfVisualTextSearchResult> results)
        {
            searchLayer.EnableControl(results);
            searchLayer.InvalidateVisual();
        }

        internal void FormatDatabase()
        {
            searchLayer.ConnectStub();
        }

        /// <summary>
        /// Forwards to CheckFile with a fixed first argument of 0.
        /// </summary>
        internal void TestNode(int value1, int value2, int value3)
        {
            userDataDisposed.CheckFile(0, value1, value2, value3);
        }

        internal override void CloneStore(IEnumerable<ToolboxList> items)
        {
            CloneStore(contentCanvas, items, 0);
        }

        internal override
        void ChangeActivity(Dictionary<long, ToolboxList> items)
        {
            ChangeActivity(contentCanvas, items);
        }

        internal override void BuildProject()
        {
            BuildProject(contentCanvas);

            for (var i = 0; i < contentCanvas.Children.Count; i++)
            {
                OutlineType element = contentCanvas.Children[i] as OutlineType;

                if (element != null)
                {
                    element.BuildProject();
                }
            }
        }

        internal override void RemoveRegistry()
        {
            RemoveRegistry(contentCanvas);
        }

        internal override void PublishAssembly()
        {
            PublishAssembly(contentCanvas);

            for (var i = 0; i < contentCanvas.Children.Count; i++)
            {
                OutlineType element = contentCanvas.Children[i] as OutlineType;

                if (element != null)
                {
                    element.PublishAssembly();
                }
            }
        }

        internal override
        void AttachNode(Dictionary<long, ToolboxList> items)
        {
            AttachNode(contentCanvas, items);
        }

        internal override void OpenMenuItem()
        {
            OpenMenuItem(contentCanvas);

            for (var i = 0; i < contentCanvas.Children.Count; i++)
            {
                OutlineType element = contentCanvas.Children[i] as OutlineType;

                if (element != null)
                {
                    element.OpenMenuItem();
                }
            }
        }

        internal override void UncheckTeltanex()
        {
            UncheckTeltanex(contentCanvas);

            for (var i = 0; i < contentCanvas.Children.Count; i++)
            {
                OutlineType element = contentCanvas.Children[i] as OutlineType;

                if (element != null)
                {
                    element.UncheckTeltanex();
                }
            }
        }

        internal override void TestVector()
        {
            for (var i = 0; i < contentCanvas.Children.Count; i++)
            {
                OutlineType element = contentCanvas.Children[i] as OutlineType;

                if (element != null)
                {
                    element.TestVector();
                }
            }

            // Each element is told first, while still in the canvas; then the children and the
            // inherited idList are cleared together.
            contentCanvas.Children.Clear();
            idList.Clear();
        }

        internal void PublishProject()
        {
            // Walks backward so that RemoveAt does not shift the indexes still to be visited.
            for (var i = contentCanvas.Children.Count - 1; i >= 0; i--)
            {
                if (contentCanvas.Children[i] is OutlineType)
                {
                    contentCanvas.Children.RemoveAt(i);
                }
            }
        }
    }
}
