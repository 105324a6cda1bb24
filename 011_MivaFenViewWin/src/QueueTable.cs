/*
 * Integer rectangle stored as a SolutionScope position plus a MemorySet size, with right and
 * bottom edges computed as X+Width and Y+Height. BuildSelection clips this rectangle to another in
 * place, QuoteRegistry tests for overlap without changing anything, and the static TestEditor
 * returns the smallest rectangle covering two.
 */
using System;

namespace MivaFen.View.Win
{
    internal struct QueueTable
    {
        SolutionScope _position;
        MemorySet _size;
        public QueueTable(int x, int y, int width, int height)
        {
            this._position = new SolutionScope(x, y);
            this._size = new MemorySet(width, height);
        }
        public QueueTable(SolutionScope position, MemorySet size)
        {
            this._position = position;
            this._size = size;
        }
        internal SolutionScope ReplaceReference
        {
            get { return this._position; }
            set { this._position = value; }
        }
        internal MemorySet CopyEmulator
        {
            get { return this._size; }
            set { this._size = value; }
        }
        internal int BoundsX
        {
            get { return this._position.X; }
            set { this._position.X = value; }
        }

        internal int BoundsY
        {
            get { return this._position.Y; }
            set { this._position.Y = value; }
        }
        internal int BoundsWidth
        {
            get { return this._size.Width; }
            set { this._size.Width = value; }
        }
        internal int BoundsHeight
        {
            get { return this._size.Height; }
            set { this._size.Height = value; }
        }

        /// <summary>
        /// Intersects in place: for (0,0,10,10) and (5,5,10,10) the edges become left 5, top 5,
        /// right 10, bottom 10, giving (5,5,5,5). Disjoint inputs collapse to (0,0,0,0), while
        /// rectangles that only touch keep a zero width or height at the shared edge.
        /// </summary>
        internal void BuildSelection(QueueTable time)
        {
            int didReceiveContext = Math.Max(this.BoundsX, time.BoundsX);
            int indexDestination = Math.Max(this.BoundsY, time.BoundsY);
            int generationID = Math.Min(this.BoundsX + this.BoundsWidth, time.BoundsX + time.BoundsWidth);
            int employee = Math.Min(this.BoundsY + this.BoundsHeight, time.BoundsY + time.BoundsHeight);
            if (didReceiveContext > generationID || indexDestination > employee)
            {
                generationID = employee = indexDestination = didReceiveContext = 0;
            }
            this._position.X = didReceiveContext;
            this._position.Y = indexDestination;
            this._size.Width = generationID - didReceiveContext;
            this._size.Height = employee - indexDestination;
        }

        internal bool QuoteRegistry(QueueTable time)
        {
            int didReceiveContext = Math.Max(this.BoundsX, time.BoundsX);
            int indexDestination = Math.Max(this.BoundsY, time.BoundsY);
            int generationID = Math.Min(this.BoundsX + this.BoundsWidth, time.BoundsX + time.BoundsWidth);
            int employee = Math.Min(this.BoundsY + this.BoundsHeight, time.BoundsY + time.BoundsHeight);
            // Strict comparison means rectangles sharing only an edge, such as (0,0,10,10) and
            // (10,0,5,5), do not count as overlapping, and a zero-width or zero-height rectangle
            // never overlaps anything.
            return didReceiveContext < generationID && indexDestination < employee;
        }

        //Returns true if the bounds rectangle is empty
        internal bool UncheckConfig
        {
            get { return this.BoundsWidth == 0 || this.BoundsHeight == 0; }
        }

        /// <summary>
        /// Unions bounds: (0,0,4,4) and (6,2,4,4) give left 0, top 0, right 10, bottom 6, so
        /// (0,0,10,6). Empty inputs are not skipped, so a (0,0,0,0) argument still stretches the
        /// result to the origin.
        /// </summary>
        internal static QueueTable TestEditor(QueueTable time, QueueTable editingTable)
        {
            int workerCount = Math.Min(time.BoundsX, editingTable.BoundsX);
            int methodCount = Math.Min(time.BoundsY, editingTable.BoundsY);
            int generationID = Math.Max(time.BoundsX + time.BoundsWidth, editingTable.BoundsX + editingTable.BoundsWidth);
            int employee = Math.Max(time.BoundsY + time.BoundsHeight, editingTable.BoundsY + editingTable.BoundsHeight);
            return new QueueTable(workerCount, methodCount, generationID - workerCount, employee - methodCount);
        }
    }
}
