using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
  /// <summary>
  /// Represents concatenate matrix operator - cm operator
  /// </summary>
  public class PdfConcatenateMatrixOperator : PdfContentStreamOperator
  {
    private double m11;
    private double m12;
    private double m21;
    private double m22;
    private double dx;
    private double dy;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfConcatenateMatrixOperator"/> class.
    /// </summary>
    public PdfConcatenateMatrixOperator() 
      :base(PdfContentStreamOperatorType.ConcatenateMatrix)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfConcatenateMatrixOperator"/> class.
    /// </summary>
    public PdfConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy) 
      :base(PdfContentStreamOperatorType.ConcatenateMatrix)
    {
      // The operands map to a 2D affine matrix as [m11 m12 m21 m22 dx dy]. For example, (1, 0, 0,
      // 1, 10, 20) translates by 10 and 20.
      this.m11 = m11;
      this.m12 = m12;
      this.m21 = m21;
      this.m22 = m22;
      this.dx = dx;
      this.dy = dy;
    }

    /// <summary>
    /// Gets or sets the X scale.
    /// </summary>
    /// <value>
    /// The X scale.
    /// </value>
    public double M11
    {
      get
      {
        return m11;
      }
      set
      {
        m11 = value;
      }
    }

    /// <summary>
    /// Gets or sets the X shear.
    /// </summary>
    /// <value>
    /// The X shear.
    /// </value>
    public double M12
    {
      get
      {
        return m12;
      }
      set
      {
        m12 = value;
      }
    }

    /// <summary>
    /// Gets or sets the Y shear.
    /// </summary>
    /// <value>
    /// The Y shear.
    /// </value>
    public double M21
    {
      get
      {
        return m21;
      }
      set
      {
        m21 = value;
      }
    }

    /// <summary>
    /// Gets or sets the Y scale.
    /// </summary>
    /// <value>
    /// The Y scale.
    /// </value>
    public double M22
    {
      get
      {
        return m22;
      }
      set
      {
        m22 = value;
      }
    }

    /// <summary>
    /// Gets or sets the X translation.
    /// </summary>
    /// <value>
    /// The X translation.
    /// </value>
    public double DX
    {
      get
      {
        return dx;
      }
      set
      {
        dx = value;
      }
    }

    /// <summary>
    /// Gets or sets the Y translation.
    /// </summary>
    /// <value>
    /// The Y translation.
    /// </value>
    public double DY
    {
      get
      {
        return dy;
      }
      set
      {
        dy = value;
      }
    }

    /// <summary>
    /// Writes "m11 m12 m21 m22 dx dy cm". A fresh instance made with the parameterless constructor
    /// writes an all-zero matrix.
    /// </summary>
    internal override void DisableConfig(Stream stream)
    {
      NodeEditor.DisconnectForm(stream, m11, m12, m21, m22, dx, dy);

      base.DisableConfig(stream);
    }
  }
}
