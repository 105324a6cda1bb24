/*
 * Integer rectangle stored as a BitmapList position and an IconEditor size. Its X, Y, width and
 * height are exposed as SortBookmark, ListBitmap, SearchAspect and DisconnectPage. It offers an
 * in-place intersection, an overlap test, an empty test and a static bounding union. Because it is
 * a struct, the in-place methods change only the copy they are called on.
 */
using System;
using System.Windows;

namespace MivaFen.View.Wpf
{
  internal struct ResourceSettings
  {
    private BitmapList location;
    private IconEditor size;

    public ResourceSettings(int x, int y, int width, int height)
    {
      this.location = new BitmapList(x, y);
      this.size = new IconEditor(width, height);
    }

    public ResourceSettings(BitmapList location, IconEditor size)
    {
      this.location = location;
      this.size = size;
    }

    internal BitmapList NavigateForm
    {
      get
      {
        return this.location;
      }
      set
      {
        this.location = value;
      }
    }

    internal IconEditor ConnectOptions
    {
      get
      {
        return this.size;
      }
      set
      {
        this.size = value;
      }
    }

    internal int SortBookmark
    {
      get
      {
        return this.location.X;
      }
      set
      {
        this.location.X = value;
      }
    }

    internal int ListBitmap
    {
      get
      {
        return this.location.Y;
      }
      set
      {
        this.location.Y = value;
      }
    }

    internal int SearchAspect
    {
      get
      {
        return this.size.Width;
      }
      set
      {
        this.size.Width = value;
      }
    }

    internal int DisconnectPage
    {
      get
      {
        return this.size.Height;
      }
      set
      {
        this.size.Height = value;
      }
    }

    /// <summary>
    /// Shrinks this rectangle to its overlap with other. Example: (0,0,10,10) with (5,5,10,10)
    /// gives left 5, top 5, right 10 and bottom 10, so the result is (5,5,5,5).
    /// </summary>
    internal void AllocateStub(ResourceSettings other)
    {
      int left = Math.Max(this.SortBookmark, other.SortBookmark);
      int top = Math.Max(this.ListBitmap, other.ListBitmap);
      int right = Math.Min(this.SortBookmark + this.SearchAspect, other.SortBookmark + other.SearchAspect);
      int bottom = Math.Min(this.ListBitmap + this.DisconnectPage, other.ListBitmap + other.DisconnectPage);
      // Disjoint inputs collapse to (0,0,0,0). Rectangles that only touch keep a zero width or
      // height at the shared edge, because the check uses > rather than >=.
      if (left > right || top > bottom)
      {
        top = 0;
        bottom = 0;
        right = 0;
        left = 0;
      }
      this.location.X = left;
      this.location.Y = top;
      this.size.Width = right - left;
      this.size.Height = bottom - top;
    }

    /// <summary>
    /// Uses the same bounds as AllocateStub but compares strictly, so touching edges or zero-size
    /// rectangles give false. Example: (0,0,10,10) and (10,0,5,5) give left 10 and right 10, so the
    /// result is false.
    /// </summary>
    internal bool UncheckPlugin(ResourceSettings other)
    {
      int left = Math.Max(this.SortBookmark, other.SortBookmark);
      int top = Math.Max(this.ListBitmap, other.ListBitmap);
      int right = Math.Min(this.SortBookmark + this.SearchAspect, other.SortBookmark + other.SearchAspect);
      int bottom = Math.Min(this.ListBitmap + this.DisconnectPage, other.ListBitmap + other.DisconnectPage);
      if (left < right)
        return top < bottom;
      return false;
    }

    /// <summary>
    /// True when the width or the height is exactly zero; a negative width or height counts as
    /// non-empty here.
    /// </summary>
    internal bool QuoteMethod
    {
      get
      {
        if (this.SearchAspect != 0)
          return this.DisconnectPage == 0;
        return true;
      }
    }

    /// <summary>
    /// Smallest rectangle covering both inputs, empty ones included. Example: (0,0,2,2) and
    /// (5,5,0,0) give left 0, top 0, width 5 and height 5.
    /// </summary>
    internal static ResourceSettings AllocateProject(ResourceSettings first, ResourceSettings second)
    {
      int left = Math.Min(first.SortBookmark, second.SortBookmark);
      int top = Math.Min(first.ListBitmap, second.ListBitmap);
      int width = Math.Max(first.SortBookmark + first.SearchAspect, second.SortBookmark + second.SearchAspect) - left;
      int height = Math.Max(first.ListBitmap + first.DisconnectPage, second.ListBitmap + second.DisconnectPage) - top;
      return new ResourceSettings(left, top, width, height);
    }
  }
}
