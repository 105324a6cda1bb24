/*
 * Provides small internal helpers for the view: a set keyed by two parts of a ComponentAttribute,
 * an integer rectangle with its size struct, and a family of visual items tagged by type and
 * optionally tied to a page and index. ComponentSet groups GenerateStore values under each
 * NavigateComponent key and drops a key once its last value is removed. PixelRectangle is built
 * from a BuilderSite and a PixelSize, and its geometry treats X + Width and Y + Height as the far
 * edges. The two enums only give numbered kinds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class ComponentSet
    {
        /// <summary>
        /// Maps each NavigateComponent key to the GenerateStore values added with it; no key is
        /// kept with an empty set.
        /// </summary>
        Dictionary<long, HashSet<int>> entries;

		internal ComponentSet()
		{
            entries = new Dictionary<long, HashSet<int>>();
		}

		/// <summary>
		/// Counts distinct NavigateComponent keys, not stored pairs: adding (5,1) and (5,2) gives
		/// 1.
		/// </summary>
		internal int Count
		{
			get
			{
				return entries.Count;
			}
		}

		/// <summary>
		/// Creates the inner set on first use of a key; adding an existing pair again changes
		/// nothing, because HashSet ignores duplicates.
		/// </summary>
		internal void Add(ComponentAttribute component)
		{
			if (!this.entries.ContainsKey(component.NavigateComponent))
			{
				this.entries[component.NavigateComponent] = new HashSet<int>();
			}

			this.entries[component.NavigateComponent].Add(component.GenerateStore);
		}

		internal bool Contains(ComponentAttribute component)
		{
            bool result = false;
			if (this.entries.ContainsKey(component.NavigateComponent))
			{
				result = this.entries[component.NavigateComponent].Contains(component.GenerateStore);
			}

			return result;
		}

		/// <summary>
		/// Returns true only if the pair was stored; removing a key's last value removes the key
		/// too, so Count stays a count of keys.
		/// </summary>
		internal bool Remove(ComponentAttribute component)
		{
            bool result = false;

			if (this.entries.ContainsKey(component.NavigateComponent))
			{
				HashSet<int> values = this.entries[component.NavigateComponent];

				if (values.Contains(component.GenerateStore))
				{
					result = values.Remove(component.GenerateStore);

					if (values.Count == 0)
					{
						this.entries.Remove(component.NavigateComponent);
					}
				}
			}

			return result;
		}

		internal void Remove(IEnumerable<ComponentAttribute> components)
		{
			foreach(ComponentAttribute component in components)
			{
                Remove(component);
			}
		}

		/// <summary>
		/// Removes every key whose bit 63 (the sign bit of the long) equals flag, with all its
		/// values. The masked bit is 0 or 1, so any other flag removes nothing; for example, key -3
		/// has bit 63 set and is dropped by RemoveByFlag(1).
		/// </summary>
		internal void RemoveByFlag(int flag)
		{
			if (this.entries.Count > 0)
			{
				// Keys are copied into an array first because removing from a Dictionary while
				// enumerating its Keys would throw.
				long[] keys = new long[this.entries.Count];
				this.entries.Keys.CopyTo(keys, 0);
				for(int i = 0;i < keys.Length;i++)
				{
					if(((keys[i] >> 63) & 1L) == flag)
					{
                        this.entries.Remove(keys[i]);
					}
				}
			}
		}
    }

    internal struct PixelRectangle
    {
        BuilderSite location;
        PixelSize size;

		public PixelRectangle(int x, int y, int width, int height)
		{
			this.location = new BuilderSite(x, y);
			this.size = new PixelSize(width, height);
		}

		public PixelRectangle(BuilderSite location, PixelSize size)
		{
			this.location = location;
			this.size = size;
		}

		internal BuilderSite Location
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

		internal PixelSize Size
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

		internal int X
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

		internal int Y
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

		internal int Width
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

		internal int Height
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

		/// <summary>
		/// Shrinks this rectangle in place to its overlap with other. For example, (0,0,10,10) and
		/// (5,5,10,10) give edges 5, 5, 10, 10, so the result is (5,5,5,5).
		/// </summary>
		internal void Intersect(PixelRectangle other)
		{
            int left = Math.Max(X, other.X);
            int top = Math.Max(Y, other.Y);
			int right = Math.Min(X + Width, other.X + other.Width);
            int bottom = Math.Min(Y + Height, other.Y + other.Height);

			// Zeroes all edges when there is no overlap, leaving (0,0,0,0). Rectangles that only
			// touch pass this test and keep a zero width or height at the shared edge.
			if(left > right || top > bottom)
			{
                int zero = 0;
				bottom = zero;
				right = zero;
				top = zero;
				left = zero;
			}

			this.location.X = left;
			this.location.Y = top;
			size.Width = right - left;
			size.Height = bottom - top;
		}

		/// <summary>
		/// Uses strict comparisons, unlike Intersect, so rectangles that only share an edge do not
		/// count as intersecting.
		/// </summary>
		internal bool IntersectsWith(PixelRectangle other)
		{
            int left = Math.Max(X, other.X);
            int top = Math.Max(Y, other.Y);
            int right = Math.Min(X + Width, other.X + other.Width);
            int bottom = Math.Min(Y + Height, other.Y + other.Height);

			return left < right && top < bottom;
		}

		/// <summary>
		/// True when Width or Height is zero; negative sizes are not treated as empty.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				if(Width != 0)
				{
					return Height == 0;
				}

				return true;
			}
		}

		/// <summary>
		/// Returns the smallest rectangle covering both, even when they are apart. For example,
		/// (0,0,2,2) and (5,5,1,1) give (0,0,6,6).
		/// </summary>
		internal static PixelRectangle Union(PixelRectangle first, PixelRectangle second)
		{
            int left = Math.Min(first.X, second.X);
            int top = Math.Min(first.Y, second.Y);
            int right = Math.Max(first.X + first.Width, second.X + second.Width);
            int bottom = Math.Max(first.Y + first.Height, second.Y + second.Height);

			return new PixelRectangle(left, top, right - left, bottom - top);
		}
    }

    internal struct PixelSize
    {
        int width;
        int height;

		/// <summary>
		/// Both fields are assigned first because a struct constructor must set every field before
		/// it calls its own property setters.
		/// </summary>
		public PixelSize(int width, int height)
		{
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

	/// <summary>
	/// The item type is fixed at construction, while Tag holds any object the caller attaches.
	/// </summary>
	internal class VisualItem
	{
		protected VisualItemType itemType;
		protected object tag;

		internal VisualItem(VisualItemType type)
		{
			itemType = type;
		}

		internal VisualItemType ItemType
		{
			get
			{
				return itemType;
			}
		}
		
		internal object Tag
		{
			get
			{
				return tag;
			}

			set
			{
				tag = value;
			}
		}
	}

	internal class PageVisualItem : VisualItem
	{
		protected int index;
		protected PdfVisualPage page;

		internal PageVisualItem(VisualItemType type, PdfVisualPage page, int index)
			: base(type)

		{
			this.page = page;
			this.index = index;
		}

		internal int Index
		{
			get
			{
				return index;
			}
		}

		internal PdfVisualPage Page
		{
			get
			{
				return page;
			}
		}

	}

	/// <summary>
	/// A page item whose type is always Kind3.
	/// </summary>
	internal class PageReference : PageVisualItem
	{
		internal PageReference(PdfVisualPage page, int index)
			: base(VisualItemType.Kind3, page, index)
		{
		}
	}

	internal enum ConnectionKind 
	{ 
		Kind0 = 0,
		Kind1 = 1,
		Kind2 = 2,
		Kind3 = 3,
		Kind4 = 4,
        Kind5 = 5,
        Kind6 = 6,
        Kind7 = 7,
        Kind8 = 8,
		Kind9 = 9,
		Kind10 = 10,
	}

	internal enum VisualItemType
	{
		Kind0 = 0,
		Kind1 = 1,
		Kind2 = 2,
		Kind3 = 3,
		Kind4 = 4,
        Kind5 = 5,
        Kind6 = 6,
        Kind7 = 7,
        Kind8 = 8,
		Kind9 = 9,
		Kind10 = 10,
		Kind11 = 11,
        Kind12 = 12,
        Kind13 = 13,
	}
}
