/*
 * LineList holds an integer box as four public edges: firstContainer and userDataDisposed on the
 * horizontal axis, and activeAddress and currentNode on the vertical. The constructors take them
 * in left, top, right, bottom order. Publish and ReduceAspect give the horizontal and vertical
 * extents, and FormatPackage uses the horizontal one to cut a box into side-by-side pieces for
 * DetachControl. Static methods intersect, unite and compare two boxes, and they short-circuit
 * when a box has its horizontal edges reversed. Only Join and the double constructor reorder
 * edges, so callers use them when opposite edges may be swapped.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Xml.XPath;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    #region LineList Class
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LineList
    {
        #region: Data Members :

        /// <summary>
        /// Left edge, set from lx; together with userDataDisposed it bounds the horizontal extent
        /// that Publish returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int firstContainer;
        /// <summary>
        /// Top edge, set from ty; paired with currentNode for ReduceAspect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int activeAddress;
        /// <summary>
        /// Right edge, set from rx.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int userDataDisposed;
        /// <summary>
        /// Bottom edge, set from by.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int currentNode;

        #endregion

        #region: Ctor :

        [EditorBrowsable(EditorBrowsableState.Never)]
        public LineList()
        {
        }

        /// <summary>
        /// Stores the edges as given, with no reordering, so lx &gt; rx leaves a box that Publish
        /// reports as negative and that the static combiners treat as reversed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LineList(int lx, int ty, int rx, int by)
        {
            this.firstContainer = lx;
            this.userDataDisposed = rx;
            this.activeAddress = ty;
            this.currentNode = by;
        }

        /// <summary>
        /// Copies the four edge values into a new object, so later edits to either box do not
        /// affect the other.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LineList(LineList rect)
        {
            this.firstContainer = rect.firstContainer;
            this.activeAddress = rect.activeAddress;
            this.userDataDisposed = rect.userDataDisposed;
            this.currentNode = rect.currentNode;
        }

        /// <summary>
        /// Converts double edges through SplitBookmark, which orders each pair before rounding them
        /// to integers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LineList(double lx, double ty, double rx, double by)
        {
            LineList.SplitBookmark(lx, ty, rx, by, out this.firstContainer, out this.activeAddress, out this.userDataDisposed, out this.currentNode);
        }

        #endregion Ctor

        #region: Readonly properties :

        /// <summary>
        /// Horizontal extent, right minus left; negative when the edges are reversed, e.g. left 10
        /// and right 4 give -6.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Publish
        {
            get
            {
                return (this.userDataDisposed - this.firstContainer);
            }
        }

        /// <summary>
        /// Vertical extent, bottom minus top, with the same sign rule as Publish.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ReduceAspect
        {
            get
            {
                return (this.currentNode - this.activeAddress);
            }
        }

        #endregion

        #region: Methods :

        /// <summary>
        /// Swaps each pair so the smaller coordinate comes first. It then shifts each edge by a
        /// value from PaneScopeAspectDesigner.ReduceAspect, rounds the low edges down and rounds
        /// the high edges up.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void SplitBookmark(double lx, double ty, double rx, double by, out int lSet, out int tSet, out int rSet, out int bSet)
        {
            if (lx > rx)
            {
                double temp = rx;
                rx = lx;
                lx = temp;
            }

            if (ty > by)
            {
                double temp = by;
                by = ty;
                ty = temp;
            }

            // Floor for left and top, Ceiling for right and bottom: an adjusted left of 2.3
            // becomes 2 and an adjusted right of 7.1 becomes 8, so the integer box snaps outward
            // from the adjusted coordinates.
            lSet = (int)Math.Floor(lx + PaneScopeAspectDesigner.ReduceAspect(43888));
            tSet = (int)Math.Floor(ty + PaneScopeAspectDesigner.ReduceAspect(43896));
            rSet = (int)Math.Ceiling(rx - PaneScopeAspectDesigner.ReduceAspect(43904));
            bSet = (int)Math.Ceiling(by - PaneScopeAspectDesigner.ReduceAspect(43912));
        }

        /// <summary>
        /// Reorders the edges in place so left &lt;= right and top &lt;= bottom; e.g. left 9, top
        /// 3, right 2, bottom 1 becomes 2, 1, 9, 3.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Join()
        {
            if (this.firstContainer > this.userDataDisposed)
            {
                int temp = this.userDataDisposed;
                this.userDataDisposed = this.firstContainer;
                this.firstContainer = temp;
            }

            if (this.activeAddress > this.currentNode)
            {
                int temp = this.currentNode;
                this.currentNode = this.activeAddress;
                this.activeAddress = temp;
            }
        }

        /// <summary>
        /// Grows this box in place to cover the given edges too, keeping the lowest left and top
        /// and the highest right and bottom. Each edge is combined on its own, so a reversed
        /// argument is not reordered first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ToggleResource(int lx, int ty, int rx, int by)
        {
            this.firstContainer = Math.Min(this.firstContainer, lx);
            this.activeAddress = Math.Min(this.activeAddress, ty);
            this.userDataDisposed = Math.Max(this.userDataDisposed, rx);
            this.currentNode = Math.Max(this.currentNode, by);
        }

        /// <summary>
        /// Tests for overlap with positive area by clipping the two boxes and requiring the clipped
        /// right to exceed the left and the bottom to exceed the top. Boxes that only share an edge
        /// return false: (0,0,5,5) against (5,0,9,5) clips to left 5 and right 5.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ReplaceConnection(int lx, int ty, int rx, int by)
        {
            int rectDesc = Math.Max(this.firstContainer, lx);
            int rectTemp25 = Math.Max(this.activeAddress, ty);
            int rectRoot25 = Math.Min(this.userDataDisposed, rx);
            int row = Math.Min(this.currentNode, by);
            return ((((rectRoot25 <= rectDesc) || (row <= rectTemp25)) ? false : true));
        }

        /// <summary>
        /// Returns a new array of pieces when rectTemp25 matches one of two values from
        /// PaneScopeAspectDesigner.HideSolution, and null for any other count. The first case makes
        /// one horizontal split of this box. The second splits it, then calls FormatPackage twice
        /// more on pieces already stored in the array, so each source slot must be filled by an
        /// earlier call and the calls must stay in this order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LineList[] DetachControl(int rectTemp25)
        {
            LineList[] rectRoot25 = null;
            if (rectTemp25 == PaneScopeAspectDesigner.HideSolution(43924))
            {
                rectRoot25 = new LineList[rectTemp25];
                LineList.FormatPackage(this, rectRoot25, PaneScopeAspectDesigner.HideSolution(43932));
            }
            else if (rectTemp25 == PaneScopeAspectDesigner.HideSolution(43928))
            {
                rectRoot25 = new LineList[PaneScopeAspectDesigner.HideSolution(43936)];
                LineList.FormatPackage(this, rectRoot25, PaneScopeAspectDesigner.HideSolution(43940));
                LineList.FormatPackage(rectRoot25[PaneScopeAspectDesigner.HideSolution(43944)], rectRoot25, PaneScopeAspectDesigner.HideSolution(43948));
                LineList.FormatPackage(rectRoot25[PaneScopeAspectDesigner.HideSolution(43952)], rectRoot25, PaneScopeAspectDesigner.HideSolution(43956));
            }

            return rectRoot25;
        }

        /// <summary>
        /// Writes two pieces of rect into rects at rectsIndex and rectsIndex + 1, both keeping
        /// rect's top and bottom. The first spans left to left + width/2 with integer division, and
        /// the second starts where the first ends and takes the remainder, so together they cover
        /// the full width: width 7 from 0 gives 0..3 and 3..7. rects must have room for rectsIndex
        /// + 1.
        /// </summary>
        private static void FormatPackage(LineList rect, LineList[] rects, int rectsIndex)
        {
            int splitHeight = rect.Publish;
            int splitWidth = rect.ReduceAspect;
            rects[rectsIndex] = new LineList(rect.firstContainer, rect.activeAddress, (rect.firstContainer + (splitHeight / 2)), rect.currentNode);
            rects[rectsIndex + 1] = new LineList(rects[rectsIndex].userDataDisposed, rect.activeAddress, (rects[rectsIndex].userDataDisposed + (splitHeight - rects[rectsIndex].Publish)), rect.currentNode);
        }

        /// <summary>
        /// Copies the edges into a new double array in left, top, right, bottom order, the same
        /// order ToString uses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] CleanEditor()
        {
            double[] rectTemp25 = new double[4];
            rectTemp25[0] = this.firstContainer; rectTemp25[1] = this.activeAddress; rectTemp25[2] = this.userDataDisposed; rectTemp25[3] = this.currentNode;
            return rectTemp25;
        }

        /// <summary>
        /// Intersects two boxes into a new LineList, except when either input has left &gt; right:
        /// then the other input object itself is returned, not a copy. A zero-width input yields an
        /// all-zero box. For example (0,0,10,10) and (5,5,20,20) give (5,5,10,10), while (0,0,4,4)
        /// and (6,6,9,9) cross after clipping and give all zeros. Only horizontal reversal is
        /// tested here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static LineList UncheckEmulator(LineList rect1, LineList rect2)
        {
            if (rect1.firstContainer > rect1.userDataDisposed)
            {
                return rect2;
            }
            else if (rect2.firstContainer > rect2.userDataDisposed)
            {
                return rect1;
            }
            else
            {
                LineList rectIntersection = new LineList(0, 0, 0, 0);
                if ((rect1.firstContainer == rect1.userDataDisposed) || (rect2.firstContainer == rect2.userDataDisposed))
                {
                    return rectIntersection;
                }
                else
                {
                    rectIntersection.firstContainer = (rect1.firstContainer < rect2.firstContainer) ? rect2.firstContainer : rect1.firstContainer;
                    rectIntersection.activeAddress = (rect1.activeAddress < rect2.activeAddress) ? rect2.activeAddress : rect1.activeAddress;
                    rectIntersection.userDataDisposed = (rect1.userDataDisposed > rect2.userDataDisposed) ? rect2.userDataDisposed : rect1.userDataDisposed;
                    rectIntersection.currentNode = (rect1.currentNode > rect2.currentNode) ? rect2.currentNode : rect1.currentNode;
                    // Equal edges pass this test, so touching boxes keep a zero-width result on
                    // their shared edge: (0,0,5,5) and (5,0,9,5) give (5,0,5,5).
                    if ((rectIntersection.userDataDisposed < rectIntersection.firstContainer) || (rectIntersection.currentNode < rectIntersection.activeAddress))
                    {
                        rectIntersection.currentNode = rectIntersection.userDataDisposed = rectIntersection.activeAddress = rectIntersection.firstContainer = 0;
                    }

                    return rectIntersection;
                }
            }
        }

        /// <summary>
        /// Follows the same rules as the returning overload but writes into the caller's object. In
        /// the reversed-edge cases the caller's variable is reassigned to the other input, so later
        /// writes through it change that input. Otherwise rectIntersection must already refer to an
        /// object, whose four edges are overwritten.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void UncheckEmulator(LineList rect1, LineList rect2, ref LineList rectIntersection)
        {
            if (rect1.firstContainer > rect1.userDataDisposed)
            {
                rectIntersection = rect2;
            }
            else if (rect2.firstContainer > rect2.userDataDisposed)
            {
                rectIntersection = rect1;
            }
            else
            {
                if ((rect1.firstContainer == rect1.userDataDisposed) || (rect2.firstContainer == rect2.userDataDisposed))
                {
                    rectIntersection.currentNode = rectIntersection.userDataDisposed = rectIntersection.activeAddress = rectIntersection.firstContainer = 0;
                }
                else
                {
                    rectIntersection.firstContainer = (rect1.firstContainer < rect2.firstContainer) ? rect2.firstContainer : rect1.firstContainer;
                    rectIntersection.activeAddress = (rect1.activeAddress < rect2.activeAddress) ? rect2.activeAddress : rect1.activeAddress;
                    rectIntersection.userDataDisposed = (rect1.userDataDisposed > rect2.userDataDisposed) ? rect2.userDataDisposed : rect1.userDataDisposed;
                    rectIntersection.currentNode = (rect1.currentNode > rect2.currentNode) ? rect2.currentNode : rect1.currentNode;
                    if ((rectIntersection.userDataDisposed < rectIntersection.firstContainer) || (rectIntersection.currentNode < rectIntersection.activeAddress))
                    {
                        rectIntersection.currentNode = rectIntersection.userDataDisposed = rectIntersection.activeAddress = rectIntersection.firstContainer = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Unites two boxes. An input with left &gt; right is returned as is, checking rect1 first,
        /// and a zero-width input is dropped in favour of the other. Otherwise a new box takes the
        /// smallest left and top and the largest right and bottom, e.g. (0,0,4,4) and (6,6,9,9)
        /// give (0,0,9,9). In the reversed case this returns the reversed input, whereas the
        /// intersection returns the other one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static LineList IncreaseDatabase(LineList rect1, LineList rect2)
        {
            LineList rectUnion = new LineList(0, 0, 0, 0);
            if (rect1.firstContainer > rect1.userDataDisposed)
            {
                return rect1;
            }
            else if (rect2.firstContainer > rect2.userDataDisposed)
            {
                return rect2;
            }
            else if (rect1.firstContainer == rect1.userDataDisposed)
            {
                return rect2;
            }
            else if (rect2.firstContainer == rect2.userDataDisposed)
            {
                return rect1;
            }
            else
            {
                rectUnion.firstContainer = (rect1.firstContainer < rect2.firstContainer) ? rect1.firstContainer : rect2.firstContainer;
                rectUnion.activeAddress = (rect1.activeAddress < rect2.activeAddress) ? rect1.activeAddress : rect2.activeAddress;
                rectUnion.userDataDisposed = (rect1.userDataDisposed > rect2.userDataDisposed) ? rect1.userDataDisposed : rect2.userDataDisposed;
                rectUnion.currentNode = (rect1.currentNode > rect2.currentNode) ? rect1.currentNode : rect2.currentNode;
                return rectUnion;
            }
        }

        /// <summary>
        /// Compares all four edges by value, so two distinct objects with the same edges count as
        /// equal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool DeployProject(LineList rect1, LineList rect2)
        {
            return (((rect1.firstContainer == rect2.firstContainer) && (rect1.activeAddress == rect2.activeAddress) && (rect1.userDataDisposed == rect2.userDataDisposed) && (rect1.currentNode == rect2.currentNode)) ? true : false);
        }

        /// <summary>
        /// Formats the edges as left,top,right,bottom with commas and no spaces, e.g. "1,2,3,4".
        /// </summary>
        public override string ToString()
        {
            return (string.Format("{0},{1},{2},{3}", this.firstContainer,
                                  this.activeAddress,
                                  this.userDataDisposed,
                                  this.currentNode));
        }

        #endregion
    }
    #endregion
}
