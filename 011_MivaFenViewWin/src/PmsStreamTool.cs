/*
 * Collects log entries and models integer rectangles. PaneConverter queues ActivatorTree entries
 * and writes them to a StreamWriter between an opening line and a closing line, with a separator
 * line between entries. Its methods carry Conditional("LOGGER"), so calls to them are dropped
 * unless that symbol is defined where they are made. LineInvoker is an entry that adds an integer.
 * StubLoader is a rectangle built from a ClientLoader position and a TreeNodeTable size, with
 * intersection, overlap and union operations.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;

#pragma warning disable 1591

namespace MivaFen.View.Win
{
    // PRIVATE API -----------------------------------

    internal class PaneConverter
    {
        /// <summary>
        /// ConcurrentQueue lets several threads enqueue at once; DeleteControl replaces the queue
        /// instead of clearing it.
        /// </summary>
        private ConcurrentQueue<ActivatorTree> entries;

        internal PaneConverter()
        {
            entries = new ConcurrentQueue<ActivatorTree>();
        }

        [Conditional("LOGGER")]
        internal void DeleteControl()
        {
            // Drops every queued entry by swapping in a fresh, empty queue.
            entries = new ConcurrentQueue<ActivatorTree>();
        }

        [Conditional("LOGGER")]
        internal void SelectConnection(ActivatorTree entry)
        {
            entries.Enqueue(entry);
        }

        [Conditional("LOGGER")]
        internal void JoinIcon(int byteSize, RegistrySet kind, string name)
        {
            // Wraps the size, kind and name in a LineInvoker, so it is queued and written like any
            // other entry.
            LineInvoker element = new LineInvoker(byteSize, kind, name);
            entries.Enqueue(element);
        }

        [Conditional("LOGGER")]
        internal void FormatGroup(StreamWriter writer)
        {
            writer.WriteLine(DeploymentResolver.DeleteControl(5927));

            // A separator is written before every entry except the first, so three entries get two
            // separators and an empty queue gets none.
            bool firstElement = true;

            // Enumerating a ConcurrentQueue walks a snapshot, so entries enqueued during the write
            // are not included.
            foreach (ActivatorTree activatorTree in entries)
            {
                if (!firstElement)
                {
                    writer.WriteLine(DeploymentResolver.DeleteControl(5876));
                }

                activatorTree.Allocate(writer);
                firstElement = false;
            }

            writer.WriteLine(DeploymentResolver.DeleteControl(5930));
        }

        [Conditional("LOGGER")]
        internal void FormatGroup(string path)
        {
            // Opening the StreamWriter creates the file at path or empties an existing one.
            using (StreamWriter writer = new StreamWriter(path))
            {
                writer.Flush();
            }
        }
    }

    internal class LineInvoker : ActivatorTree
    {
        private int byteSize;

        /// <summary>
        /// Leaves ObjectID at zero and relies on the base type's parameterless constructor.
        /// </summary>
        internal LineInvoker()
        {
        }

        internal LineInvoker(int byteSize, RegistrySet kind, string name) : base(kind, name)
        {
            ObjectID = byteSize;
        }

        internal int ObjectID
        {
            get
            {
                return byteSize;
            }

            set
            {
                byteSize = value;
            }
        }

        internal override void CloseTextFile(StreamWriter writer)
        {
            // The base output comes first, then a separator line, then the size. Write is used for
            // the size, so no line break follows it.
            base.CloseTextFile(writer);
            writer.WriteLine(DeploymentResolver.DeleteControl(5876));
            writer.Write(DeploymentResolver.DeleteControl(5933) + ObjectID);
        }
    }

    internal struct StubLoader
    {
        private ClientLoader location;

        private TreeNodeTable size;

        /// <summary>
        /// A rectangle at (2, 3) that is 4 by 5 spans x from 2 to 6 and y from 3 to 8.
        /// </summary>
        public StubLoader(int x, int y, int width, int height)
        {
            this.location = new ClientLoader(x, y);
            this.size = new TreeNodeTable(width, height);
        }

        public StubLoader(ClientLoader location, TreeNodeTable size)
        {
            this.location = location;
            this.size = size;
        }

        internal ClientLoader SelectConnection
        {
            get
            {
                return location;
            }

            set
            {
                location = value;
            }
        }

        internal TreeNodeTable JoinIcon
        {
            get
            {
                return size;
            }

            set
            {
                size = value;
            }
        }

        /// <summary>
        /// FormatGroup, ViewForm, SearchContext and Allocate expose X, Y, width and height. Their
        /// setters change the structs stored in the location and size fields directly, which
        /// compiles only because those are fields, not properties.
        /// </summary>
        internal int FormatGroup
        {
            get
            {
                return location.X;
            }

            set
            {
                location.X = value;
            }
        }

        internal int ViewForm
        {
            get
            {
                return location.Y;
            }

            set
            {
                location.Y = value;
            }
        }

        internal int SearchContext
        {
            get
            {
                return size.Width;
            }

            set
            {
                size.Width = value;
            }
        }

        internal int Allocate
        {
            get
            {
                return size.Height;
            }

            set
            {
                size.Height = value;
            }
        }

        internal void EnableEmulator(StubLoader other)
        {
            // Intersects in place: left and top take the larger starts, while right and bottom
            // take the smaller ends. For (0,0,10,10) and (5,5,10,10) this gives left 5, top 5,
            // right 10 and bottom 10, so the result is (5,5,5,5).
            int left = Math.Max(FormatGroup, other.FormatGroup);
            int top = Math.Max(ViewForm, other.ViewForm);
            int right = Math.Min(FormatGroup + SearchContext, other.FormatGroup + other.SearchContext);
            int bottom = Math.Min(ViewForm + Allocate, other.ViewForm + other.Allocate);

            // Disjoint rectangles collapse to an empty one at the origin. Rectangles that only
            // touch have left equal to right, so they keep a zero-width rectangle at the shared
            // edge.
            if (left > right || top > bottom)
            {
                bottom = right = top = left = 0;
            }

            this.location.X = left;
            this.location.Y = top;
            size.Width = right - left;
            size.Height = bottom - top;
        }

        internal bool CloseTextFile(StubLoader other)
        {
            // Uses the same bounds as EnableEmulator but leaves this rectangle unchanged. The
            // strict comparisons mean rectangles that only share an edge do not count as
            // overlapping.
            int left = Math.Max(FormatGroup, other.FormatGroup);
            int top = Math.Max(ViewForm, other.ViewForm);
            int right = Math.Min(FormatGroup + SearchContext, other.FormatGroup + other.SearchContext);
            int bottom = Math.Min(ViewForm + Allocate, other.ViewForm + other.Allocate);

            return left < right && top < bottom;
        }

        internal bool UncheckConnection
        {
            get
            {
                // Only exact zeros count; a negative width or height is not reported as empty.
                return SearchContext == 0 || Allocate == 0;
            }
        }

        internal static StubLoader DeployDirectory(StubLoader first, StubLoader second)
        {
            // Returns the smallest rectangle covering both. For (0,0,2,2) and (5,5,1,1) this gives
            // right 6 and bottom 6, so the result is (0,0,6,6). An empty input still stretches the
            // result to reach its position.
            int left = Math.Min(first.FormatGroup, second.FormatGroup);
            int top = Math.Min(first.ViewForm, second.ViewForm);
            int right = Math.Max(first.FormatGroup + first.SearchContext, second.FormatGroup + second.SearchContext);
            int bottom = Math.Max(first.ViewForm + first.Allocate, second.ViewForm + second.Allocate);

            return new StubLoader(left, top, right - left, bottom - top);
        }
    }

    internal struct TreeNodeTable
    {
        private int width;

        private int height;

        public TreeNodeTable(int width, int height)
        {
            // A struct constructor must assign every field before it may call the property setters
            // below, so both fields are zeroed first.
            this.width = 0;
            this.height = 0;
            Width = width;
            Height = height;
        }

        internal int Width
        {
            get
            {
                return width;
            }

            set
            {
                width = value;
            }
        }

        internal int Height
        {
            get
            {
                return height;
            }

            set
            {
                height = value;
            }
        }
    }
}
