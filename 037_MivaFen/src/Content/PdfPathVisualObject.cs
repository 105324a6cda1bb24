/*
 * Describes one painted or clipping path as its ordered path items plus fill mode, pen, brush and
 * clipping flag. VisualBounds derives a box from the item points and the pen, reading the CTM
 * inherited from PdfVisualObject. ToString joins each item's operator text. PathItems must be
 * assigned before either is used.
 */
using System.Text;
using MivaFen.Graphics;


namespace MivaFen.Content
{
  /// <summary>
  /// PdfPathVisualObject
  /// </summary>
  public class PdfPathVisualObject : PdfVisualObject
  {
    #region Fields

    private PdfPathItemCollection m_pathItems;
    private PdfFillMode m_fillMode;
    private PdfPen m_pen;
    private PdfBrush m_brush;
    private bool m_isClippingPath;

    #endregion

    internal PdfPathVisualObject(PdfContentStreamContainer owner)
      : base(owner)
    {

    }

    /// <summary>
    /// Gets contained path items.
    /// </summary>
    public PdfPathItemCollection PathItems
    {
      get
      {
        return m_pathItems;
      }
      internal set
      {
        m_pathItems = value;
      }
    }

    /// <summary>
    /// Gets the current fill mode.
    /// </summary>
    public PdfFillMode FillMode
    {
      get
      {
        return m_fillMode;
      }
      internal set
      {
        m_fillMode = value;
      }
    }

    /// <summary>
    /// Gets the pen.
    /// </summary>
    public PdfPen Pen
    {
      get
      {
        return m_pen;
      }
      internal set
      {
        m_pen = value;
      }
    }

    /// <summary>
    /// Gets the brush.
    /// </summary>
    public PdfBrush Brush
    {
      get
      {
        return m_brush;
      }
      internal set
      {
        m_brush = value;
      }
    }

    /// <summary>
    /// Gets a whether this path corresponds to a clipping path.
    /// </summary>
    public bool IsClippingPath
    {
      get
      {
        return m_isClippingPath;
      }
      internal set
      {
        m_isClippingPath = value;
      }
    }

    /// <summary>
    /// Gets visual bounds.
    /// </summary>
    public override PdfVisualRectangle VisualBounds
    {
      get
      {
        double left = double.MaxValue;
        double top = double.MaxValue;
        double right = double.MinValue;
        double bottom = double.MinValue;

        // An empty path, or a single item with no points, yields a zero-size box at the origin
        // instead of the MaxValue/MinValue seeds.
        if ((m_pathItems.Count == 0) || ((m_pathItems.Count == 1) && (m_pathItems[0].Points == null)))
        {
          top = left = bottom = right = 0;
        }
        else
        {
          for (int i = 0; i < m_pathItems.Count; i++)
          {
            PdfPoint[] points = m_pathItems[i].Points;
            // Items with no points add nothing to the box.
            if (points == null)
              continue;

            for (int ii = 0; ii < points.Length; ii++)
            {
              // Top takes the smallest Y and bottom the largest Y seen.
              if (left > points[ii].X)
                left = points[ii].X;
              if (top > points[ii].Y)
                top = points[ii].Y;

              if (right < points[ii].X)
                right = points[ii].X;
              if (bottom < points[ii].Y)
                bottom = points[ii].Y;
            }
          }
        }

        // The stroke reaches half the pen width past each edge, scaled per axis by the CTM scale
        // factors. Points (0,0) and (100,50) with width 2 at scale 1 give a box at (-1,-1) sized
        // 102 by 52. Without a pen the box is not widened.
        if (m_pen != null)
        {
          double scaleX, scaleY;
          ctm.GetScaleFactor(out scaleX, out scaleY);

          double widthX = m_pen.Width * scaleX;
          double widthY = m_pen.Width * scaleY;

          left -= widthX / 2;
          top -= widthY / 2;

          right += widthX / 2;
          bottom += widthY / 2;
        }

        return new PdfVisualRectangle(left, top, right - left, bottom - top);
      }
    }

    /// <summary>
    /// Returns a text content representation of the path visual object.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < m_pathItems.Count; i++)
      {
        // Each item ends with CRLF, so the result has one operator per line plus a trailing line
        // break. An item type with no operator text adds an empty line.
        sb.Append(m_pathItems[i].ToString() + "\r\n");
      }
      return sb.ToString();
    }
  }
}
