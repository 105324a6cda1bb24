namespace MivaFen.Graphics.Operators;

using System.IO;
using MivaFen.Uwp;

/// <summary>
/// cm - Concatenate current transformation matrix. 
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
        : base(PdfContentStreamOperatorType.ConcatenateMatrix)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfConcatenateMatrixOperator"/> class.
    /// </summary>
    public PdfConcatenateMatrixOperator(
        double m11,
        double m12,
        double m21,
        double m22,
        double dx,
        double dy)
        : base(PdfContentStreamOperatorType.ConcatenateMatrix)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m21 = m21;
        this.m22 = m22;
        this.dx = dx;
        this.dy = dy;
    }

    /// <summary>
    /// Gets or sets the x component of the matrix.
    /// </summary>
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
    /// Gets or sets the x component of the matrix.
    /// </summary>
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
    /// Gets or sets the y component of the matrix.
    /// </summary>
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
    /// Gets or sets the y component of the matrix.
    /// </summary>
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
    /// Gets or sets the x dimension of the matrix.
    /// </summary>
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
    /// Gets or sets the y dimension of the matrix.
    /// </summary>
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
    /// The six values are written as a b c d e f in the order the cm operator expects; 1 0 0 1 dx
    /// dy is a pure translation.
    /// </summary>
    internal override void GenerateClient(Stream stream)
    {
        ControlFactory.EnableClient(stream, new double[] { this.m11, this.m12, this.m21, this.m22, this.dx, this.dy });

        base.GenerateClient(stream);
    }
}
