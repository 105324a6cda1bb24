/*
 * Models an axis-aligned integer rectangle as a position with X and Y plus an extent with Width
 * and Height, with the right and bottom edges worked out as position plus extent. The
 * intersection, overlap-test and union methods all build edges the same way: left and top come
 * from the near edges, right and bottom from the far edges. The four int properties read and write
 * directly through to the two stored parts.
 */
using System;

namespace MivaFen.View.Wpf
{
    internal struct QueueOptions
    {
        private BuilderFactory location;
        private FunctionInvoker size;

        public QueueOptions(int x, int y, int width, int height)
        {
            this.location = new BuilderFactory(x, y);
            this.size = new FunctionInvoker(width, height);
        }

        public QueueOptions(BuilderFactory location, FunctionInvoker size)
        {
            this.location = location;
            this.size = size;
        }

        internal BuilderFactory UnregisterPane
        {
            get { return this.location; }
            set { this.location = value; }
        }

        internal FunctionInvoker DisposeMemory
        {
            get { return this.size; }
            set { this.size = value; }
        }

        internal int CloseDomain
        {
            get { return this.location.X; }
            set { this.location.X = value; }
        }

        internal int SelectDatabase
        {
            get { return this.location.Y; }
            set { this.location.Y = value; }
        }

        internal int PublishPartition
        {
            get { return this.size.Width; }
            set { this.size.Width = value; }
        }

        internal int QuoteEmulator
        {
            get { return this.size.Height; }
            set { this.size.Height = value; }
        }

        /// <summary>
        /// Replaces this rectangle with its intersection with other. Example: (0,0,10,10) and
        /// (5,5,10,10) give left 5, top 5, right min(10,15)=10, bottom 10, so (5,5,5,5).
        /// </summary>
        internal void ClearView(QueueOptions other)
        {
            int left = Math.Max(this.CloseDomain, other.CloseDomain);
            int top = Math.Max(this.SelectDatabase, other.SelectDatabase);

            int right = Math.Min(this.CloseDomain + this.PublishPartition, other.CloseDomain + other.PublishPartition);
            int bottom = Math.Min(this.SelectDatabase + this.QuoteEmulator, other.SelectDatabase + other.QuoteEmulator);
            // Only a negative span resets everything to (0,0,0,0); rectangles that just share an
            // edge give left equal to right and keep their position with zero width.
            if (left > right || top > bottom)
            {
                bottom = right = top = left = 0;
            }

            this.location.X = left;
            this.location.Y = top; 
            this.size.Width = right - left;
            this.size.Height = bottom - top;
        }

        /// <summary>
        /// Reports whether the two rectangles overlap by a positive area, without changing either
        /// one; (0,0,5,5) and (5,0,5,5) touch but give right minus left of 0, so the result is
        /// false.
        /// </summary>
        internal bool AddPackage(QueueOptions other)
        {
            int left = Math.Max(this.CloseDomain, other.CloseDomain);
            int top = Math.Max(this.SelectDatabase, other.SelectDatabase);

            int right = Math.Min(this.CloseDomain + this.PublishPartition, other.CloseDomain + other.PublishPartition);
            int bottom = Math.Min(this.SelectDatabase + this.QuoteEmulator, other.SelectDatabase + other.QuoteEmulator);

            return (left < right && top < bottom);
        }

        internal bool PublishTreeNode
        {
            // True when either extent is zero; negative extents do not count as empty here.
            get { return this.PublishPartition == 0 || this.QuoteEmulator == 0; }
        }

        /// <summary>
        /// Returns the smallest rectangle that covers both inputs, including any gap between them;
        /// an empty input still adds its position to the result.
        /// </summary>
        internal static QueueOptions IncreaseFile(QueueOptions first, QueueOptions second)
        {
            int left = Math.Min(first.CloseDomain, second.CloseDomain);
            int top = Math.Min(first.SelectDatabase, second.SelectDatabase);

            int right = Math.Max(first.CloseDomain + first.PublishPartition, second.CloseDomain + second.PublishPartition);
            int bottom = Math.Max(first.SelectDatabase + first.QuoteEmulator, second.SelectDatabase + second.QuoteEmulator);

            return new QueueOptions(left, top, right - left, bottom - top);
        }
    }    

    /// <summary>
    /// With no explicit values, the members number from 0 in the order listed.
    /// </summary>
    internal enum FormStream
    {
        uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken, fontPosition, categoryHandle, sessionInitialized, currentNames, lastColor, idCollection, userDataID
    }
}
