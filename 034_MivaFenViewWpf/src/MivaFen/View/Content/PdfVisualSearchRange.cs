/*
 * Scope choices for a search: current page, visible pages or all pages.
 */
namespace MivaFen.View.Content
{
    public enum PdfVisualSearchRange
    {
        CurrentPage = 0,
        VisiblePages = 1,
        AllPages = 2
    }
}
