using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using MivaFen.Content;
using MivaFen.View.Wpf;

namespace MivaFen.View.Content
{
    /// <summary>
    /// Provides visual PDF content locator.
    /// </summary>
    public class PdfVisualContentLocator
    {
        /// <summary>
        /// Ininializes as new instance of PdfVisualContentLocator class.
        /// </summary>
        /// <param name="documentView">The reference on visual documnet view instance.</param>
        public PdfVisualContentLocator(PdfDocumentView documentView)
        {
            m_DocumentView = documentView;
            // -1 means no result is current; the next step moves to index 0.
            m_CurrentTextSearchResultIndex = -1;
        }
        
        /// <summary>
        /// Searches text on current page.
        /// </summary>
        /// <param name="text">The text to search.</param>
        /// <returns>Text search results collection./></returns>
        public PdfVisualTextSearchResultCollection SearchText(string text)
        {
            // The default searches only the current page, accent-sensitive, with every match
            // highlighted at once. Stepping through results is not possible after this call.
            return SearchText(text, PdfVisualSearchRange.CurrentPage, PdfVisualTextSearchOptions.AccentSensitiveSearch, false);
        }

        /// <summary>
        /// Searches text on visual document.
        /// </summary>
        /// <param name="text">The text to search.</param>
        /// <param name="searchRange">The search range.</param>
        /// <param name="searchOptions">The search options.</param>
        /// <param name="incrementalHighlight">The value specifying whether to highlight search results incrementaly, which allows to navigate between search results using <see cref="HighlightNextTextSearchResult()"/> or <see cref="HighlightPreviousTextSearchResult()"/>.</param>
        /// <returns>Text search results collection.</returns>
        public PdfVisualTextSearchResultCollection SearchText(string text, PdfVisualSearchRange searchRange,  PdfVisualTextSearchOptions searchOptions, bool incrementalHighlight)
        {
            List<PageContainer> pages = (List<PageContainer>)m_DocumentView.Pages;

            // Kept so that the Next and Previous methods refuse to step after a search that
            // highlighted everything at once.
            m_IncrementalHighlight = incrementalHighlight;

            int[] pagesToSearch = null;

            switch (searchRange)
            {
                case PdfVisualSearchRange.CurrentPage:
                    // PageNumber is used directly as an index into Pages, so it is taken to be
                    // zero-based.
                    pagesToSearch = new int[1] { m_DocumentView.PageNumber };
                    break;
                case PdfVisualSearchRange.VisiblePages:
                    var visiblePages = (HashSet<PageContainer>)m_DocumentView.VisiblePages;
                    pagesToSearch = new int[visiblePages.Count];
                    int pagesCount = 0;
                    foreach (PageContainer visiblePage in visiblePages)
                    {
                        // IndexOf returns -1 for a visible page that is not in Pages, and such an
                        // entry would make the page lookup below throw.
                        pagesToSearch[pagesCount++] = pages.IndexOf(visiblePage);
                    }
                    // Visible pages can come in any order, so sorting keeps the results in
                    // document order. For example, pages 5, 3, 4 are searched as 3, 4, 5.
                    Array.Sort(pagesToSearch);
                    break;
                case PdfVisualSearchRange.AllPages:
                    pagesToSearch = new int[pages.Count];
                    for (int i = 0; i < pagesToSearch.Length; i++)
                    {
                        pagesToSearch[i] = i;
                    }
                    break;
            }
            
            // The library numbers its flags differently (whole word 2, regex 4, ignore new-line 8) and
            // has no accent flags: case sensitivity keeps bit 1, the viewer's 8/16/32 move to 2/4/8.
            PdfTextSearchOptions textSearchOptions = (PdfTextSearchOptions)(((int)searchOptions & 1) | (((int)searchOptions >> 2) & 14));

            // A single extraction context is shared by every page searched in this call.
            var extractionContext = new PdfContentExtractionContext();

            // A new list is made on each search, so a collection returned earlier keeps the old
            // results and ClearTextSearchResults does not empty it.
            m_SearchResults = new List<PdfVisualTextSearchResult>();

            for (int i = 0; i < pagesToSearch.Length; i++)
            {
                PdfTextSearchResultCollection searchResults = new PdfContentExtractor(pages[pagesToSearch[i]].VisualPage.Page).SearchText(text, textSearchOptions, extractionContext);

                for (int s = 0; s < searchResults.Count; s++)
                {
                    m_SearchResults.Add(new PdfVisualTextSearchResult(searchResults[s], pages[pagesToSearch[i]].VisualPage));
                }
            }

            if (m_SearchResults.Count > 0)
            {
                if (incrementalHighlight)
                {
                    // Incremental mode starts at the first match, and Next then moves on to the
                    // second.
                    m_CurrentTextSearchResultIndex = 0;
                    bool success = m_DocumentView.HighlightSearchResult(m_SearchResults[m_CurrentTextSearchResultIndex]);
                }
                else
                {
                    // In highlight-all mode no result is current, and the whole list is handed to
                    // the view together.
                    m_CurrentTextSearchResultIndex = -1;
                    m_DocumentView.HighlightSearchResults(m_SearchResults);
                }
            }
            // When nothing matches, the view is left as it is and any earlier highlights stay. The
            // index is also unchanged.
            return new PdfVisualTextSearchResultCollection(m_SearchResults);
        }

