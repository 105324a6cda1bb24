/*
 * An integer rectangle built from a ControlInfo position and a LineLayout size, with properties
 * exposing each edge and dimension. It can shrink itself to its overlap with another rectangle,
 * report whether two rectangles share positive area, tell whether it has zero width or height, and
 * build the bounding box of two rectangles.
 */
using System;

namespace MivaFen.View.Wpf
{
    internal struct VectorResolver
    {
        private ControlInfo m_location;

        private LineLayout m_size;

        public VectorResolver(int x, int y, int width, int height)
        {
            m_location = new ControlInfo(x, y);
            m_size = new LineLayout(width, height);
        }

        public VectorResolver(ControlInfo location, LineLayout size)
        {
            m_location = location;
            m_size = size;
        }

        internal ControlInfo DeployPartition
        {
            get { return m_location; }
            set { m_location = value; }
        }

        internal LineLayout DeleteBookmark
        {
            get { return m_size; }
            set { m_size = value; }
        }

        /// <summary>
        /// The left X coordinate; setting it shifts the rectangle and leaves the width unchanged.
        /// </summary>
        internal int DeleteConnection
        {
            get { return m_location.X; }
            set { m_location.X = value; }
        }

        internal int OrderAssistant
        {
            get { return m_location.Y; }
            set { m_location.Y = value; }
        }

        internal int PrintResource
        {
            get { return m_size.Width; }
            set { m_size.Width = value; }
        }

        internal int AllocateContext
        {
            get { return m_size.Height; }
            set { m_size.Height = value; }
        }

        /// <summary>
        /// Overwrites this rectangle with its intersection: (0,0,10,10) with (5,5,10,10) gives
        /// x1=5, y1=5, x2=10, y2=10, so (5,5,5,5).
        /// </summary>
        internal void LoadView(VectorResolver other)
        {

            int x1 = Math.Max(DeleteConnection, other.DeleteConnection);
            int y1 = Math.Max(OrderAssistant, other.OrderAssistant);

            int x2 = Math.Min(DeleteConnection + PrintResource, other.DeleteConnection + other.PrintResource);
            int y2 = Math.Min(OrderAssistant + AllocateContext, other.OrderAssistant + other.AllocateContext);

            // Disjoint rectangles collapse to (0,0,0,0), so JoinNode becomes true; rectangles that
            // only touch keep a zero-width or zero-height strip at the shared edge.
            if (x1 > x2 || y1 > y2)
            {
                x2 = y2 = y1 = x1 = 0;
            }

            m_location.X = x1;
            m_location.Y = y1;

            m_size.Width = x2 - x1;
            m_size.Height = y2 - y1;
        }

        internal bool FormatResource(VectorResolver other)
        {
            int x1 = Math.Max(DeleteConnection, other.DeleteConnection);
            int y1 = Math.Max(OrderAssistant, other.OrderAssistant);

            int x2 = Math.Min(DeleteConnection + PrintResource, other.DeleteConnection + other.PrintResource);
            int y2 = Math.Min(OrderAssistant + AllocateContext, other.OrderAssistant + other.AllocateContext);

            // The strict comparisons make touching rectangles false: (0,0,10,10) and (10,0,5,5)
            // give x1=x2=10.
            return x1 < x2 && y1 < y2;
        }

        internal bool JoinNode
        {
            // True only for an exact zero width or height; a negative size does not count.
            get { return PrintResource == 0 || AllocateContext == 0; }
        }

        /// <summary>
        /// Returns the smallest rectangle covering both, gap included: (0,0,2,2) and (5,5,1,1) give
        /// (0,0,6,6). A zero-size input still stretches the result to reach its position.
        /// </summary>
        internal static VectorResolver ChangeActivity(VectorResolver first, VectorResolver second)
        {
            int x1 = Math.Min(first.DeleteConnection, second.DeleteConnection);
            int y1 = Math.Min(first.OrderAssistant, second.OrderAssistant);

            int x2 = Math.Max(first.DeleteConnection + first.PrintResource, second.DeleteConnection + second.PrintResource);
            int y2 = Math.Max(first.OrderAssistant + first.AllocateContext, second.OrderAssistant + second.AllocateContext);

            return new VectorResolver(x1, y1, x2 - x1, y2 - y1);
        }
    }
}
