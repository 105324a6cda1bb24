/*
 * Collects helper types for the WPF view: a set of pending tile passes, integer point, size and
 * rectangle value types, and change records. PendingTileSet groups pass numbers by tile key, so a
 * key holds each pass at most once and whole layers can be dropped together. The rectangle keeps
 * its corner and size as nested structs and offers in-place intersection, an overlap test and a
 * static union. In the change records, DocumentChange carries the change type and an untyped
 * payload, while OutlineChange and AnnotationChange (through PageChange) add the outline item,
 * page and page index involved.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using MivaFen;
    using MivaFen.View;

    /// <summary>
    /// Maps each tile key to the set of pass numbers pending for it; adding the same key and pass
    /// twice keeps one entry.
    /// </summary>
    internal class PendingTileSet
    {
        Dictionary<long, System.Collections.Generic.HashSet<int>> m_passesByTile;

        internal PendingTileSet()
        {
            m_passesByTile = new Dictionary<long, System.Collections.Generic.HashSet<int>>();
        }

        /// <summary>
        /// Counts distinct tile keys, not key and pass pairs: one key with passes 1 and 2 counts as
        /// 1.
        /// </summary>
        internal int Count
        {
            get
            {
                return m_passesByTile.Count;
            }
        }

        internal void Add(Tile tile)
        {
            // The set for a key is created on its first use.
            if (!m_passesByTile.ContainsKey(tile.Key))
            {
                m_passesByTile[tile.Key] = new System.Collections.Generic.HashSet<int>();
            }
            m_passesByTile[tile.Key].Add(tile.Pass);
        }

        /// <summary>
        /// Returns false both when the key is unknown and when the key exists without that pass.
        /// </summary>
        internal bool Contains(Tile tile)
        {
            bool result = false;
            if (m_passesByTile.ContainsKey(tile.Key))
            {
                result = m_passesByTile[tile.Key].Contains(tile.Pass);
            }
            return result;
        }

        /// <summary>
        /// Returns true only if the value was present. Removing the last value of a key also
        /// removes the key, so Count never counts empty sets.
        /// </summary>
        internal bool Remove(Tile tile)
        {
            bool result = false;
            if (m_passesByTile.ContainsKey(tile.Key))
            {
                HashSet<int> set = m_passesByTile[tile.Key];
                if (set.Contains(tile.Pass))
                {
                    result = set.Remove(tile.Pass);
                    if (set.Count == 0)
                    {
                        m_passesByTile.Remove(tile.Key);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Removes each tile in turn; tiles not present are skipped without error.
        /// </summary>
        internal void Remove(IEnumerable<Tile> tiles)
        {
            foreach (Tile tile in tiles)
            {
                this.Remove(tile);
            }
        }

        /// <summary>
        /// Removes every key whose top bit equals layer, together with all its passes; the signed
        /// right shift keeps copies of the sign bit, so the mask with 1 is needed to get 0 or 1,
        /// e.g. a negative key yields 1.
        /// </summary>
        internal void RemoveLayer(int layer)
        {
            if (m_passesByTile.Count > 0)
            {
                // Keys are copied first because removing from a Dictionary while enumerating its
                // Keys would throw.
                long[] keys = new long[m_passesByTile.Count];
                m_passesByTile.Keys.CopyTo(keys, 0);
                for (int i = 0; i < keys.Length; i++)
                {
                    if (((keys[i] >> 63) & 1) == layer)
                    {
                        m_passesByTile.Remove(keys[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mutable integer point; being a struct, it is copied on each assignment.
    /// </summary>
    internal struct IntegerPoint
    {
        int m_x;
        int m_y;

        /// <summary>
        /// Chaining to this() assigns all fields before the property setters run, which a struct
        /// constructor needs before it may call its own members.
        /// </summary>
        internal IntegerPoint(int x, int y)
            : this()
        {
            this.X = x;
            this.Y = y;
        }

        internal int X
        {
            get
            {
                return m_x;
            }
            set
            {
                m_x = value;
            }
        }

        internal int Y
        {
            get
            {
                return m_y;
            }
            set
            {
                m_y = value;
            }
        }
    }

    /// <summary>
    /// Integer rectangle stored as top-left point and size. X and Y are the top-left corner;
    /// Width and Height are its size.
    /// </summary>
    internal struct IntegerRectangle
    {
        IntegerPoint m_topLeft;
        IntegerSize m_size;

        public IntegerRectangle(int x, int y, int w, int h)
        {
            m_topLeft = new IntegerPoint(x, y);
            m_size = new IntegerSize(w, h);
        }

        public IntegerRectangle(IntegerPoint topLeft, IntegerSize size)
        {
            this.m_topLeft = topLeft;
            this.m_size = size;
        }

        internal IntegerPoint Location
        {
            get
            {
                return m_topLeft;
            }
            set
            {
                m_topLeft = value;
            }
        }

        internal IntegerSize Size
        {
            get
            {
                return m_size;
            }
            set
            {
                m_size = value;
            }
        }

        internal int X
        {
            get
            {
                return m_topLeft.X;
            }
            // Writes into the nested m_topLeft field itself, so the change sticks; changing a copy
            // read through Location would not affect this rectangle.
            set
            {
                m_topLeft.X = value;
            }
        }

        internal int Y
        {
            get
            {
                return m_topLeft.Y;
            }
            set
            {
                m_topLeft.Y = value;
            }
        }

        internal int Width
        {
            get
            {
                return m_size.Width;
            }
            set
            {
                m_size.Width = value;
            }
        }

        internal int Height
        {
            get
            {
                return m_size.Height;
            }
            set
            {
                m_size.Height = value;
            }
        }

        /// <summary>
        /// Shrinks this rectangle in place to its overlap with rect; e.g. (0,0,10,10) with
        /// (5,5,10,10) gives x1=5, y1=5, x2=10, y2=10, so (5,5,5,5).
        /// </summary>
        internal void Intersect(IntegerRectangle rect)
        {
            int x1 = Math.Max(this.X, rect.X);
            int y1 = Math.Max(this.Y, rect.Y);
            int x2 = Math.Min(this.X + this.Width, rect.X + rect.Width);
            int y2 = Math.Min(this.Y + this.Height, rect.Y + rect.Height);

            // Disjoint rectangles reset to origin and zero size; rectangles that only touch (x1 ==
            // x2) keep a zero-width result at the shared edge.
            if (x1 > x2 || y1 > y2)
            {
                x2 = y2 = y1 = x1 = 0;
            }

            this.m_topLeft.X = x1;
            this.m_topLeft.Y = y1;
            this.m_size.Width = x2 - x1;
            this.m_size.Height = y2 - y1;
        }

        /// <summary>
        /// Uses strict less-than, so rectangles sharing only an edge do not intersect: (0,0,10,10)
        /// and (10,0,5,5) give x1 = x2 = 10 and false.
        /// </summary>
        internal bool IntersectsWith(IntegerRectangle rect)
        {
            int x1 = Math.Max(this.X, rect.X);
            int y1 = Math.Max(this.Y, rect.Y);
            int x2 = Math.Min(this.X + this.Width, rect.X + rect.Width);
            int y2 = Math.Min(this.Y + this.Height, rect.Y + rect.Height);

            return x1 < x2 && y1 < y2;
        }

        internal bool IsEmpty
        {
            get
            {
                // Only a width or height of exactly zero counts as empty.
                return this.Width == 0 || this.Height == 0;
            }
        }

        /// <summary>
        /// Smallest rectangle covering both, even when one is empty: (0,0,2,2) and (5,5,1,1) give
        /// (0,0,6,6).
        /// </summary>
        internal static IntegerRectangle Union(IntegerRectangle left, IntegerRectangle right)
        {
            int x = Math.Min(left.X, right.X);
            int y = Math.Min(left.Y, right.Y);
            int x2 = Math.Max(left.X + left.Width, right.X + right.Width);
            int y2 = Math.Max(left.Y + left.Height, right.Y + right.Height);
            return new IntegerRectangle(x, y, x2 - x, y2 - y);
        }
    }

    /// <summary>
    /// Mutable width and height pair with no checks on sign.
    /// </summary>
    internal struct IntegerSize
    {
        int m_width;
        int m_height;

        public IntegerSize(int w, int h)
            : this()
        {
            this.Width = w;
            this.Height = h;
        }

        internal int Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }

        internal int Height
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
            }
        }
    }

    /// <summary>
    /// Change record for the outline view, carrying the outline, the visual item affected and a
    /// page index.
    /// </summary>
    internal class OutlineChange : DocumentChange
    {
        PdfDocumentOutlineView m_outline;
        PdfVisualOutlineItem m_visualItem;
        int m_pageIndex;

        internal OutlineChange(PdfDocumentOutlineView outline, DocumentChangeType changeType, PdfVisualOutlineItem visualItem, int pageIndex)
            : base(changeType)
        {
            this.m_outline = outline;
            this.m_visualItem = visualItem;
            this.m_pageIndex = pageIndex;
        }

        internal PdfDocumentOutlineView Outline
        {
            get
            {
                return m_outline;
            }
        }

        internal PdfVisualOutlineItem VisualItem
        {
            get
            {
                return m_visualItem;
            }
        }

        internal int PageIndex
        {
            get
            {
                return m_pageIndex;
            }
        }
    }

    /// <summary>
    /// Page change that also carries affected visual annotations, each mapped to an integer;
    /// PdfVisualFieldCollection passes a replaced widget with its insert index under
    /// WidgetReplaced.
    /// </summary>
    internal class AnnotationChange : PageChange
    {
        protected Dictionary<Annotations.PdfVisualAnnotation, int> m_annotations;

        internal AnnotationChange(DocumentChangeType changeType, Dictionary<Annotations.PdfVisualAnnotation, int> annotations, PdfVisualPage visualPage, int pageIndex)
            : base(changeType, visualPage, pageIndex)
        {
            this.m_annotations = annotations;
        }

        internal Dictionary<Annotations.PdfVisualAnnotation, int> Annotations
        {
            get
            {
                return m_annotations;
            }
        }
    }

    /// <summary>
    /// Base holder of a change type and an untyped item. The item is set only through Data and
    /// starts as null.
    /// </summary>
    internal class DocumentChange
    {
        protected DocumentChangeType m_changeType;
        protected object m_data;

        internal DocumentChange(DocumentChangeType changeType)
        {
            m_changeType = changeType;
        }

        internal DocumentChangeType ChangeType
        {
            get
            {
                return m_changeType;
            }
        }

        internal object Data
        {
            get
            {
                return m_data;
            }
            set
            {
                m_data = value;
            }
        }
    }
}
