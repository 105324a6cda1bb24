/*
 * Integer rectangle built from a PageProvider position and a NodeSettings size, with properties
 * for X, Y, width and height. ListProject clips the rectangle in place to its overlap with another
 * one. FormatBookmark only tests for overlap, SaveNode reports zero area, and DeployAction returns
 * the bounding box of two rectangles. As a struct it is copied on assignment, so ListProject
 * changes only the variable it is called on.
 */
using System;

namespace MivaFen.View.Win
{
    internal struct DatabaseTree
    {
        private PageProvider location;
        private NodeSettings size;

        public DatabaseTree(int x, int y, int width, int height)
        {
            this.location = new PageProvider(x, y);
            this.size = new NodeSettings(width, height);
        }

        public DatabaseTree(PageProvider location, NodeSettings size)
        {
            this.location = location;
            this.size = size;
        }

        internal PageProvider SplitDockingPane
        {
            get { return location; }
            set { this.location = value; }
        }

        internal NodeSettings IncreaseXmlFile
        {
            get { return size; }
            set { this.size = value; }
        }

        internal int NavigateSelection
        {
            get { return location.X; }
            set { location.X = value; }
        }

        internal int GenerateTreeNode
        {
            get { return location.Y; }
            set { location.Y = value; }
        }

        internal int OrderStub
        {
            get { return size.Width; }
            set { size.Width = value; }
        }

        internal int HideBuilder
        {
            get { return size.Height; }
            set { size.Height = value; }
        }

        /// <summary>
        /// Right and bottom edges are position plus size; (0,0,10,10) and (5,5,10,10) overlap from
        /// 5 to 10 on both axes, giving (5,5,5,5).
        /// </summary>
        internal void ListProject(DatabaseTree other)
        {
            int minX = Math.Max(this.NavigateSelection, other.NavigateSelection);
            int minY = Math.Max(this.GenerateTreeNode, other.GenerateTreeNode);
            int maxX = Math.Min(this.NavigateSelection + this.OrderStub, other.NavigateSelection + other.OrderStub);
            int maxY = Math.Min(this.GenerateTreeNode + this.HideBuilder, other.GenerateTreeNode + other.HideBuilder);
            // Disjoint rectangles collapse to (0,0,0,0), as (0,0,2,2) and (5,5,2,2) do with minX 5
            // above maxX 2. Rectangles that only touch keep a zero-width or zero-height strip at
            // the shared edge.
            if (minX > maxX || minY > maxY)
            {
                maxY = maxX = minY = minX = 0;
            }
            this.location.X = minX;
            this.location.Y = minY;
            this.size.Width = maxX - minX;
            this.size.Height = maxY - minY;
        }

        internal bool FormatBookmark(DatabaseTree other)
        {
            int minX = Math.Max(this.NavigateSelection, other.NavigateSelection);
            int minY = Math.Max(this.GenerateTreeNode, other.GenerateTreeNode);
            int maxX = Math.Min(this.NavigateSelection + this.OrderStub, other.NavigateSelection + other.OrderStub);
            int maxY = Math.Min(this.GenerateTreeNode + this.HideBuilder, other.GenerateTreeNode + other.HideBuilder);

            // The strict comparisons mean rectangles sharing only an edge do not overlap, such as
            // (0,0,5,5) and (5,0,5,5), where minX and maxX are both 5.
            return minX < maxX && minY < maxY;
        }

        internal bool SaveNode
        {
            // Only an exact zero counts, so a negative width or height reads as not empty.
            get { return (this.OrderStub == 0 || this.HideBuilder == 0); }
        }

        /// <summary>
        /// (0,0,2,2) and (5,5,1,1) give (0,0,6,6); a zero-size input still stretches the result to
        /// its position.
        /// </summary>
        internal static DatabaseTree DeployAction(DatabaseTree first, DatabaseTree second)
        {
            int xmin = Math.Min(first.NavigateSelection, second.NavigateSelection);
            int ymin = Math.Min(first.GenerateTreeNode, second.GenerateTreeNode);
            int xmax = Math.Max(first.NavigateSelection + first.OrderStub, second.NavigateSelection + second.OrderStub);
            int ymax = Math.Max(first.GenerateTreeNode + first.HideBuilder, second.GenerateTreeNode + second.HideBuilder);
            return new DatabaseTree(xmin, ymin, xmax - xmin, ymax - ymin);
        }
    }
}
