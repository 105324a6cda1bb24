/*
 * Describes a path as a singly linked chain of GraphicPathItem nodes, each holding a command byte,
 * a flat array of coordinates stored as x, y pairs, and a link to the next node.
 * GraphicPathItemCommand gives the low-nibble command codes that a node's ItemCommand is compared
 * against, and QuoteContext moves a node's points through an affine matrix in place.
 */
using System.ComponentModel;
using System.Text;
using MivaFen.Render.Xamarin.Android;

namespace MivaFen.Rendering.Core
{
  /// <summary>
  /// Graphic path item commands.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class GraphicPathItemCommand
  {
    /// <summary>
    /// Stop command.
    /// </summary>
    public const byte Stop = 0;

    /// <summary>
    /// MoveTo command.
    /// </summary>
    public const byte MoveTo = 1;

    /// <summary>
    /// LineTo command.
    /// </summary>
    public const byte LineTo = 2;

    /// <summary>
    /// CCurve command.
    /// </summary>
    public const byte CCurve = 3;

    /// <summary>
    /// VCurve command.
    /// </summary>
    public const byte VCurve = 4;

    /// <summary>
    /// YCurve command.
    /// </summary>
    public const byte YCurve = 5;

    /// <summary>
    /// Close command.
    /// </summary>
    public const byte Close = 6;

    /// <summary>
    /// EndPoly command.
    /// </summary>
    public const byte EndPoly = 0x0F;

    /// <summary>
    /// Mask.
    /// </summary>
    public const byte Mask = 0x0F;
  }

  /// <summary>
  /// Graphic path item.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class GraphicPathItem
  {
      /// <summary>
      /// Flag values in the high four bits picked out by Mask 0xF0, apart from the low-nibble codes
      /// of GraphicPathItemCommand.
      /// </summary>
      internal const int Stop = 0;

      internal const int MoveTo = 16;

      internal const int LineTo = 32;

      internal const int CCurve = 64;

      internal const int VCurve = 128;

      internal const int Mask = 0xF0;
    private byte _command;
    private double[] _points;
    private GraphicPathItem _next;

      internal GraphicPathItem() {}

    /// <summary>
    /// Copies the command and clones the point array, so transforming the copy leaves the source
    /// unchanged; Next is not copied, and a source with null Points throws.
    /// </summary>
    internal GraphicPathItem(GraphicPathItem source)
    {
      _command = source._command;
      _points = (double[])source.Points.Clone();
    }


      /// <see cref = "GraphicPathItemCommand" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public byte ItemCommand
    {
      get { return _command; }
      set { _command = value; }
    }

    /// <summary>
    /// Gets or sets points.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double[] Points
    {
      get { return _points; }
      set { _points = value; }
    }

    /// <summary>
    /// Gets or sets next graphic path item.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public GraphicPathItem Next
    {
      get { return _next; }
      set { _next = value; }
    }

    internal void QuoteContext(Pdf.Graphics.PdfMatrix transformationMatrix)
    {
      if (_points != null)
      {
        double newX = 0;
        double newY = 0;

        // Steps by two over x, y pairs; stopping at Length - 1 leaves a trailing odd value
        // untouched.
        for (int k = 0; k < _points.Length - 1; k = k + 2)
        {
          // Row-vector form: with M11 = M22 = 2, M12 = M21 = 0, TX = 10 and TY = 0, the point (1,
          // 3) becomes (12, 6).
          newX = transformationMatrix.M11 * _points[k] + transformationMatrix.M21 * _points[k + 1] + transformationMatrix.TX;
          newY = transformationMatrix.M12 * _points[k] + transformationMatrix.M22 * _points[k + 1] + transformationMatrix.TY;

          // Both results are computed before either is stored, so newY still uses the original x.
          _points[k] = newX;
          _points[k + 1] = newY;
        }
      }
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();

      // Each coordinate is formatted in turn; a null point array throws here.
      for (int i = 0; i < _points.Length; i++)
      {
        sb.AppendFormat(ContextAttribute.RegisterReference(30653), _points[i]);
      }

      // 0xFF marks a node with no command, which prints only its points.
      if (_command != 0xFF)
      {
        // Default text, kept for Stop and any code the switch does not list, EndPoly included.
        string cmd = ContextAttribute.RegisterReference(30680);

        switch (_command)
        {
          case GraphicPathItemCommand.MoveTo:
            cmd = ContextAttribute.RegisterReference(30683);
            break;

          case GraphicPathItemCommand.LineTo:
            cmd = ContextAttribute.RegisterReference(30686);
            break;

          case GraphicPathItemCommand.CCurve:
            cmd = ContextAttribute.RegisterReference(30689);
            break;

          case GraphicPathItemCommand.VCurve:
            cmd = ContextAttribute.RegisterReference(30692);
            break;

          case GraphicPathItemCommand.YCurve:
            cmd = ContextAttribute.RegisterReference(30695);
            break;

          case GraphicPathItemCommand.Close:
            cmd = ContextAttribute.RegisterReference(30698);
            break;

          default:
            break;
        }

        sb.Append(cmd);
      }

      return sb.ToString();
    }
  }
}