        /// <summary>
        /// Higlights specific text search result and scrolls to it.
        /// </summary>
        /// <param name="result">The specific result to highlight.</param>
        /// <returns>The value specifying whether specific text search result was highlighted.</returns>
        public bool HighlightTextSearchResult(PdfVisualTextSearchResult result)
        {
            return m_DocumentView.HighlightSearchResult(result);
        }

        /// <summary>
        /// Highlights next text search result, if available, and scrolls to it. Search mode must be incremental.
        /// </summary>
        /// <returns>The value specifying whether next text search result was available and highlighted.</returns>
        public bool HighlightNextTextSearchResult()
        {
            return HighlightNextTextSearchResult(true);
        }

        /// <summary>
        /// Highlights next text search result, if available, and scrolls to it. Search mode must be incremental.
        /// </summary>
        /// <param name="wrap">The value specifying whether if current search result is the last one highlight first.</param>
        /// <returns>The value specifying whether next text search result was available and highlighted.</returns>
        public bool HighlightNextTextSearchResult(bool wrap)
        {
            // m_SearchResults is null until the first search, so calling this before any
            // SearchText throws.
            if (m_IncrementalHighlight == false || m_SearchResults.Count == 0)
            {
                return false;
            }

            m_CurrentTextSearchResultIndex++;
            // With 3 results the index runs 0, 1, 2. Without wrapping it stays at 3 and returns
            // false, so Previous then lands on 2.
            if (m_CurrentTextSearchResultIndex >= m_SearchResults.Count)
            {
                if (wrap)
                {
                    m_CurrentTextSearchResultIndex = 0;
                }
                else
                {
                    return false;
                }
            }
            return HighlightTextSearchResult(m_SearchResults[m_CurrentTextSearchResultIndex]);
        }

        /// <summary>
        /// Highlights previous text search result, if available, and scrolls to it. Search mode must be incremental.
        /// </summary>
        /// <returns>The value specifying whether previous text search result was available and highlighted.</returns>
        public bool HighlightPreviousTextSearchResult()
        {
            return HighlightPreviousTextSearchResult(true);
        }

