/*
 * Decides which pages a multi-page view shows and how they are placed in a grid. A layout has a
 * row count and a column count, where zero means that dimension grows with the number of pages.
 * The constructor and setters never let both counts be zero; that case becomes one column.
 * GetRangeForDisplay picks the inclusive range of pages to show, and GetLayout turns such a range
 * into a row-by-column array of page numbers.
 */
using System;

namespace MivaFen.View
{
    /// <summary>
    /// Inclusive range of page indexes, from Start to End.
    /// </summary>
    internal class PageDisplayRange
    {
        internal int Start;
        internal int End;

        internal PageDisplayRange(int start, int end)
        {
            this.Start = start;
            this.End = end;
        }
    }

    public class PdfPageDisplayLayout
    {
        private int rows;
        private int columns;

        /// <summary>
        /// The default layout is a single column whose row count follows the number of pages.
        /// </summary>
        public PdfPageDisplayLayout()
        {
            this.columns = 1;
            this.rows = 0;
        }

        /// <summary>
        /// Negative counts are clamped to zero here rather than rejected, unlike the setters, which
        /// throw.
        /// </summary>
        public PdfPageDisplayLayout(int rows, int columns)
        {
            if (rows <= 0)
                rows = 0;

            if (columns <= 0)
                columns = 0;

            if (rows == 0 && columns == 0)
            {
                rows = 0;
                columns = 1;
            }

            this.columns = columns;
            this.rows = rows;
        }

        public int Rows
        {
            get
            {
                return this.rows;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("rows cannot be less than zero.");

                rows = value;

                if (rows == 0 && columns == 0)
                    columns = 1;
            }
        }

        public int Columns
        {
            get
            {
                return this.columns;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("columns cannot be less than zero.");

                columns = value;

                // Setting Columns to zero while Rows is zero leaves Columns at one.
                if (rows == 0 && columns == 0)
                    columns = 1;
            }
        }

        /// <summary>
        /// When either count is zero, the whole document from 0 to pageCount - 1 is returned.
        /// Otherwise a window of rows * columns pages starts at pageNumber and is pulled back so
        /// that it ends on the last page. For example, rows 2, columns 2, pageCount 10 and
        /// pageNumber 8 give end 11, which is clamped to 9, with start 6.
        /// </summary>
        internal PageDisplayRange GetRangeForDisplay(int pageNumber, int pageCount)
        {
            PageDisplayRange range = new PageDisplayRange(0, pageCount - 1);

            if (rows > 0 && columns > 0)
            {
                int range_start = pageNumber;
                int range_end = range_start + rows * columns - 1;

                if (range_end >= pageCount)
                {
                    range_end = pageCount - 1;
                    range_start = range_end - rows * columns + 1;

                    // There are fewer pages than grid cells, so the window starts at the first
                    // page.
                    if (range_start < 0)
                        range_start = 0;
                }

                range.Start = range_start;
                range.End = range_end;
            }

            return range;
        }

        /// <summary>
        /// Fills the grid row by row, so cell [r, c] holds page Start + r * layout_columns + c, and
        /// unused trailing cells hold -1. For example, 5 pages with rows 0 and columns 2 give a 3
        /// by 2 grid whose last cell is -1.
        /// </summary>
        internal int[,] GetLayout(PageDisplayRange pageRange)
        {
            int pages_to_display = (pageRange.End - pageRange.Start + 1);
            int layout_rows = 0;
            int layout_columns = 0;
            int[,] pagesLayout = null;

            if (rows == 0)
            {
                if (pages_to_display <= this.columns)
                {
                    layout_rows = 1;
                    layout_columns = pages_to_display;
                }
                else
                {
                    layout_columns = columns;
                    // Ceiling division gives the number of rows needed to hold every page at this
                    // column count.
                    layout_rows = (pages_to_display + columns - 1) / columns;
                }
            }
            else if (columns == 0)
            {
                // Here the row count is fixed and the column count grows instead, but pages are
                // still placed row by row.
                if (pages_to_display <= rows)
                {
                    layout_rows = pages_to_display;
                    layout_columns = 1;
                }
                else
                {
                    layout_rows = rows;
                    layout_columns = (pages_to_display + rows - 1) / rows;
                }
            }
            else
            {
                // With both counts set, a range from GetRangeForDisplay holds at most rows *
                // columns pages. The grid therefore keeps the column count and takes only as many
                // rows as it needs.
                if (pages_to_display <= columns)
                {
                    layout_rows = 1;
                    layout_columns = pages_to_display;
                }
                else
                {
                    layout_columns = columns;
                    layout_rows = (pages_to_display + columns - 1) / columns;
                }
            }

            pagesLayout = new int[layout_rows, layout_columns];

            for (int i = 0; i < pages_to_display; i++)
            {
                pagesLayout[i / layout_columns, i % layout_columns] = pageRange.Start + i;
            }

            // Pads the last row with -1 for cells that show no page.
            for (int i = pages_to_display; i < layout_rows * layout_columns; i++)
            {
                pagesLayout[i / layout_columns, i % layout_columns] = -1;
            }

            return pagesLayout;
        }
    }
}
