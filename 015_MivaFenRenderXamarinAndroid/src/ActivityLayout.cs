/*
 * Turns a linked chain of path items into a flat list of transformed vertices and then serves them
 * back one at a time. Each vertex holds x, y and an integer flag. QuoteXmlFile walks the chain and
 * maps every point through the matrix. It stores move and line points directly with flags 1 and 2,
 * and flattens each curve through OptionsScope at the stored tolerance. RemoveStore reads the list
 * from a cursor forward and CloseDisk moves that cursor, so a caller sets the start before
 * reading. A closing vertex with flags 0x4f is appended when ConfigCollection.FormatDisk accepts
 * the last stored flags.
 */
using System;

using System.Collections.Generic;

using MivaFen.Graphics;

using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{

    internal class ActivityLayout
        : FormAttribute
    {

        /// <summary>
        /// Passed unchanged to every OptionsScope built here for a curve.
        /// </summary>
        private double tolerance;

        /// <summary>
        /// Vertices in the order they were added; every read method indexes into this list
        /// directly.
        /// </summary>
        internal List<MethodDictionary> lockHeader;

        /// <summary>
        /// Index of the next vertex RemoveStore returns; only CloseDisk sets it to an arbitrary
        /// value.
        /// </summary>
        private int position;

        internal ActivityLayout(double tolerance)
        {
            this.lockHeader=new List<MethodDictionary>();
            this.tolerance=tolerance;
        }

        /// <summary>
        /// Copies the vertex's coordinates into x and y and returns its flags; an index outside the
        /// list makes the List indexer throw.
        /// </summary>
        private int GetPoint(int index, ref double x, ref double y)
        {
            x=this.lockHeader[index].lastHandler;
            y=this.lockHeader[index].pathList;

            return this.lockHeader[index].fontCache;
        }

        private int GetFlags(int index)
        {
            return this.lockHeader[index].fontCache;
        }

        private int GetHighFlag(int index)
        {
            // Keeps only bit 0x80 of the flags, so the result is either 0 or 0x80.
            return this.lockHeader[index].fontCache & 0x80;
        }

        /// <summary>
        /// Returns 0 and leaves x and y unchanged once the cursor has passed the last vertex.
        /// Otherwise it returns the flags of the vertex at the cursor and moves the cursor forward
        /// by one.
        /// </summary>
        internal override int RemoveStore(ref double x, ref double y)
        {
            if (position >= this.lockHeader.Count)
            {
                return 0;
            }

            return GetPoint(position++, ref x, ref y);
        }

        /// <summary>
        /// Reads the vertex before the last one; with fewer than two vertices it returns 0 and
        /// leaves x and y as they were.
        /// </summary>
        internal int ConnectBuilder(ref double x, ref double y)
        {
            if (this.lockHeader.Count > 1)
            {
                return GetPoint(this.lockHeader.Count - 2, ref x, ref y);
            }

            return 0;
        }

        /// <summary>
        /// Reads the last vertex, or returns 0 with x and y untouched when the list is empty.
        /// </summary>
        internal int QuoteDialog(ref double x, ref double y)
        {
            if (this.lockHeader.Count > 0)
            {
                return GetPoint(this.lockHeader.Count - 1, ref x, ref y);
            }

            return 0;
        }

        internal void JoinTemplate(double x, double y, int flags)
        {
            this.lockHeader.Add(new MethodDictionary(x, y, flags));
        }

        /// <summary>
        /// Adds a vertex with flags 1, the value QuoteXmlFile uses for move points.
        /// </summary>
        internal void DisableAddin(double x, double y)
        {
            JoinTemplate(x, y, 1);
        }

        /// <summary>
        /// Adds a vertex with flags 2, the value QuoteXmlFile uses for line points.
        /// </summary>
        internal void BatchBuildDatabase(double x, double y)
        {
            JoinTemplate(x, y, 2);
        }

        /// <summary>
        /// An index at or past the end makes the next RemoveStore return 0; 0 restarts reading from
        /// the first vertex.
        /// </summary>
        internal override void CloseDisk(int index)
        {
            this.position=index;
        }

        /// <summary>
        /// Pulls vertices from the curve until ConfigCollection.QuoteDialog accepts the returned
        /// flag, appending each one with edgeType merged into its flags.
        /// </summary>
        private void AddCurve(OptionsScope curve, int level=0, bool joinFirst=true)
        {
            double d10=0, d11=0;
            int edgeFlag;
            int edgeType=0;

            curve.ReduceSymbol();

            while (!ConfigCollection.QuoteDialog(edgeFlag=curve.DisableDockingPane(ref d10, ref d11, ref edgeType)))
            {
                // Applies when ConfigCollection.JoinTemplate accepts the flag, joinFirst is set
                // and vertices already exist. The flag is then replaced by 2 plus edgeType, the
                // same value BatchBuildDatabase stores for line points. With an empty list the
                // curve's own flag is kept.
                if ((ConfigCollection.JoinTemplate(edgeFlag)) & (joinFirst))
                {
                    if (this.lockHeader.Count > 0)
                    {
                        edgeFlag=2 | edgeType;
                    }
                }
                JoinTemplate(d10, d11, edgeFlag | edgeType);
            }
        }

        /// <summary>
        /// Appends a vertex at (0, 0) with flags 0x4f only when the list is not empty and
        /// ConfigCollection.FormatDisk accepts the last vertex's flags.
        /// </summary>
        internal void RemoveProcess()
        {
            if (this.lockHeader.Count > 0)
            {
                if (ConfigCollection.FormatDisk(GetFlags(this.lockHeader.Count - 1)))
                {
                    JoinTemplate(0, 0, 0x4f);
                }
            }
        }

        /// <summary>
        /// Walks item and its Next chain until null. After each move, line or curve item,
        /// startPoint holds the transformed current point, so the next curve begins where the
        /// previous item ended.
        /// </summary>
        internal void QuoteXmlFile(GraphicPathItem item, PdfMatrix matrix, bool close)
        {
            double startPoint_X=0, startPoint_Y=0;
            for (; item != null; item=item.Next)
            {
                switch (item.ItemCommand)
                {
                    case XGraphicsPathItemCommand.MoveTo:
                        startPoint_X=(double)item.Points[0];
                        startPoint_Y=(double)item.Points[1];

                        // The start point is transformed once here; the curve cases below reuse it
                        // as already transformed, so it must not go through the matrix again.
                        matrix.TransformPoint(ref startPoint_X, ref startPoint_Y);
                        DisableAddin(startPoint_X, startPoint_Y);
                        break;
                    case XGraphicsPathItemCommand.LineTo:
                        startPoint_X=(double)item.Points[0];
                        startPoint_Y=(double)item.Points[1];

                        matrix.TransformPoint(ref startPoint_X, ref startPoint_Y);
                        BatchBuildDatabase(startPoint_X, startPoint_Y);
                        break;
                    case XGraphicsPathItemCommand.CurveTo:
                        double cp0X=(double)item.Points[0];
                        double cp0Y=(double)item.Points[1];
                        double cp1X=(double)item.Points[2];
                        double cp1Y=(double)item.Points[3];
                        double endPoint_X=(double)item.Points[4];
                        double endPoint_Y=(double)item.Points[5];

                        matrix.TransformPoint(ref cp0X, ref cp0Y);
                        matrix.TransformPoint(ref cp1X, ref cp1Y);
                        matrix.TransformPoint(ref endPoint_X, ref endPoint_Y);

                        //Create a 3rd order Bezier Curve 
                        OptionsScope bcTo=new OptionsScope(startPoint_X, startPoint_Y, cp0X, cp0Y,
                            cp1X, cp1Y, endPoint_X, endPoint_Y, this.tolerance);

                        // AddCurve runs with joinFirst true, so when vertices already exist the
                        // curve's opening vertex is stored with the line flag.
                        AddCurve(bcTo);

                        // The transformed end point becomes the start of the next segment.
                        startPoint_X=endPoint_X;
                        startPoint_Y=endPoint_Y;

                        break;
                    case XGraphicsPathItemCommand.QuadricCurveTo:

                        cp1X=(double)item.Points[0];
                        cp1Y=(double)item.Points[1];
                        endPoint_X=(double)item.Points[2];
                        endPoint_Y=(double)item.Points[3];

                        matrix.TransformPoint(ref cp1X, ref cp1Y);
                        matrix.TransformPoint(ref endPoint_X, ref endPoint_Y);

                        // The start point fills both the start slot and the first control slot,
                        // and the item's single control point goes into the second. This builds
                        // the four-point curve from three points.
                        OptionsScope qdTo=new OptionsScope(startPoint_X, startPoint_Y, startPoint_X, startPoint_Y,
                            cp1X, cp1Y, endPoint_X, endPoint_Y, this.tolerance);

                        AddCurve(qdTo);

                        startPoint_X=endPoint_X;
                        startPoint_Y=endPoint_Y;
                        break;
                    case XGraphicsPathItemCommand.EndPath:
                        cp0X=(double)item.Points[0];
                        cp0Y=(double)item.Points[1];
                        endPoint_X=(double)item.Points[2];
                        endPoint_Y=(double)item.Points[3];

                        matrix.TransformPoint(ref cp0X, ref cp0Y);
                        matrix.TransformPoint(ref endPoint_X, ref endPoint_Y);

                        // Built from the start point, the item's control point and its end point,
                        // with the end point passed twice to fill the four-point form.
                        OptionsScope bc=new OptionsScope(startPoint_X, startPoint_Y, cp0X, cp0Y,
                            endPoint_X, endPoint_Y, endPoint_X, endPoint_Y, this.tolerance);

                        AddCurve(bc);

                        startPoint_X=endPoint_X;
                        startPoint_Y=endPoint_Y;

                        break;
                    case XGraphicsPathItemCommand.ClosePath:
                        // Applies the same closing test as RemoveProcess at the place where this
                        // item appears in the chain.
                        if (this.lockHeader.Count > 0)
                        {
                            if (ConfigCollection.FormatDisk(GetFlags(this.lockHeader.Count - 1)))
                            {
                                JoinTemplate(0, 0, 0x4f);
                            }
                        }
                        break;
                }
            }
            // With close set, the last vertex is tested once more after the whole chain; an empty
            // list gets nothing.
            if (close)
            {
                RemoveProcess();
            }
        }
    }

}