        /// <summary>
        /// Highlights previous text search result, if available, and scrolls to it. Search mode must be incremental.
        /// </summary>
        /// <param name="wrap">The value specifying whether if current search result is the first one highlight last.</param>
        /// <returns>The value specifying whether previous text search result was available and highlighted.</returns>
        public bool HighlightPreviousTextSearchResult(bool wrap)
        {
            if (m_IncrementalHighlight == false || m_SearchResults.Count == 0)
            {
                return false;
            }

            m_CurrentTextSearchResultIndex--;
            // Without wrapping the index stays at -1, so a following Next moves to 0.
            if (m_CurrentTextSearchResultIndex < 0)
            {
                if (wrap)
                {
                   m_CurrentTextSearchResultIndex = (m_SearchResults.Count - 1);
                }
                else
                {
                    return false;
                }
            }
            return HighlightTextSearchResult(m_SearchResults[m_CurrentTextSearchResultIndex]);
        }

        /// <summary>
        /// Clears current text search highlights from visual document view.
        /// </summary>
        public void ClearTextSearchResults()
        {
            m_CurrentTextSearchResultIndex = -1;
            // Before any search the list is still null, so an empty one is made.
            if (m_SearchResults == null)
            {
                m_SearchResults = new List<PdfVisualTextSearchResult>();
            }
            m_SearchResults.Clear();
            // The view gets an empty list, which removes the highlights from every page.
            m_DocumentView.HighlightSearchResults(m_SearchResults);
        }

        private PdfDocumentView m_DocumentView;
        private List<PdfVisualTextSearchResult> m_SearchResults;
        private bool m_IncrementalHighlight = false;
        private int m_CurrentTextSearchResultIndex;
    }

    /// <summary>
    /// Represents visual search result.
    /// </summary>
    public class PdfVisualTextSearchResult
    {
        /// <summary>
        /// Initializes a new instance of the PdfVisualTextSearchResult class with specified text search result and PDF visual page owning the text search result.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Thrown when provided text search result is null.</exception>
        /// <param name="textSearchResult">The text search result.</param>
        /// <param name="visualPage">The visual page owning the text search result.</param>
        public PdfVisualTextSearchResult(PdfTextSearchResult textSearchResult, PdfVisualPage visualPage)
        {
            if(textSearchResult == null)
            {
                throw new ArgumentNullException("textSearchResult");
            }

            m_TextSearchResult = textSearchResult;
            // visualPage is not checked and may be null.
            m_VisualPage = visualPage;
        }

        /// <summary>
        /// Gets visual page owning the text search result.
        /// </summary>
        public PdfVisualPage VisualPage
        {
            get
            {
                return m_VisualPage;
            }
        }

        /// <summary>
        /// Gets text of the result.
        /// </summary>
        public string Text
        {
            get
            {
                return m_TextSearchResult.Text;
            }
        }

        /// <summary>
        /// Gets text fragments affected by the result.
        /// </summary>
        public PdfTextFragmentCollection TextFragments
        {
            get
            {
                return m_TextSearchResult.TextFragments;
            }
        }

        /// <summary>
        /// Gets bounds of the result on page.
        /// </summary>
        public Graphics.PdfVisualRectangle VisualBounds
        {
            get
            {
                return m_TextSearchResult.VisualBounds;
            }
        }

        /// <summary>
        /// Gets typographic bounds of the result on page.
        /// </summary>
        public Graphics.PdfVisualRectangle TypographicVisualBounds
        {
            get
            {
                return m_TextSearchResult.TypographicVisualBounds;
            }
        }

        public override string ToString()
        {
            return Text;
        }

        private PdfTextSearchResult m_TextSearchResult;
        private PdfVisualPage m_VisualPage;
    }

    /// <summary>
    /// Represents result of visual PDF document text search.
    /// </summary>
    public class PdfVisualTextSearchResultCollection : ReadOnlyCollection<PdfVisualTextSearchResult>
    {
        /// <summary>
        /// Wraps the list without copying it, so it stays read-only only for callers.
        /// </summary>
        internal PdfVisualTextSearchResultCollection(IList<PdfVisualTextSearchResult> resultCollection) : base(resultCollection)
        {

        }
    }
}
