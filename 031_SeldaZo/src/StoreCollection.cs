/*
 * Turns path commands into coverage cells held in a PluginSettings store, then reads the cells
 * back row by row as anti-aliased spans. Coordinates arrive as doubles and are kept as ints scaled
 * by 256. BatchBuildFunction routes each command to BuildGroup, ClearPane or ClearIcon; these
 * write to nodeList directly, or pass through the clipping code first once PublishFunction has set
 * a box. ChangeBookmark turns a stroke, optionally dashed, into an outline and feeds it back the
 * same way. After adding paths, call QuoteVector once, then DeployDirectory until it returns
 * false.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace SeldaZo;

/// <summary>
/// Converts paths into coverage cells, with optional clipping and stroking.
/// </summary>
internal class StoreCollection
{
    private int startX;
    private int startY;

    private const int StatusInitial = 0;
    private const int StatusOpen = 1;
    private const int StatusClosed = 2;

    /// <summary>
    /// Stroking helpers are created once and reused by every ChangeBookmark call; ToggleDrive frees
    /// the vertex and output buffers.
    /// </summary>
    private ImageHelper strokeVertices;
    private XmlFileInvoker strokeOutput;
    private StoreSite stroker;
    private ComponentInfo strokePath;

    enum PathStatus
    {
        Initial,
        Open,
        Closed
    }


    /// <summary>
    /// One (256) is full coverage of a pixel. Two (512) is the period used by ClearPath to fold
    /// even-odd coverage.
    /// </summary>
    private enum CoverScale
    {
        One = 1 << 8,
        OneMask = One - 1,
        Two = 1 << 9,
        TwoMask = Two - 1,
    }
    private PdfFillMode fillMode = PdfFillMode.Winding;
    private PathStatus state = PathStatus.Initial;
    private bool hasClip;
    private BoundingBox clipbox = new BoundingBox();

    /// <summary>
    /// Last point given to the clipped path, which is where the next segment handed to
    /// SelectComponent starts.
    /// </summary>
    private int currentX;
    private int currentY;

    private int scanY;
    internal PluginSettings nodeList;

    /// <summary>
    /// Construct a new instance of class <see cref="StoreCollection"/>.
    /// </summary>
    /// <param name="nodeList">The cell storage that receives the rasterized path.</param>
    internal StoreCollection(PluginSettings nodeList)
    {
        this.nodeList = nodeList;
        strokeVertices = new ImageHelper();
        strokeOutput = new XmlFileInvoker();
        stroker = new StoreSite(strokeVertices, strokeOutput);
        strokePath = new ComponentInfo();
    }

    internal void ConnectContext(PdfFillMode value)
    {
        fillMode = value;
    }

    internal void ToggleDrive()
    {
        nodeList.DisableVector();

        fillMode = PdfFillMode.Winding;
        lastx = 0;
        lasty = 0;

        state = PathStatus.Initial;

        hasClip = false;
        state = PathStatus.Initial;

        strokeVertices.FreeBuilder();
        strokeOutput.FreeBuilder();
    }

    internal void PublishFunction(double x1, double y1, double x2, double y2)
    {
        // The box is kept in the same 1/256 units as path points, so an edge at 10.5 becomes 2688.
        clipbox.X1 = (int)(x1 * 256);
        clipbox.Y1 = (int)(y1 * 256);
        clipbox.X2 = (int)(x2 * 256);
        clipbox.Y2 = (int)(y2 * 256);
        hasClip = true;
    }

    internal void BatchBuildFunction(double x, double y, int cmd)
    {
        if (ServerInvoker.ToggleDrive(cmd))
        {
            ClearIcon();
        }
        else if (ServerInvoker.InsertServer(cmd))
        {
            BuildGroup((int)(x * 256), (int)(y * 256));
        }
        else if (ServerInvoker.FreeQueue(cmd))
        {
            ClearPane((int)(x * 256), (int)(y * 256));
        }
    }

    internal void BuildGroup(int x, int y)
    {
        if (hasClip)
        {
            // Starting a clipped subpath while the storage is flagged as AllocateAssistant resets
            // the rasterizer first, keeping the fill mode and the clip flag.
            if (nodeList.AllocateAssistant)
            {
                PdfFillMode savedMode = fillMode;
                ToggleDrive();
                fillMode = savedMode;
                hasClip = true;
            }

            // A new move closes the previous subpath first, so its closing edge is written.
            if (state == PathStatus.Open)
            {
                ClearIcon();
            }

            startX = currentX = x;
            startY = currentY = y;

            state = PathStatus.Initial;
            // The subpath begins at once only when the start point's outcode is 0, meaning inside
            // the box. Otherwise state stays Initial, and IncreaseTemplate starts the subpath
            // where the path enters the box.
            lastsign = ViewTemplate(x, y, clipbox);

            if (lastsign == 0)
            {
                CloseEditor(x, y);
            }
        }
        else
        {
            CloseEditor(x, y);
        }
    }

    internal void ClearPane(int x, int y)
    {
        if (hasClip)
        {
            IncreaseTemplate(x, y);
        }
        else
        {
            SaveTreeNode(x, y);
        }
    }

    internal void ClearIcon()
    {
        if (state != PathStatus.Open)
        {
            return;
        }

        // The closing edge back to the start is clipped first, so its pieces are added before
        // SearchIcon closes to lastx, lasty.
        if (hasClip)
        {
            IncreaseTemplate(startX, startY);
        }
        SearchIcon();
    }

    /// <summary>
    /// area &gt;&gt; 9 undoes the &lt;&lt; 9 applied in DeployDirectory, and the sign is dropped so
    /// that either winding direction counts. With Alternate, 300 folds to 512 - 300 = 212, 600
    /// becomes 600 &amp; 511 = 88, and 512 becomes 0, so two overlapping full covers cancel. Under
    /// Winding, 512 is only clamped to 255.
    /// </summary>
    internal int ClearPath(int area, bool binary)
    {
        var x = area >> 9;

        if (x < 0)
        {
            x = -x;
        }

        if (fillMode == PdfFillMode.Alternate)
        {
            x &= (int)(CoverScale.Two - 1);
            if (x > (int)CoverScale.One)
            {
                x = (int)CoverScale.Two - x;
            }
        }

        if (binary)
        {
            x = x > 127 ? 255 : 0;
        }

        if (x > 255)
        {
            x = 255;
        }

        return x;
    }

    /// <summary>
    /// Closes any open subpath and calls nodeList.ToggleDrive, then takes the first row to scan
    /// from nodeList.windowHeader.
    /// </summary>
    internal bool QuoteVector()
    {
        ClearIcon();
        nodeList.ToggleDrive();

        // With no cells, ListTeltanex is null and there is nothing to scan.
        if (nodeList.ListTeltanex == null)
            return false;
        scanY = nodeList.windowHeader;
        return true;
    }

    /// <summary>
    /// Emits at most one row with spans per call, scanning from scanY up to nodeList.pathToken and
    /// skipping rows that yield none. It returns true after DisableStore is called for that row,
    /// and false once scanY passes pathToken.
    /// </summary>
    internal bool DeployDirectory(DeviceContext context, bool binary)
    {
        var more = true;
        while (more)
        {
            if (scanY > nodeList.pathToken)
            {
                more = false;
            }
            else
            {
                context.InsertServer(scanY);
                var cell = nodeList.PublishFunction((uint)scanY);
                var cover = 0;
                // Cells are walked through wrapperInstance. cover is a running total across the
                // row, while area is summed only over cells that share one x.
                while (cell != null)
                {
                    var x = cell.activeColor;
                    var area = cell.timerCount;
                    cover += cell.logLength;

                    while ((cell = cell.wrapperInstance) != null)
                    {
                        if (cell.activeColor != x)
                        {
                            break;
                        }
                        area += cell.timerCount;
                        cover += cell.logLength;
                    }

                    int alpha;

                    // A pixel with nonzero area is partly covered. For example, cover 128 and area
                    // 32768 give (65536 - 32768) >> 9 = 64.
                    if (area != 0)
                    {
                        alpha = ClearPath((cover << 9) - area, binary);
                        if (alpha != 0)
                        {
                            context.FreeQueue(x, alpha);
                        }

                        x++;
                    }

                    // Coverage is constant up to the next cell, so one run of cell.activeColor - x
                    // pixels is written with alpha from cover alone. Example: a cell at x = 5 with
                    // nonzero area, cover 256 and a next cell at 9 give a run from x = 6 of length
                    // 3 with alpha 255.
                    if (cell != null && cell.activeColor > x)
                    {
                        alpha = ClearPath(cover << 9, binary);
                        if (alpha != 0)
                        {
                            context.ListTeltanex(x, cell.activeColor - x, alpha);
                        }
                    }
                }

                if (context.UnregisterIcon() != 0)
                {
                    break;
                }
                scanY++;
            }
        }
        // more is still true only when the loop broke on a row with spans; that row is finished
        // and the scan moves past it.
        if (more)
        {
            context.DisableStore(scanY);
            scanY++;
        }

        return more;
    }

    /// <summary>
    /// Reads vertices from source at pathId until the stop command and uses them as given;
    /// EnableComponent passes each through matrix first.
    /// </summary>
    internal void ExtractToolbar(ComponentInfo source, int pathId = 0)
    {
        var x = 0.0;
        var y = 0.0;

        source.OrderOutline(pathId);
        int command;
        while (!ServerInvoker.DisableStore(command = source.AllocateAssistant(ref x, ref y)))
        {
            BatchBuildFunction(x, y, command);
        }
    }

    internal void ExtractToolbar(FormSite source, int pathId = 0)
    {
        var x = 0.0;
        var y = 0.0;

        source.OrderOutline(pathId);
        int command;
        while (!ServerInvoker.DisableStore(command = source.AllocateAssistant(ref x, ref y)))
        {
            BatchBuildFunction(x, y, command);
        }
    }

    internal void EnableComponent(ComponentInfo source, PdfMatrix matrix, int pathId = 0)
    {
        var x = 0.0;
        var y = 0.0;

        source.OrderOutline(pathId);
        int command;
        while (!ServerInvoker.DisableStore(command = source.AllocateAssistant(ref x, ref y)))
        {
            matrix.TransformPoint(ref x, ref y);
            BatchBuildFunction(x, y, command);
        }
    }

    /// <summary>
    /// Closes any open subpath, registers the start with nodeList, and keeps it as lastx, lasty,
    /// the target of the later closing edge.
    /// </summary>
    private void CloseEditor(int x, int y)
    {
        if (state == PathStatus.Open)
        {
            SearchIcon();
        }
        nodeList.RegisterPlugin(x, y);
        lastx = x;
        lasty = y;
        state = PathStatus.Open;
    }

    private void SaveTreeNode(int x, int y)
    {
        if (state == PathStatus.Initial)
        {
            return;
        }
        nodeList.ConnectContext(x, y);
        state = PathStatus.Open;
    }

    internal void SearchIcon()
    {
        if (state == PathStatus.Open)
        {
            nodeList.ConnectContext(lastx, lasty);
            state = PathStatus.Closed;
        }
    }

    private int lastx;
    private int lasty;
    private int lastsign;

    /// <summary>
    /// Equal outcodes mean both ends are inside, so the point is added, or both lie past a shared
    /// side, so the segment is dropped. Otherwise SelectComponent gives up to 4 points, and each
    /// one starts the subpath if none is open or extends it.
    /// </summary>
    internal void IncreaseTemplate(int x, int y)
    {
        var sign = ViewTemplate(x, y, clipbox);
        if (lastsign == sign)
        {
            if (sign == 0)
            {
                if (state == PathStatus.Initial)
                {
                    CloseEditor(x, y);
                }
                else
                {
                    SaveTreeNode(x, y);
                }
            }
        }
        else
        {
            var px = new int[4];
            var py = new int[4];

            var pnum = SelectComponent(currentX, currentY, x, y, clipbox, px, py);

            var i = 0;
            while (pnum-- > 0)
            {
                if (state == PathStatus.Initial)
                {
                    CloseEditor(px[i], py[i]);
                }
                else
                {
                    SaveTreeNode(px[i], py[i]);
                }
                i++;
            }
        }
        lastsign = sign;
        currentX = x;
        currentY = y;
    }

    /// <summary>
    /// Bit 1 means x past X2, 2 means y past Y2, 4 means x before X1, and 8 means y before Y1; 0
    /// means inside or on an edge. For example, x &lt; X1 with y &lt; Y1 gives 12.
    /// </summary>
    internal int ViewTemplate(int x, int y, BoundingBox clip)
    {
        var f1 = x < clip.X1 ? 1 : 0;
        var f2 = y < clip.Y1 ? 1 : 0;
        var f3 = x > clip.X2 ? 1 : 0;
        var f4 = y > clip.Y2 ? 1 : 0;

        return f3 | (f4 << 1) | (f1 << 2) | (f2 << 3);
    }

    // Liang-Barsky line clipping.
    internal int SelectComponent(int x1, int y1, int x2, int y2, BoundingBox clip, int[] x, int[] y)
    {
        var count = 0;
        double dx = x2 - x1;
        double dy = y2 - y1;
        var px = 0;

        // A zero delta becomes a tiny signed value so the divisions stay finite; it is negative
        // when x1 is past X1, or y1 past Y1 for dy.
        if (dx == 0.0)
        {
            dx = x1 > clip.X1 ? -1E-30f : 1E-30f;
        }
        float left, right;
        // left and right are the x edges met first and last along the segment's direction, and top
        // and bottom do the same for y. t1 and t2 are the parameters at the entering edges, and lo
        // and hi hold them in order.
        if (dx > 0.0)
        {
            left = clip.X1;
            right = clip.X2;
        }
        else
        {
            left = clip.X2;
            right = clip.X1;
        }
        double t1 = (left - x1) / dx;
        if (dy == 0.0)
        {
            dy = y1 > clip.Y1 ? -1E-30f : 1E-30f;
        }
        double top, bottom;
        if (dy > 0.0)
        {
            top = clip.Y1;
            bottom = clip.Y2;
        }
        else
        {
            top = clip.Y2;
            bottom = clip.Y1;
        }
        double t2 = (top - y1) / dy;

        double lo, hi;
        if (t1 < t2)
        {
            lo = t1;
            hi = t2;
        }
        else
        {
            lo = t2;
            hi = t1;
        }

        if (lo <= 1.0)
        {
            if (0.0 < lo)
            {
                x[px] = (int)left;
                y[px] = (int)top;
                px++;
                count++;
            }
            if (hi <= 1.0)
            {
                double t3 = (right - x1) / dx;
                double t4 = (bottom - y1) / dy;
                var num = t3 < t4 ? t3 : t4;
                if (hi > 0.0 || num > 0.0)
                {
                    // hi <= num means part of the segment lies in the box: the entry point, if
                    // past the start, is added, then the exit point, or the end point itself when
                    // it lies inside. Otherwise the segment only passes a corner region, and that
                    // box corner is added instead.
                    if (hi <= num)
                    {
                        if (hi > 0.0)
                        {
                            if (t1 > t2)
                            {
                                x[px] = (int)(left + 0.5);
                                y[px] = (int)(y1 + dy * t1 + 0.5);
                            }
                            else
                            {
                                x[px] = (int)(x1 + dx * t2 + 0.5);
                                y[px] = (int)(top + 0.5);
                            }
                            px++;
                            count++;
                        }

                        if (num < 1.0)
                        {
                            if (t3 < t4)
                            {
                                x[px] = (int)(right + 0.5);
                                y[px] = (int)(y1 + dy * t3 + 0.5);
                            }
                            else
                            {
                                x[px] = (int)(x1 + dx * t4 + 0.5);
                                y[px] = (int)(bottom + 0.5);
                            }
                        }
                        else
                        {
                            x[px] = x2;
                            y[px] = y2;
                        }
                        px++;
                        count++;
                    }
                    else
                    {
                        if (t1 > t2)
                        {
                            x[px] = (int)(left + 0.5);
                            y[px] = (int)(bottom + 0.5);
                        }
                        else
                        {
                            x[px] = (int)(right + 0.5);
                            y[px] = (int)(top + 0.5);
                        }
                        px++;
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Widths that would come out under 0.3 after multiplying by the factor from
    /// MethodInfo.ClonePlugin(matrix) are raised so the product is 1. For example, w = 0.1 with
    /// factor 2 gives 0.2, so w becomes 0.5. narrow scales widths of 1 or more by 0.7.
    /// </summary>
    internal void ChangeBookmark(FormSite source, StrokeContext stroke, PdfMatrix matrix, double scale = 1.0, bool reserved = false, bool narrow = false)
    {
        var expansion = MethodInfo.ClonePlugin(matrix);

        var w = stroke.LineWidth;
        if (w * expansion < 0.3)
        {
            w = 1 / expansion;
        }

        if (w >= 1.0f && narrow)
        {
            w *= 0.7;
        }

        if (stroke.DashPattern == null || stroke.DashPattern.Length == 0)
        {
            stroker.TestCommand();
            stroker.PublishToolbar = stroke.LineJoin;
            stroker.IncreaseToolbox = stroke.LineCap;
            stroker.SelectComponent = (float)stroke.MiterLimit;
            stroker.ViewTemplate = (float)w;
            strokePath.FreeQueue(source, stroker);

            EnableComponent(strokePath, matrix, 0);
            return;
        }

        var dasher = new ViewInvoker();
        var pattern = stroke.DashPattern;
        // An odd dash array is repeated once so that on and off lengths pair up: [3] becomes [3,
        // 3].
        if (pattern.Length % 2 == 1)
        {
            var doubled = new double[pattern.Length * 2];

            Array.Copy(pattern, 0, doubled, 0, pattern.Length);
            Array.Copy(pattern, 0, doubled, pattern.Length, pattern.Length);

            pattern = doubled;
        }
        for (var i = 0; i < pattern.Length; i += 2)
        {
            var on = pattern[i];
            // On lengths at or below 1e-6 become 0.1 and negative gaps become 0, before both are
            // multiplied by scale.
            if (on <= 1E-06f)
            {
                on = 0.1f;
            }

            var off = pattern[i + 1];
            if (off < 0.0)
            {
                off = 0.0;
            }

            dasher.CloseEditor(on * scale, off * scale);
        }

        dasher.SaveTreeNode(stroke.DashPhase * scale);

        stroker.TestCommand();
        stroker.PublishToolbar = stroke.LineJoin;
        stroker.IncreaseToolbox = stroke.LineCap;
        stroker.SelectComponent = (float)stroke.MiterLimit;
        stroker.ViewTemplate = (float)w;

        var dashed = new ComponentInfo();
        dashed.FreeQueue(source, dasher);
        strokePath.FreeQueue(dashed, stroker);
        EnableComponent(strokePath, matrix, 0);
    }
}
