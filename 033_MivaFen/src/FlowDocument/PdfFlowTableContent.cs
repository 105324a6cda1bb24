/*
 * Lays out, splits, draws and tags a table whose cells may span several rows or columns.
 * IncreaseAssistant copies the rows into a working list and builds a span occupancy grid.
 * ResolveTemplate then resolves column widths and row heights and places rows until the height
 * runs out, splitting a row or spanning cells at the break when it can. RebuildAction turns that
 * result into a fitting part and a remaining part, and QuoteMenuItem draws only the rows the last
 * pass placed. Header rows live in a nested table that shares the column array and is laid out
 * above the body on every pass.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument;

public class PdfFlowTableContent : PdfFlowContent
{
    /// <summary>
    /// Set only on a header table, where it points at the table that owns it; the header's draw
    /// loop also raises that owner's cell events. Null for any table built by a public constructor.
    /// </summary>
    private PdfFlowTableContent parentTable;

    /// <summary>
    /// The header table is given this same array instance, so column changes apply to both.
    /// </summary>
    private PdfFlowTableColumn[] columns;

    /// <summary>
    /// Working list of rows for the current layout. Row splits replace and insert entries here
    /// while rows keeps the caller's list, and indexes into rowHeights and cellOccupancy follow
    /// this list.
    /// </summary>
    private PdfFlowTableRowCollection layoutRows;

    /// <summary>
    /// Recomputed by ComputeColumnWidths on each layout pass and read again when drawing, so
    /// drawing uses the widths of the latest pass.
    /// </summary>
    private double[] columnWidths;

    /// <summary>
    /// One height per entry of layoutRows; InsertRowHeight keeps it aligned when a row is inserted.
    /// </summary>
    private double[] rowHeights;

    /// <summary>
    /// One byte array per layout row, one byte per column: 0 free, 1 covered by a span, 2 the first
    /// column of a span in that row. Covered columns hold no entry in a row's Cells list, so this
    /// grid is how a column is mapped to a Cells index.
    /// </summary>
    private List<byte[]> cellOccupancy;

    /// <summary>
    /// Origin, extent and measured size of each cell whose span was recorded by BuildSpanMap, keyed
    /// by the cell object; SplitSpannedCells swaps in a rebuilt map.
    /// </summary>
    private Dictionary<PdfFlowTableCell, SpanInfo> spannedCells;

    /// <summary>
    /// Holds the header rows; null inside a header table itself, because the private constructor
    /// creates one only when no owner is given.
    /// </summary>
    private PdfFlowTableContent headerTable;

    private PdfFlowTableRowCollection rows;

    private double minRowHeight;

    private double maxRowHeight;

    private PdfFlowTableCell defaultCell;

    private PdfPen border;

    private PdfGraphicAlign horizontalAlign;

    /// <summary>
    /// Count of successful ResolveTemplate calls since the last reset; a nonzero value marks a
    /// continuation pass, where top margins are not applied again.
    /// </summary>
    private int layoutPassCount;

    /// <summary>
    /// Consecutive ResolveTemplate calls that placed nothing; reset on success and used to throw
    /// instead of failing forever when the first row never fits.
    /// </summary>
    private int failedLayoutCount;

    /// <summary>
    /// Inclusive range of layoutRows placed by the latest pass; RebuildAction and QuoteMenuItem
    /// both read this range, so they depend on that pass having run.
    /// </summary>
    private int firstLayoutRow;

    private int lastLayoutRow;

    /// <summary>
    /// Shared defaults: an empty row list and span map, a string template cell with inner margins
    /// built from 1.0, and near alignment.
    /// </summary>
    protected PdfFlowTableContent()
    {
        rows = new PdfFlowTableRowCollection(this);
        spannedCells = new Dictionary<PdfFlowTableCell, SpanInfo>();
        defaultCell = new PdfFlowTableStringCell();
        defaultCell.InnerMargins = new PdfFlowContentMargins(1.0);
        layoutPassCount = 0;
        failedLayoutCount = 0;
        horizontalAlign = PdfGraphicAlign.Near;
    }

    /// <summary>
    /// Creates columnCount columns that divide the table width equally by percentage; with 4
    /// columns each gets Width 25 relative to the table. Zero or negative counts throw.
    /// </summary>
    public PdfFlowTableContent(int columnCount)
        : this()
    {
        if (columnCount <= 0)
        {
            throw new ArgumentOutOfRangeException("columnCount");
        }
        columns = new PdfFlowTableColumn[columnCount];
        for (int i = 0; i < columnCount; i++)
        {
            columns[i] = new PdfFlowTableColumn();
            columns[i].Width = 100.0 / (double)columnCount;
            columns[i].WidthIsRelativeToTable = true;
        }
        columnWidths = new double[columnCount];
        // The header table shares this column array and names this table as its owner.
        headerTable = new PdfFlowTableContent(columns, this);
    }

    public PdfFlowTableContent(PdfFlowTableColumn[] columns)
        : this(columns, null)
    {
    }

    /// <summary>
    /// Used by the public column-array constructor with a null owner and by header creation with an
    /// owner set. Only an ownerless table gets a header table of its own, so header tables never
    /// nest. The array must be non-null, non-empty and free of null entries; it is kept as given,
    /// not copied.
    /// </summary>
    private PdfFlowTableContent(PdfFlowTableColumn[] tableColumns, PdfFlowTableContent ownerTable)
        : this()
    {
        if (tableColumns == null)
        {
            throw new ArgumentNullException("columns");
        }
        if (tableColumns.Length == 0)
        {
            throw new ArgumentOutOfRangeException("columns.Length");
        }
        for (int i = 0; i < tableColumns.Length; i++)
        {
            if (tableColumns[i] == null)
            {
                throw new ArgumentNullException("columns[" + i + "]");
            }
        }
        columns = tableColumns;
        columnWidths = new double[tableColumns.Length];
        if (ownerTable == null)
        {
            headerTable = new PdfFlowTableContent(tableColumns, this);
        }
        parentTable = ownerTable;
    }

    internal PdfFlowTableContent PublishMethod => parentTable;

    /// <summary>
    /// Raised for every cell drawn; a header table raises its owner's handlers as well.
    /// </summary>
    public event EventHandler<PdfFlowTableCellDrawEventArgs> BeforeCellDraw;

    public event EventHandler<PdfFlowTableCellDrawEventArgs> AfterCellDraw;

    public PdfFlowTableColumn[] Columns
    {
        get => columns;
        internal set => columns = value;
    }

    /// <summary>
    /// Exposes the width array itself, so readers see the values of the latest layout pass.
    /// </summary>
    internal double[] JoinResource => columnWidths;

    internal PdfFlowTableContent ToggleMethod => headerTable;

    /// <summary>
    /// Header rows are kept in the nested header table, not in this table's rows.
    /// </summary>
    public PdfFlowTableRowCollection HeaderRows => headerTable.Rows;

    public PdfFlowTableRowCollection Rows => rows;

    public double MinRowHeight
    {
        get => minRowHeight;
        // Negative values throw; zero is accepted.
        set => minRowHeight = ((!(value < 0.0)) ? value : throw new ArgumentOutOfRangeException("MinRowHeight"));
    }

    public double MaxRowHeight
    {
        get => maxRowHeight;
        set => maxRowHeight = ((!(value < 0.0)) ? value : throw new ArgumentOutOfRangeException("MaxRowHeight"));
    }

    public PdfFlowTableCell DefaultCell
    {
        get => defaultCell;
        set => defaultCell = value;
    }

    public PdfPen Border
    {
        get => border;
        set => border = value;
    }

    public PdfGraphicAlign HorizontalAlign
    {
        get => horizontalAlign;
        set => horizontalAlign = value;
    }

    /// <summary>
    /// Builds a cell shaped like DefaultCell. A string template has its settings copied one by one,
    /// while image and form templates go through their copy constructors. cellContent replaces the
    /// content only when it suits the template: any non-null object becomes text through ToString
    /// for a string cell, and only a PdfImage or a PdfFormXObject is taken for the other two.
    /// </summary>
    public PdfFlowTableCell CreateCell(object cellContent)
    {
        if (defaultCell == null)
        {
            throw new PdfInvalidFlowLayoutException("A new cell cannot be created when DefaultCell is null.");
        }
        PdfFlowTableCell cell = null;
        PdfFlowTableStringCell stringTemplate = defaultCell as PdfFlowTableStringCell;
        if (stringTemplate != null)
        {
            PdfFlowTableStringCell stringCell = new PdfFlowTableStringCell();
            stringCell.Background = stringTemplate.Background;
            stringCell.Color = stringTemplate.Color;
            stringCell.Content = stringTemplate.Content;
            stringCell.Font = stringTemplate.Font;
            stringCell.HorizontalAlign = stringTemplate.HorizontalAlign;
            stringCell.ChangeComponent = stringTemplate.ChangeComponent;
            stringCell.VerticalAlign = stringTemplate.VerticalAlign;
            stringCell.CloneIcon = stringTemplate.CloneIcon;
            // A new margins object, so editing one cell's margins leaves the template's unchanged.
            stringCell.InnerMargins = new PdfFlowContentMargins(stringTemplate.InnerMargins);
            stringCell.Multiline = stringTemplate.Multiline;
            stringCell.ForceLongWordsWrap = stringTemplate.ForceLongWordsWrap;
            stringCell.TextDirection = stringTemplate.TextDirection;
            if (cellContent != null)
            {
                stringCell.Content = cellContent.ToString();
            }
            cell = stringCell;
        }
        else
        {
            PdfFlowTableImageCell imageTemplate = defaultCell as PdfFlowTableImageCell;
            if (imageTemplate != null)
            {
                PdfFlowTableImageCell imageCell = new PdfFlowTableImageCell(imageTemplate);
                PdfImage image = cellContent as PdfImage;
                if (image != null)
                {
                    imageCell.Content = image;
                }
                cell = imageCell;
            }
            else
            {
                PdfFlowTableFormXObjectCell formTemplate = defaultCell as PdfFlowTableFormXObjectCell;
                if (formTemplate != null)
                {
                    PdfFlowTableFormXObjectCell formCell = new PdfFlowTableFormXObjectCell(formTemplate);
                    PdfFormXObject form = cellContent as PdfFormXObject;
                    if (form != null)
                    {
                        formCell.Content = form;
                    }
                    cell = formCell;
                }
            }
        }
        // The borders container is new for each cell, so setting a side on the new cell does not
        // change DefaultCell's borders; the side values themselves are assigned as they are.
        if (defaultCell.Borders != null)
        {
            cell.Borders = new PdfFlowContentBorders();
            cell.Borders.Top = defaultCell.Borders.Top;
            cell.Borders.Allocate = defaultCell.Borders.Allocate;
            cell.Borders.Bottom = defaultCell.Borders.Bottom;
            cell.Borders.ClearStub = defaultCell.Borders.ClearStub;
            cell.Borders.Left = defaultCell.Borders.Left;
            cell.Borders.SelectBitmap = defaultCell.Borders.SelectBitmap;
            cell.Borders.Right = defaultCell.Borders.Right;
            cell.Borders.RemoveProject = defaultCell.Borders.RemoveProject;
        }
        return cell;
    }

    /// <summary>
    /// Measures the full height, outer margins included, by running a fresh layout with an
    /// effectively unbounded height of 999999999 and reading bounds[2]. The result is cached per
    /// width, so a repeat call with the same width skips the layout. Measuring resets layout state
    /// through IncreaseAssistant.
    /// </summary>
    public override double GetContentHeight(double width)
    {
        if (widthForContentHeight != width)
        {
            widthForContentHeight = width;
            double usedHeight = 0.0;
            // ResolveTemplate fills these as: [0] the cell area inside both margins, [1] the area
            // inside the outer margins, [2] the whole table with its outer margins.
            PdfVisualRectangle[] bounds = new PdfVisualRectangle[3]
            {
                new PdfVisualRectangle(),
                new PdfVisualRectangle(),
                new PdfVisualRectangle()
            };
            IncreaseAssistant();
            ResolveTemplate(0.0, 0.0, width, 999999999.0, bounds, ref usedHeight);
            contentHeight = bounds[2].Height;
        }
        return contentHeight;
    }

    /// <summary>
    /// Splits the table for a space of width by height. A ResolveTemplate result of -1 (nothing
    /// fits) gives {null, this}, 1 (everything fits) gives {this, null}, and 0 gives two new
    /// tables: one with layout rows 0 through lastLayoutRow and one with the rest. Both parts carry
    /// the header rows and share this table's structure element.
    /// </summary>
    internal override PdfFlowContent[] RebuildAction(double width, double height)
    {
        PdfFlowContent[] result = new PdfFlowContent[2];
        double usedHeight = 0.0;
        PdfVisualRectangle[] bounds = new PdfVisualRectangle[3]
        {
            new PdfVisualRectangle(),
            new PdfVisualRectangle(),
            new PdfVisualRectangle()
        };
        IncreaseAssistant();
        switch (ResolveTemplate(0.0, 0.0, width, height, bounds, ref usedHeight))
        {
            case -1:
                result[0] = null;
                result[1] = this;
                break;
            case 0:
                {
                    PdfFlowTableContent firstPart = new PdfFlowTableContent(columns);
                    firstPart.DefaultCell = defaultCell;
                    firstPart.Background = Background;
                    firstPart.Border = border;
                    firstPart.MinRowHeight = MinRowHeight;
                    firstPart.DestinationName = DestinationName;
                    PdfFlowTableContent secondPart;
                    int firstHeaderIndex = 0;
                    while (firstHeaderIndex < HeaderRows.Count)
                    {
                        firstPart.HeaderRows.Add(HeaderRows[firstHeaderIndex]);
                        firstHeaderIndex++;
                    }
                    // The first part drops its bottom margins and the second part its top margins,
                    // so no margin space appears at the break.
                    if (OuterMargins != null)
                    {
                        firstPart.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                        firstPart.OuterMargins.Bottom = 0.0;
                    }
                    if (InnerMargins != null)
                    {
                        firstPart.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                        firstPart.InnerMargins.Bottom = 0.0;
                    }
                    // layoutRows is used instead of rows because a split row's first half sits at
                    // lastLayoutRow and its remainder right after it. Example: rows A, B, C with B
                    // split give layoutRows A, B1, B2, C; with lastLayoutRow 1, A and B1 go to the
                    // first part and B2 and C to the second.
                    for (int i = 0; i <= lastLayoutRow; i++)
                    {
                        firstPart.Rows.Add(layoutRows[i].ExtractResource());
                    }
                    secondPart = new PdfFlowTableContent(columns);
                    secondPart.DefaultCell = defaultCell;
                    secondPart.Background = Background;
                    secondPart.Border = border;
                    secondPart.MinRowHeight = MinRowHeight;
                    int secondHeaderIndex = 0;
                    while (secondHeaderIndex < HeaderRows.Count)
                    {
                        secondPart.HeaderRows.Add(HeaderRows[secondHeaderIndex]);
                        secondHeaderIndex++;
                    }
                    if (OuterMargins != null)
                    {
                        secondPart.OuterMargins = new PdfFlowContentMargins(OuterMargins);
                        secondPart.OuterMargins.Top = 0.0;
                    }
                    if (InnerMargins != null)
                    {
                        secondPart.InnerMargins = new PdfFlowContentMargins(InnerMargins);
                        secondPart.InnerMargins.Top = 0.0;
                    }
                    for (int j = lastLayoutRow + 1; j < layoutRows.Count; j++)
                    {
                        secondPart.Rows.Add(layoutRows[j].ExtractResource());
                    }
                    result[0] = firstPart;
                    firstPart.StructureElement = structureElement;
                    result[1] = secondPart;
                    secondPart.StructureElement = structureElement;
                    break;
                }
            default:
                result[0] = this;
                result[1] = null;
                break;
        }
        return result;
    }

    /// <summary>
    /// Resets per-layout state so the next ResolveTemplate starts from row 0. layoutRows becomes a
    /// new list of the current rows, rowHeights starts at each row's MinHeight, and the span map is
    /// rebuilt. A non-empty header table first takes this table's Background and Border and is
    /// reset too.
    /// </summary>
    internal override void IncreaseAssistant()
    {
        if (headerTable != null && headerTable.Rows.Count > 0)
        {
            headerTable.Background = Background;
            headerTable.Border = border;
            headerTable.IncreaseAssistant();
        }
        // With lastLayoutRow at -1, ResolveTemplate's firstLayoutRow = lastLayoutRow + 1 comes out
        // as 0.
        layoutPassCount = 0;
        firstLayoutRow = 0;
        lastLayoutRow = -1;
        rowHeights = new double[rows.Count];
        for (int i = 0; i < rowHeights.Length; i++)
        {
            rowHeights[i] = rows[i].MinHeight;
        }
        layoutRows = new PdfFlowTableRowCollection(this);
        for (int j = 0; j < rows.Count; j++)
        {
            layoutRows.Add(rows[j]);
        }
        BuildSpanMap();
    }

    /// <summary>
    /// Places rows from the one after the last placed row until the height runs out, filling bounds
    /// and usedHeight. Returns 1 when all remaining rows fit, 0 when only some fit and the rest
    /// wait for another call, and -1 when the header or the first row does not fit. Both margin
    /// objects are dereferenced here, so both must be set.
    /// </summary>
    internal override int ResolveTemplate(double x, double y, double width, double height, PdfVisualRectangle[] bounds, ref double usedHeight)
    {
        double headerHeight = 0.0;
        double availableHeight = height;
        // The header is laid out fresh on every pass, so it repeats at the top of each part. It
        // gets copies of this table's margins with the bottom zeroed, because the body follows it
        // directly. On continuation passes the top is zeroed as well.
        if (headerTable != null && headerTable.Rows.Count > 0)
        {
            headerTable.IncreaseAssistant();
            headerTable.OuterMargins = new PdfFlowContentMargins(OuterMargins);
            headerTable.OuterMargins.Bottom = 0.0;
            headerTable.InnerMargins = new PdfFlowContentMargins(InnerMargins);
            headerTable.InnerMargins.Bottom = 0.0;
            if (layoutPassCount > 0)
            {
                headerTable.OuterMargins.Top = 0.0;
                headerTable.InnerMargins.Top = 0.0;
            }
            int headerResult = headerTable.ResolveTemplate(x, y, width, height, bounds, ref usedHeight);
            // If the header cannot fit whole, nothing of the table is placed.
            if (headerResult != 1)
            {
                failedLayoutCount++;
                return -1;
            }
            // bounds[2] still holds the header's result at this point; it is overwritten further
            // down.
            availableHeight -= bounds[2].Height;
            headerHeight = bounds[2].Height;
        }
        firstLayoutRow = lastLayoutRow + 1;
        // Columns share what is left after both pairs of horizontal margins. Example: width 600
        // with outer 10 + 10 and inner 5 + 5 leaves 570.
        double tableWidth = width - (OuterMargins.Left + OuterMargins.Right) - (InnerMargins.Left + InnerMargins.Right);
        double columnsWidth = ComputeColumnWidths(tableWidth);
        ComputeRowHeights(availableHeight);
        // Top margins are counted only on the first pass of a table without header rows; the
        // header's own height already contains the copied top margins, and a continuation pass has
        // none.
        double tableHeight = OuterMargins.Top + InnerMargins.Top;
        if (layoutPassCount > 0 || (headerTable != null && headerTable.Rows.Count > 0))
        {
            tableHeight = 0.0;
        }
        int rowIndex = 0;
        double rowHeight = 0.0;
        int splitRowIndex = 0;
        bool rowSplit = false;
        bool spansSplit = false;
        rowIndex = firstLayoutRow;
        while (rowIndex < layoutRows.Count)
        {
            splitRowIndex = rowIndex;
            rowHeight = rowHeights[rowIndex];
            // A row that overruns availableHeight by more than 0.001 ends the pass; the tolerance
            // absorbs rounding in summed heights.
            if (tableHeight + rowHeight - availableHeight > 0.001)
            {
                // When the first row of the pass fails again after two earlier consecutive failed
                // calls, this throws instead of returning -1 once more.
                if (rowIndex == firstLayoutRow && failedLayoutCount > 1)
                {
                    throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because a row cannot be fitted in the available space.");
                }
                double remainingHeight = availableHeight - tableHeight;
                // The row is split only if more room remains than its MinHeight and it allows
                // splitting. On success the first half takes the remaining height. The remainder
                // is inserted right after it with a zero height slot and a copied occupancy row,
                // tableHeight counts as full, and rowIndex moves to the remainder so the next pass
                // starts there.
                if (remainingHeight > layoutRows[rowIndex].MinHeight && layoutRows[rowIndex].EnableRowSplit)
                {
                    PdfFlowTableRow[] splitRows = ProcessDirectory(layoutRows[rowIndex], remainingHeight);
                    if (splitRows[0] != null)
                    {
                        rowHeights[rowIndex] = remainingHeight;
                        DuplicateOccupancyRow(rowIndex);
                        InsertRowHeight(rowIndex + 1, 0.0);
                        layoutRows[rowIndex] = splitRows[0];
                        layoutRows.Insert(rowIndex + 1, splitRows[1]);
                        tableHeight = availableHeight;
                        rowSplit = true;
                        rowIndex++;
                    }
                }
                // Spans crossing the break are then offered a split, using the original row index
                // even when rowIndex has moved to the remainder.
                if (layoutRows[rowIndex].MinHeight < remainingHeight)
                {
                    spansSplit = SplitSpannedCells(splitRowIndex, rowSplit, remainingHeight);
                }
                // After a row split, or when no span was split, the pass stops with rowIndex on
                // the first unplaced row. When only spans were split, the break row now holds
                // their first parts and counts as placed.
                if (!spansSplit || rowSplit)
                {
                    break;
                }
                rowIndex++;
                break;
            }
            tableHeight += rowHeight;
            rowIndex++;
        }
        tableHeight += headerHeight;
        // Placing no row while rows exist is a failure, the same as a header that does not fit.
        if (rowIndex == firstLayoutRow && layoutRows.Count > 0)
        {
            failedLayoutCount++;
            return -1;
        }
        // Can be less than width when relative columns add up to under 100 percent, which is what
        // the alignment below uses.
        double totalWidth = columnsWidth + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right;
        double offsetX = 0.0;
        // Example with width 600 and totalWidth 500: Center shifts by 50 and Far by 100. Center is
        // clamped at 0 when the table is wider than width.
        switch (horizontalAlign)
        {
            case PdfGraphicAlign.Near:
                offsetX = 0.0;
                break;
            case PdfGraphicAlign.Center:
                {
                    offsetX = (width - totalWidth) / 2.0;
                    if (offsetX < 0.0)
                    {
                        offsetX = 0.0;
                    }
                    break;
                }
            case PdfGraphicAlign.Far:
                offsetX = width - totalWidth;
                break;
        }
        bounds[0].Left = x + offsetX + OuterMargins.Left + InnerMargins.Left;
        bounds[0].Top = y;
        bounds[0].Width = columnsWidth;
        bounds[0].Height = tableHeight;
        // On the first pass tableHeight includes the top margins, so the inner rectangles move
        // down by them and shrink by the same amount, while rectangle [2] keeps them.
        if (layoutPassCount == 0)
        {
            bounds[0].Top += OuterMargins.Top + InnerMargins.Top;
            bounds[0].Height -= OuterMargins.Top + InnerMargins.Top;
        }
        bounds[1].Left = x + offsetX + OuterMargins.Left;
        bounds[1].Top = y;
        bounds[1].Width = columnsWidth + InnerMargins.Left + InnerMargins.Right;
        bounds[1].Height = tableHeight;
        if (layoutPassCount == 0)
        {
            bounds[1].Top += OuterMargins.Top;
            bounds[1].Height -= OuterMargins.Top;
        }
        bounds[2].Left = x + offsetX;
        bounds[2].Top = y;
        bounds[2].Width = columnsWidth + InnerMargins.Left + InnerMargins.Right + OuterMargins.Left + OuterMargins.Right;
        bounds[2].Height = tableHeight;
        usedHeight = tableHeight;
        layoutPassCount++;
        failedLayoutCount = 0;
        // Rows firstLayoutRow through rowIndex - 1 are now placed; the next call resumes at
        // rowIndex.
        lastLayoutRow = rowIndex - 1;
        // A partial result returns here without bottom margins, because the table continues in the
        // next part.
        if (rowIndex < layoutRows.Count)
        {
            return 0;
        }
        // The final pass adds the bottom margins, capped at the given height so the rectangles
        // never exceed the available space.
        bounds[1].Height += InnerMargins.Bottom;
        if (bounds[1].Height > height)
        {
            bounds[1].Height = height;
        }
        bounds[2].Height += InnerMargins.Bottom + OuterMargins.Bottom;
        if (bounds[2].Height > height)
        {
            bounds[2].Height = height;
        }
        usedHeight = bounds[2].Height;
        return 1;
    }

    /// <summary>
    /// Draws only the rows placed by the latest ResolveTemplate call, so it must follow that call
    /// with the same bounds. The order is: named destination and before-content hook, background
    /// over bounds[1], the header table, then each cell row by row with its draw events, and the
    /// after-content hook last.
    /// </summary>
    internal override void QuoteMenuItem(PdfGraphics graphics, double x, double y, double width, double height, PdfVisualRectangle[] bounds)
    {
        PdfPage page = graphics.ExtractResource as PdfPage;
        AddNamedDestination(page, bounds[0].Top);
        OnBeforeContentDraw(page, bounds);
        // When the table is tagged, the background is wrapped as artifact marked content, which
        // keeps it out of the structure tree.
        if (Background != null)
        {
            if (structureElement != null)
            {
                graphics.BeginArtifactMarkedContent();
            }
            graphics.DrawRectangle(Background, bounds[1].Left, bounds[1].Top, bounds[1].Width, bounds[1].Height);
            if (structureElement != null)
            {
                graphics.EndMarkedContent();
            }
        }
        double headerHeight = 0.0;
        if (headerTable != null && headerTable.Rows.Count > 0)
        {
            headerTable.QuoteMenuItem(graphics, x, y, width, height, bounds);
            // The header's measured height minus its vertical margins is how far the first body
            // row sits below bounds[0].Top.
            headerHeight = headerTable.GetContentHeight(width, true);
            headerHeight -= headerTable.OuterMargins.Top + headerTable.OuterMargins.Bottom + headerTable.InnerMargins.Top + headerTable.InnerMargins.Bottom;
        }
        PdfFlowTableCell cell = null;
        double cellTop = bounds[0].Top + headerHeight;
        double rowHeight = 0.0;
        for (int i = firstLayoutRow; i <= lastLayoutRow; i++)
        {
            double cellLeft = bounds[0].Left;
            rowHeight = rowHeights[i];
            for (int j = 0; j < columns.Length; j++)
            {
                // Positions covered by a span come back null and are skipped, but cellLeft still
                // advances by the column width so later columns stay aligned.
                cell = GetLayoutCell(i, j);
                if (cell != null)
                {
                    double cellWidth = columnWidths[j];
                    double cellHeight = rowHeight;
                    // A span's origin cell is drawn over the whole width and height stored in the
                    // span map instead of over one column and row.
                    if (spannedCells.ContainsKey(cell))
                    {
                        SpanInfo span = spannedCells[cell];
                        cellWidth = span.Width;
                        cellHeight = span.Height;
                    }
                    // This table's events fire, and for a header table the owner's events fire
                    // too. Each call gets this table as sender and a fresh args object, so
                    // handlers on the main table also see header cells.
                    if (BeforeCellDraw != null)
                    {
                        PdfFlowTableCellDrawEventArgs beforeArgs = new PdfFlowTableCellDrawEventArgs(page, cell);
                        beforeArgs.CellBounds = new PdfVisualRectangle(cellLeft, cellTop, cellWidth, cellHeight);
                        BeforeCellDraw(this, beforeArgs);
                    }
                    if (parentTable != null && parentTable.BeforeCellDraw != null)
                    {
                        PdfFlowTableCellDrawEventArgs parentBeforeArgs = new PdfFlowTableCellDrawEventArgs(page, cell);
                        parentBeforeArgs.CellBounds = new PdfVisualRectangle(cellLeft, cellTop, cellWidth, cellHeight);
                        parentTable.BeforeCellDraw(this, parentBeforeArgs);
                    }
                    // The last argument is true when the row has a positive MaxHeight, which is
                    // the case where ComputeRowHeights may have capped its height.
                    cell.CheckIcon(graphics, j, cellLeft, cellTop, cellWidth, cellHeight, layoutRows[i].MaxHeight > 0.0);
                    if (AfterCellDraw != null)
                    {
                        PdfFlowTableCellDrawEventArgs afterArgs = new PdfFlowTableCellDrawEventArgs(page, cell);
                        afterArgs.CellBounds = new PdfVisualRectangle(cellLeft, cellTop, cellWidth, cellHeight);
                        AfterCellDraw(this, afterArgs);
                    }
                    if (parentTable != null && parentTable.AfterCellDraw != null)
                    {
                        PdfFlowTableCellDrawEventArgs parentAfterArgs = new PdfFlowTableCellDrawEventArgs(page, cell);
                        parentAfterArgs.CellBounds = new PdfVisualRectangle(cellLeft, cellTop, cellWidth, cellHeight);
                        parentTable.AfterCellDraw(this, parentAfterArgs);
                    }
                }
                cellLeft += columnWidths[j];
            }
            cellTop += rowHeight;
        }
        OnAfterContentDraw(page, bounds);
    }

    /// <summary>
    /// Rebuilds cellOccupancy and spannedCells from rows. A spanning cell's start column is found
    /// by counting the columns of its row that are not marked 1. Spans are clipped to the table
    /// edges and skipped when clipped to 1 by 1 or when they overlap occupied columns; the others
    /// mark their area 1, with 2 at the origin. Example: three columns holding A (ColSpan 2) and B
    /// give row occupancy [2,1,0] and a 1 by 2 span at row 0, column 0.
    /// </summary>
    private void BuildSpanMap()
    {
        spannedCells.Clear();
        cellOccupancy = new List<byte[]>();
        for (int i = 0; i < rows.Count; i++)
        {
            cellOccupancy.Add(new byte[columns.Length]);
        }
        bool overlaps = false;
        for (int j = 0; j < rows.Count; j++)
        {
            PdfFlowTableRow row = rows[j];
            for (int k = 0; k < row.Cells.Count; k++)
            {
                PdfFlowTableCell cell = row.Cells[k];
                // Plain cells get no mark; only cells spanning several rows or columns are mapped.
                if (cell.ColSpan <= 1 && cell.RowSpan <= 1)
                {
                    continue;
                }
                int startColumn = -1;
                int cellIndex = -1;
                for (int l = 0; l < columns.Length; l++)
                {
                    if (cellOccupancy[j][l] != 1)
                    {
                        cellIndex++;
                        if (cellIndex == k)
                        {
                            startColumn = l;
                            break;
                        }
                    }
                }
                // A cell with no free column left in its row gets no span.
                if (startColumn < 0)
                {
                    continue;
                }
                int endRow = Math.Min(rows.Count, j + (int)cell.RowSpan);
                int endColumn = Math.Min(columns.Length, startColumn + (int)cell.ColSpan);
                if (endRow - j <= 1 && endColumn - startColumn <= 1)
                {
                    continue;
                }
                for (int m = j; m < endRow && !overlaps; m++)
                {
                    for (int n = startColumn; n < endColumn && !overlaps; n++)
                    {
                        overlaps = cellOccupancy[m][n] != 0;
                    }
                }
                if (overlaps)
                {
                    continue;
                }
                for (int m = j; m < endRow; m++)
                {
                    for (int n = startColumn; n < endColumn; n++)
                    {
                        cellOccupancy[m][n] = 1;
                    }
                }
                cellOccupancy[j][startColumn] = 2;
                spannedCells[cell] = new SpanInfo
                {
                    Cell = cell,
                    Row = j,
                    Column = startColumn,
                    RowSpan = endRow - j,
                    ColSpan = endColumn - startColumn
                };
            }
        }
    }

    /// <summary>
    /// Resolves columnWidths and returns their sum. Fixed columns take their Width, relative
    /// columns take that percentage of availableWidth, and columns whose Width is 0 share what is
    /// left equally. Example: availableWidth 500 with a fixed 100, a relative 40 and one zero
    /// column gives 100, 200 and 200. This throws when fixed widths exceed the space or when the
    /// total overruns it by more than 0.1.
    /// </summary>
    private double ComputeColumnWidths(double availableWidth)
    {
        double fixedWidth = 0.0;
        double autoColumns = 0.0;
        for (int i = 0; i < columns.Length; i++)
        {
            if (!columns[i].WidthIsRelativeToTable)
            {
                columnWidths[i] = columns[i].Width;
                fixedWidth += columnWidths[i];
            }
            if (columns[i].Width == 0.0)
            {
                autoColumns += 1.0;
            }
        }
        if (fixedWidth > availableWidth)
        {
            throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because the column widths are larger than table width.");
        }
        double totalWidth = fixedWidth;
        for (int j = 0; j < columns.Length; j++)
        {
            if (columns[j].WidthIsRelativeToTable)
            {
                columnWidths[j] = availableWidth * columns[j].Width / 100.0;
                totalWidth += columnWidths[j];
            }
        }
        if (totalWidth - availableWidth > 0.1)
        {
            throw new PdfInvalidFlowLayoutException("Table layout cannot be performed because the column widths are larger than table width.");
        }
        if (autoColumns > 0.0)
        {
            double autoWidth = (availableWidth - totalWidth) / autoColumns;
            for (int k = 0; k < columns.Length; k++)
            {
                if (columns[k].Width == 0.0)
                {
                    columnWidths[k] = autoWidth;
                }
            }
            totalWidth += autoWidth * autoColumns;
        }
        // The returned total includes auto columns, so drawing bounds cover them.
        return totalWidth;
    }

    /// <summary>
    /// Sets rowHeights from firstLayoutRow on. Each row starts at its MinHeight and grows to the
    /// tallest height ShowContext reports for its cells' spanned widths. A positive MaxHeight caps
    /// the row, and capping sets the row's RemoveProject flag. A cell spanning several rows does
    /// not grow its first row; span heights are reconciled with their rows at the end.
    /// </summary>
    private void ComputeRowHeights(double availableHeight)
    {
        for (int i = firstLayoutRow; i < layoutRows.Count; i++)
        {
            rowHeights[i] = layoutRows[i].MinHeight;
        }
        for (int j = firstLayoutRow; j < layoutRows.Count; j++)
        {
            double rowHeight = rowHeights[j];
            double cellHeight = 0.0;
            for (int k = 0; k < columns.Length; k++)
            {
                PdfFlowTableCell cell = GetLayoutCell(j, k);
                if (cell == null)
                {
                    if (cellHeight > rowHeight)
                    {
                        rowHeight = cellHeight;
                    }
                    continue;
                }
                double spanWidth = 0.0;
                int end = Math.Min(k + (int)cell.ColSpan, columns.Length);
                for (int l = k; l < end; l++)
                {
                    spanWidth += columnWidths[l];
                }
                // The cell is measured over the summed widths of every column it spans.
                cellHeight = cell.ShowContext(spanWidth);
                // A span's height starts as the sum of its rows' current heights, raised to its
                // content height. Rows below the current one may still be at their MinHeight at
                // this point.
                if (spannedCells.ContainsKey(cell))
                {
                    SpanInfo span = spannedCells[cell];
                    span.Width = spanWidth;
                    span.Height = 0.0;
                    end = Math.Min(j + (int)cell.RowSpan, layoutRows.Count);
                    for (int m = j; m < end; m++)
                    {
                        span.Height += rowHeights[m];
                    }
                    if (span.Height < cellHeight)
                    {
                        span.Height = cellHeight;
                    }
                    if (span.RowSpan > 1)
                    {
                        cellHeight = 0.0;
                    }
                }
                if (cellHeight > rowHeight)
                {
                    rowHeight = cellHeight;
                }
            }
            if (rowHeight > rowHeights[j])
            {
                rowHeights[j] = rowHeight;
            }
            if (rowHeights[j] > layoutRows[j].MaxHeight && layoutRows[j].MaxHeight > 0.0)
            {
                rowHeights[j] = layoutRows[j].MaxHeight;
                layoutRows[j].RemoveProject = true;
            }
        }
        // Each span is checked against its rows' final heights: if the rows are taller, the span
        // grows; otherwise the last spanned row takes the difference. Example: rows of 20 and 20
        // under a span that needs 55 make the second row 35.
        double spanHeight = 0.0;
        foreach (SpanInfo span in spannedCells.Values)
        {
            spanHeight = 0.0;
            for (int n = span.Row; n < span.Row + span.RowSpan; n++)
            {
                spanHeight += rowHeights[n];
            }
            if (span.Height < spanHeight)
            {
                span.Height = spanHeight;
            }
            else
            {
                rowHeights[span.Row + span.RowSpan - 1] += span.Height - spanHeight;
            }
        }
    }

    /// <summary>
    /// Grows rowHeights by one entry at index and shifts later entries down. Example: [10,20,30]
    /// with index 1 and height 0 gives [10,0,20,30].
    /// </summary>
    private void InsertRowHeight(int index, double height)
    {
        double[] heights = new double[rowHeights.Length + 1];
        Array.Copy(rowHeights, 0, heights, 0, index);
        Array.Copy(rowHeights, index, heights, index + 1, rowHeights.Length - index);
        heights[index] = height;
        rowHeights = heights;
    }

    /// <summary>
    /// Inserts a separate copy of occupancy row index right after it, so cellOccupancy stays
    /// aligned with layoutRows when a row is inserted there and later marks on the copy leave the
    /// original alone.
    /// </summary>
    private void DuplicateOccupancyRow(int index)
    {
        byte[] occupancy = new byte[columns.Length];
        Array.Copy(cellOccupancy[index], occupancy, occupancy.Length);
        cellOccupancy.Insert(index + 1, occupancy);
    }

    /// <summary>
    /// In the occupancy row after index, the first covered column of each run without its own start
    /// mark is marked 2, because a span continuing into that inserted row begins there. Example:
    /// [0,1,1,0] becomes [0,2,1,0], and [2,1,0,1] becomes [2,1,0,2].
    /// </summary>
    private void UpdateSpanStarts(int index)
    {
        byte[] occupancy = cellOccupancy[index + 1];
        bool canStart = true;
        for (int i = 0; i < occupancy.Length; i++)
        {
            if (occupancy[i] == 2)
            {
                canStart = false;
            }
            if (occupancy[i] == 1 && canStart)
            {
                occupancy[i] = 2;
                canStart = false;
            }
            if (occupancy[i] == 0)
            {
                canStart = true;
            }
        }
    }

    /// <summary>
    /// Splits the spans that cross the break row rowIndex, given whether that row was split itself
    /// and the height left for it. Without a row split, a multi-row span ending exactly at rowIndex
    /// stays whole. Spans not covering the row are kept and, after a row split, moved down one row
    /// when they start below it. Returns whether any split happened, counting a row split passed
    /// in.
    /// </summary>
    private bool SplitSpannedCells(int rowIndex, bool rowSplit, double availableHeight)
    {
        bool result = rowSplit;
        double splitHeight = 0.0;
        Dictionary<PdfFlowTableCell, SpanInfo> remaining = new Dictionary<PdfFlowTableCell, SpanInfo>();
        List<SpanInfo> toSplit = new List<SpanInfo>();
        foreach (KeyValuePair<PdfFlowTableCell, SpanInfo> item in spannedCells)
        {
            SpanInfo current = item.Value;
            if (current.Row <= rowIndex && rowIndex < current.Row + current.RowSpan)
            {
                if (rowIndex == current.Row + current.RowSpan - 1 && rowIndex != current.Row && !rowSplit)
                {
                    remaining[item.Key] = item.Value;
                }
                else
                {
                    toSplit.Add(current);
                }
                continue;
            }
            if (current.Row > rowIndex && rowSplit)
            {
                current.Row++;
            }
            remaining[item.Key] = item.Value;
        }
        // Sorting by column puts the spans in the left-to-right order of the start marks in the
        // new row; the insertion loop below pairs the i-th span with the i-th mark.
        toSplit.Sort(new SpanColumnComparer());
        for (int i = 0; i < toSplit.Count; i++)
        {
            SpanInfo span = toSplit[i];
            if (span.Row > rowIndex || rowIndex >= span.Row + span.RowSpan)
            {
                continue;
            }
            // The first part covers the span's rows down to the break; without a row split its
            // height is capped at the height given for the break row.
            splitHeight = 0.0;
            for (int j = span.Row; j <= rowIndex; j++)
            {
                splitHeight += rowHeights[j];
            }
            if (!rowSplit && splitHeight > availableHeight)
            {
                splitHeight = availableHeight;
            }
            PdfFlowTableCell[] parts = span.Cell.SearchDrive(span.Width, splitHeight);
            // When the cell yields no usable first part, the span stays whole if the row was not
            // split; after a row split, InsertCommand supplies the first part so the span still
            // divides at the break.
            if (parts[0] == null || parts[0].BatchBuildDatabase)
            {
                if (!rowSplit)
                {
                    remaining[span.Cell] = span;
                    continue;
                }
                parts[0] = span.Cell.InsertCommand();
            }
            SpanInfo firstSpan = new SpanInfo();
            firstSpan.Cell = parts[0];
            firstSpan.Column = span.Column;
            firstSpan.ColSpan = span.ColSpan;
            firstSpan.Row = span.Row;
            firstSpan.RowSpan = rowIndex - span.Row + 1;
            firstSpan.Width = span.Width;
            firstSpan.Height = splitHeight;
            firstSpan.Cell.ColSpan = (uint)firstSpan.ColSpan;
            firstSpan.Cell.RowSpan = (uint)firstSpan.RowSpan;
            SpanInfo secondSpan = new SpanInfo();
            secondSpan.Cell = parts[1];
            secondSpan.Column = span.Column;
            secondSpan.ColSpan = span.ColSpan;
            secondSpan.Row = rowIndex + 1;
            secondSpan.RowSpan = span.RowSpan - firstSpan.RowSpan;
            // Example: a span starting at row 1 over 3 rows, broken at row 2 after a row split,
            // gives a first part on rows 1 and 2 and a second part at row 3 over 3 - 2 + 1 = 2
            // rows, covering the inserted remainder and the old row 3.
            if (rowSplit || secondSpan.RowSpan == 0)
            {
                secondSpan.RowSpan++;
            }
            secondSpan.Width = span.Width;
            secondSpan.Height = span.Height - splitHeight;
            secondSpan.Cell.ColSpan = (uint)secondSpan.ColSpan;
            secondSpan.Cell.RowSpan = (uint)secondSpan.RowSpan;
            remaining[parts[0]] = firstSpan;
            remaining[parts[1]] = secondSpan;
            // Without a row split, the first span that splits inserts an empty row after the break
            // row, sets the break row's height to splitHeight, and gives the new row all of the
            // break row's cells except this span's cell. This happens once, because result then
            // becomes true.
            if (!rowSplit && !result)
            {
                result = true;
                rowHeights[rowIndex] = splitHeight;
                DuplicateOccupancyRow(rowIndex);
                InsertRowHeight(rowIndex + 1, 0.0);
                layoutRows.Insert(rowIndex + 1, new PdfFlowTableRow());
                for (int k = 0; k < layoutRows[rowIndex].Cells.Count; k++)
                {
                    if (layoutRows[rowIndex].Cells[k] != span.Cell)
                    {
                        layoutRows[rowIndex + 1].Cells.Add(layoutRows[rowIndex].Cells[k]);
                    }
                }
            }
            // The second part goes into the new row at the Cells index of its start mark, counting
            // free and start-marked columns; any missing positions before it are filled with null.
            UpdateSpanStarts(rowIndex);
            byte[] occupancy = cellOccupancy[rowIndex + 1];
            int cellPosition = -1;
            int spanCount = 0;
            for (int l = 0; l < occupancy.Length; l++)
            {
                if (occupancy[l] == 2)
                {
                    cellPosition++;
                    spanCount++;
                    if (i == spanCount - 1)
                    {
                        while (cellPosition > layoutRows[rowIndex + 1].Cells.Count)
                        {
                            layoutRows[rowIndex + 1].Cells.Add(null);
                        }
                        layoutRows[rowIndex + 1].Cells.Insert(cellPosition, secondSpan.Cell);
                    }
                }
                if (occupancy[l] == 0)
                {
                    cellPosition++;
                }
            }
            // The first part replaces the original cell in the span's starting row. For a span
            // that starts above the break, that row is first replaced in layoutRows by the row
            // ExtractResource returns.
            if (span.Row == rowIndex)
            {
                int index = layoutRows[rowIndex].Cells.IndexOf(span.Cell);
                layoutRows[rowIndex].Cells[index] = firstSpan.Cell;
            }
            else
            {
                PdfFlowTableRow rowCopy = layoutRows[span.Row].ExtractResource();
                int copyIndex = layoutRows[span.Row].Cells.IndexOf(span.Cell);
                layoutRows[span.Row] = rowCopy;
                rowCopy.Cells[copyIndex] = firstSpan.Cell;
            }
        }
        // A row inserted here pushes spans that start below the break down by one row; these are
        // the same SpanInfo objects kept in the new map.
        if (!rowSplit && result)
        {
            foreach (SpanInfo span in spannedCells.Values)
            {
                if (span.Row > rowIndex)
                {
                    span.Row++;
                }
            }
        }
        spannedCells = remaining;
        return result;
    }

    /// <summary>
    /// Returns the cell drawn at a layout grid position, or null. A span gives its cell only at its
    /// origin and null at the positions it covers. Any other column becomes a Cells index by
    /// counting the columns up to it that are not marked 1; for example, occupancy [2,1,0] maps
    /// column 2 to index 1. Positions past the grid or past the row's cells give null.
    /// </summary>
    private PdfFlowTableCell GetLayoutCell(int rowIndex, int columnIndex)
    {
        PdfFlowTableCell result = null;
        foreach (KeyValuePair<PdfFlowTableCell, SpanInfo> item in spannedCells)
        {
            if (rowIndex < item.Value.Row || rowIndex >= item.Value.Row + item.Value.RowSpan)
            {
                continue;
            }
            if (columnIndex >= item.Value.Column && columnIndex < item.Value.Column + item.Value.ColSpan)
            {
                if (rowIndex == item.Value.Row && columnIndex == item.Value.Column)
                {
                    return item.Key;
                }
                return null;
            }
        }
        if (rowIndex >= layoutRows.Count || columnIndex >= columns.Length)
        {
            return null;
        }
        int cellIndex = -1;
        for (int i = 0; i <= columnIndex; i++)
        {
            if (cellOccupancy[rowIndex][i] != 1)
            {
                cellIndex++;
            }
        }
        if (cellIndex >= 0 && cellIndex < layoutRows[rowIndex].Cells.Count)
        {
            result = layoutRows[rowIndex].Cells[cellIndex];
        }
        return result;
    }

    /// <summary>
    /// Counts the columns of the cell's layout row that are marked 0 or 2 until the count reaches
    /// the cell's index in its row. The result is that index when enough such columns exist, and -1
    /// otherwise. Example: with occupancy [2,1,0], index 1 returns 1 and index 2 returns -1.
    /// </summary>
    internal int JoinForm(PdfFlowTableCell cell)
    {
        int position = -1;
        int rowIndex = layoutRows.IndexOf(cell.Row);
        int cellIndex = cell.Row.Cells.IndexOf(cell);
        for (int i = 0; i < columns.Length; i++)
        {
            if (cellOccupancy[rowIndex][i] == 2 || cellOccupancy[rowIndex][i] == 0)
            {
                position++;
            }
            if (position == cellIndex)
            {
                break;
            }
        }
        if (position != cellIndex)
        {
            position = -1;
        }
        return position;
    }

    /// <summary>
    /// Splits row at height into two new rows, the part that fits and the rest. Each non-spanning
    /// cell is split by SearchDrive over its column width. A cell that starts a span stays whole in
    /// the first row and gets no entry in the second, because SplitSpannedCells handles spans. If
    /// every first part is null or has BatchBuildDatabase set, the result is {null, row}.
    /// </summary>
    internal PdfFlowTableRow[] ProcessDirectory(PdfFlowTableRow row, double height)
    {
        PdfFlowTableRow firstRow = new PdfFlowTableRow();
        PdfFlowTableRow secondRow = new PdfFlowTableRow();
        firstRow.Background = (secondRow.Background = row.Background);
        int rowIndex = row.Table.layoutRows.IndexOf(row);
        bool hasContent = false;
        PdfFlowTableCell[] parts = null;
        for (int i = 0; i < columns.Length; i++)
        {
            PdfFlowTableCell cell = GetLayoutCell(rowIndex, i);
            if (cell == null)
            {
                continue;
            }
            SpanInfo span = null;
            double colSpaceWidth = columnWidths[i];
            if (spannedCells.ContainsKey(cell))
            {
                span = spannedCells[cell];
                colSpaceWidth = span.Width;
            }
            int index = layoutRows[rowIndex].Cells.IndexOf(cell);
            // Null cells and span cells skip SearchDrive and get an empty pair.
            parts = ((row.Cells[index] == null || span != null) ? new PdfFlowTableCell[2] : row.Cells[index].SearchDrive(colSpaceWidth, height));
            if (parts[0] != null)
            {
                hasContent = hasContent || !parts[0].BatchBuildDatabase;
            }
            if (span != null)
            {
                parts[0] = span.Cell;
            }
            firstRow.Cells.Add(parts[0]);
            if (span == null)
            {
                secondRow.Cells.Add(parts[1]);
            }
        }
        PdfFlowTableRow[] result = new PdfFlowTableRow[2];
        // Borders at the cut are removed: first-half cells lose their bottom side and second-half
        // cells their top side, with ClearStub and Allocate cleared along with them.
        if (hasContent)
        {
            result[0] = firstRow;
            for (int j = 0; j < firstRow.Cells.Count; j++)
            {
                if (firstRow.Cells[j] != null && firstRow.Cells[j].Borders != null && firstRow.Cells[j].Borders.Bottom != null)
                {
                    firstRow.Cells[j].Borders.Bottom = null;
                    firstRow.Cells[j].Borders.ClearStub = false;
                }
            }
            result[1] = secondRow;
            for (int k = 0; k < secondRow.Cells.Count; k++)
            {
                if (secondRow.Cells[k] != null && secondRow.Cells[k].Borders != null && secondRow.Cells[k].Borders.Top != null)
                {
                    secondRow.Cells[k].Borders.Top = null;
                    secondRow.Cells[k].Borders.Allocate = false;
                }
            }
        }
        else
        {
            result[0] = null;
            result[1] = row;
            // The original row is returned, with each of its cells pointed back at it through Row.
            for (int l = 0; l < row.Cells.Count; l++)
            {
                if (row.Cells[l] != null)
                {
                    row.Cells[l].Row = row;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Unlike GetLayoutCell, this reads rows instead of layoutRows, returns a span's cell at every
    /// position the span covers, and uses the column directly as a Cells index with no occupancy
    /// mapping. BuildStore calls it on the header table to find the header cell for a column.
    /// </summary>
    private PdfFlowTableCell GetCellAt(int rowIndex, int columnIndex)
    {
        PdfFlowTableCell result = null;
        foreach (KeyValuePair<PdfFlowTableCell, SpanInfo> item in spannedCells)
        {
            if (rowIndex < item.Value.Row)
            {
                continue;
            }
            if (rowIndex < item.Value.Row + item.Value.RowSpan && columnIndex >= item.Value.Column && columnIndex < item.Value.Column + item.Value.ColSpan)
            {
                return item.Key;
            }
        }
        if (rowIndex >= rows.Count || columnIndex >= columns.Length)
        {
            return null;
        }
        if (columnIndex >= 0 && columnIndex < rows[rowIndex].Cells.Count)
        {
            result = rows[rowIndex].Cells[columnIndex];
        }
        return result;
    }

    /// <summary>
    /// Appends this table's Table structure element to parent, creating the element only if none
    /// exists. Each non-null header cell is tagged TH with an ID built from the element's hash
    /// code, and each body cell is tagged TD. Through AddTextFile, header cells below the first
    /// header row get the ID of the cell above them, and body cells get the ID of their column's
    /// cell in the last header row. headerTable is read directly, and both public constructors
    /// always create one.
    /// </summary>
    internal override void BuildStore(PdfStructureElement parent)
    {
        if (structureElement == null)
        {
            structureElement = new PdfStructureElement("Table");
        }
        parent.AppendChild(structureElement);
        for (int i = 0; i < headerTable.Rows.Count; i++)
        {
            headerTable.Rows[i].ClearStub(structureElement);
            for (int j = 0; j < headerTable.Rows[i].Cells.Count; j++)
            {
                if (headerTable.Rows[i].Cells[j] == null)
                {
                    continue;
                }
                PdfStructureElement headerElement = new PdfStructureElement("TH");
                headerElement.ID = "TH" + headerElement.GetHashCode();
                string headerId = null;
                // Header rows are handled top to bottom, so the cell above has already been passed
                // to AddTextFile when its ID is read.
                if (i > 0)
                {
                    PdfFlowTableCell aboveCell = headerTable.GetCellAt(i - 1, j);
                    if (aboveCell != null)
                    {
                        headerId = aboveCell.StructureElement.ID;
                    }
                }
                headerTable.Rows[i].Cells[j].AddTextFile(headerTable.Rows[i].StructureElement, headerElement, headerId);
            }
        }
        for (int k = 0; k < rows.Count; k++)
        {
            rows[k].ClearStub(structureElement);
            for (int l = 0; l < rows[k].Cells.Count; l++)
            {
                if (rows[k].Cells[l] == null)
                {
                    continue;
                }
                string columnHeaderId = null;
                if (headerTable.Rows.Count > 0)
                {
                    PdfFlowTableCell headerCell = headerTable.GetCellAt(headerTable.Rows.Count - 1, l);
                    if (headerCell != null)
                    {
                        columnHeaderId = headerCell.StructureElement.ID;
                    }
                }
                rows[k].Cells[l].AddTextFile(rows[k].StructureElement, new PdfStructureElement("TD"), columnHeaderId);
            }
        }
    }

    /// <summary>
    /// Placement of one spanning cell in layout-row and column coordinates: Row and Column are its
    /// origin, RowSpan and ColSpan its clipped extent, Width the sum of its column widths, and
    /// Height its total height as set by ComputeRowHeights or by a split.
    /// </summary>
    private class SpanInfo
    {
        internal PdfFlowTableCell Cell;

        internal int Row;

        internal int Column;

        internal int RowSpan;

        internal int ColSpan;

        internal double Width;

        internal double Height;
    }

    /// <summary>
    /// Orders spans by Column, left to right; spans in the same column compare equal.
    /// </summary>
    private class SpanColumnComparer : IComparer<SpanInfo>
    {
        public int Compare(SpanInfo x, SpanInfo y)
        {
            if (x.Column < y.Column)
            {
                return -1;
            }
            if (x.Column > y.Column)
            {
                return 1;
            }
            return 0;
        }
    }
}
