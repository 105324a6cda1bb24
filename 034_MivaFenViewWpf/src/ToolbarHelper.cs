/*
 * Tracks a rectangle dragged across the thumbnails view and the pages it selects. HideActivity
 * sets the rectangle from two drag points. SelectGroup turns it into sorted page indices by
 * intersecting each thumbnail's bounds. BatchBuildForm(int[]) moves the highlight from the old
 * selection to the new one, and Build and CloneXmlFile reset the state.
 */
using MivaFen.View.Wpf;
using System;
using System.Collections.Generic;
using System.Windows;

namespace MivaFen.View.Wpf;

internal class ToolbarHelper
{
    private PdfThumbnailsView thumbnailsView;
    private Rect selectionRect;
    private int[] selectedPages;
    internal ToolbarHelper(PdfThumbnailsView thumbnailsView)
    {
        this.thumbnailsView = thumbnailsView;
        selectionRect = new Rect();
    }

    internal int[] ExtractIcon => selectedPages;

    internal int AddDatabase => selectedPages is not null ? selectedPages.Length : 0;

    /// <summary>
    /// A click without a drag gives zero width or height, so this stays false.
    /// </summary>
    internal bool ChangeGroup => selectionRect.Width > 0 && selectionRect.Height > 0;

    internal void CloneXmlFile()
    {
        selectionRect.X = 0;
        selectionRect.Y = 0;
        selectionRect.Width = 0;
        selectionRect.Height = 0;
    }

    /// <summary>
    /// Normalizes the drag so width and height are never negative. Example: start (50, 40) and end
    /// (10, 60) give X 10, width 40, Y 40, height 20.
    /// </summary>
    internal void HideActivity(Point start, Point end)
    {
        selectionRect.X = start.X;
        var width = end.X - start.X;
        if (width < 0)
        {
            selectionRect.X = end.X;
            width = -width;
        }
        selectionRect.Width = width;

        selectionRect.Y = start.Y;
        var height = end.Y - start.Y;
        if (height < 0)
        {
            selectionRect.Y = end.Y;
            height = -height;
        }
        selectionRect.Height = height;
    }

    internal void BatchBuildForm()
    {
        var pages = SelectGroup();
        BatchBuildForm(pages);
    }

    internal void Build()
    {
        // Only the currently visible pages are unhighlighted here, unlike BatchBuildForm, which
        // clears by stored index.
        foreach (var page in (HashSet<StoreLayout>) thumbnailsView.VisiblePages)
        {
            page.DisconnectToolbar();
        }

        selectedPages = null;
        selectionRect = new Rect();
    }

    internal void BatchBuildForm(int[] pages)
    {
        var viewPages = (List<StoreLayout>) thumbnailsView.Pages;
        // Each entry is used as a position in thumbnailsView.Pages. Old highlights are removed
        // before the array is replaced.
        if (selectedPages is not null)
        {
            for (var i = 0; i < selectedPages.Length; i++)
            {
                viewPages[selectedPages[i]].DisconnectToolbar();
            }
        }
        selectedPages = pages;
        if (selectedPages is not null)
        {
            for (var i = 0; i < selectedPages.Length; i++)
            {
                viewPages[selectedPages[i]].AddQueue(thumbnailsView.SelectionRectangleAppearance);
            }
        }
        else
        {
            // A null selection also clears the rectangle.
            selectionRect = new Rect();
        }
    }

    internal bool ExitView(StoreLayout page)
    {
        var pageIndex = ((List<StoreLayout>) thumbnailsView.Pages).IndexOf(page);
        return selectedPages is not null && Array.IndexOf(selectedPages, pageIndex) != -1;
    }

    internal int[] SelectGroup()
    {
        var result = new List<int>();
        var viewPages = (List<StoreLayout>) thumbnailsView.Pages;
        for (var i = 0; i < viewPages.Count; i++)
        {
            // Thumbnail bounds are built from the four values in Rect's x, y, width, height order.
            var pageRect = new Rect(viewPages[i].IncreaseView, viewPages[i].GenerateEmulator, viewPages[i].ResolveResource, viewPages[i].ListDomain);
            if (pageRect.IntersectsWith(selectionRect))
            {
                result.Add(thumbnailsView.Document.Pages.IndexOf(viewPages[i].EnableDockingPane));
            }
        }
        // Sorting gives ascending indices regardless of thumbnail order.
        result.Sort();
        return result.ToArray();
    }
}
