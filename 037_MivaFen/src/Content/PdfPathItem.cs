/*
 * Models one path-construction segment as a type plus its points, and renders it back as PDF
 * content stream operator text (m, l, re, c, v, y, h). Points are set after construction through
 * the internal setter or copied from another item by the copy constructor. PdfPathItemCollection
 * exposes a list of these items read-only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Graphics;


namespace MivaFen.Content
{
  /// <summary>
  /// PdfPathItem
  /// </summary>
  public class PdfPathItem
  {
    #region Fields

    private PdfPathItemType m_type;
    private PdfPoint[] m_points;

    #endregion

    internal PdfPathItem(PdfPathItemType type)
    {
      m_type = type;
    }

    /// <summary>
    /// Deep copy: builds a fresh array with a new PdfPoint per entry, so the copy never shares the
    /// source's array. A null point array stays null.
    /// </summary>
    internal PdfPathItem(PdfPathItem pathItem)
    {
      m_type = pathItem.Type;

      if (pathItem.Points != null)
      {
        m_points = new PdfPoint[pathItem.Points.Length];
        for (int i = 0; i < m_points.Length; i++)
        {
          m_points[i] = new PdfPoint(pathItem.Points[i].X, pathItem.Points[i].Y);
        }
      }
    }

    /// <summary>
    /// Gets the item type.
    /// </summary>
    public PdfPathItemType Type
    {
      get
      {
        return m_type;
      }
    }

    /// <summary>
    /// Gets item points.
    /// </summary>
    public PdfPoint[] Points
    {
      get
      {
        return m_points;
      }
      internal set
      {
        m_points = value;
      }
    }

    /// <summary>
    /// Returns a text content representation of the path item.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // Each case reads points by fixed index without checks, so the array must hold as many
      // points as the operator needs. Any type not listed returns null.
      string result = null;

      switch (m_type)
      {
        case PdfPathItemType.MoveTo:
          result = String.Format(CultureInfo.InvariantCulture, "{0} {1} m", m_points[0].X, m_points[0].Y);
          break;

        case PdfPathItemType.LineTo:
          result = String.Format(CultureInfo.InvariantCulture, "{0} {1} l", m_points[0].X, m_points[0].Y);
          break;

        case PdfPathItemType.Rectangle:
          // The second point is the opposite corner, turned into width and height: points (10,20)
          // and (40,70) give "10 20 30 50 re".
          result = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} re", m_points[0].X, m_points[0].Y, m_points[1].X - m_points[0].X, m_points[1].Y - m_points[0].Y);
          break;

        case PdfPathItemType.CCurveTo:
          result = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} c", m_points[0].X, m_points[0].Y, m_points[1].X, m_points[1].Y, m_points[2].X, m_points[2].Y);
          break;

        case PdfPathItemType.VCurveTo:
          result = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} v", m_points[0].X, m_points[0].Y, m_points[1].X, m_points[1].Y);
          break;

        case PdfPathItemType.YCurveTo:
          result = String.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} y", m_points[0].X, m_points[0].Y, m_points[1].X, m_points[1].Y);
          break;

        case PdfPathItemType.CloseSubpath:
          result = "h";
          break;
      }

      return result;
    }
  }

  /// <summary>
  /// PdfPathItemCollection
  /// </summary>
  public class PdfPathItemCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfPathItem>
  {
    /// <summary>
    /// ReadOnlyCollection wraps the given list without copying, so later changes to that list show
    /// through.
    /// </summary>
    internal PdfPathItemCollection(IList<PdfPathItem> list)
      : base(list)
    {

    }
  }
}
