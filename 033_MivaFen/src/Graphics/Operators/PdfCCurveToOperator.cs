namespace MivaFen.Graphics.Operators;

using System.IO;
using MivaFen.Uwp;

/// <summary>
/// C - Append curved segment to path (three control points). 
/// </summary>
public class PdfCCurveToOperator : PdfContentStreamOperator
{
    private double x1;
    private double y1;
    private double x2;
    private double y2;
    private double x3;
    private double y3;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfCCurveToOperator"/> class.
    /// </summary>
    public PdfCCurveToOperator()
        : base(PdfContentStreamOperatorType.CCurveTo)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfCCurveToOperator"/> class.
    /// </summary>
    public PdfCCurveToOperator(
        double x1,
        double y1,
        double x2,
        double y2,
        double x3,
        double y3)
        : base(PdfContentStreamOperatorType.CCurveTo)
    {
        this.x1 = x1;
        this.y1 = y1;
        this.x2 = x2;
        this.y2 = y2;
        this.x3 = x3;
        this.y3 = y3;
    }

    /// <summary>
    /// Gets or sets the X value for the first control point.
    /// </summary>
    public double X1
    {
        get
        {
            return x1;
        }
        set
        {
            x1 = value;
        }
    }

    /// <summary>
    /// Gets or sets the Y value for the first control point.
    /// </summary>
    public double Y1
    {
        get
        {
            return y1;
        }
        set
        {
            y1 = value;
        }
    }

    /// <summary>
    /// Gets or sets the X value for the second control point.
    /// </summary>
    public double X2
    {
        get
        {
            return x2;
        }
        set
        {
            x2 = value;
        }
    }

    /// <summary>
    /// Gets or sets the Y value for the second control point.
    /// </summary>
    public double Y2
    {
        get
        {
            return y2;
        }
        set
        {
            y2 = value;
        }
    }

    /// <summary>
    /// Gets or sets the X value for the third control point.
    /// </summary>
    public double X3
    {
        get
        {
            return x3;
        }
        set
        {
            x3 = value;
        }
    }

    /// <summary>
    /// Gets or sets the Y value for the third control point.
    /// </summary>
    public double Y3
    {
        get
        {
            return y3;
        }
        set
        {
            y3 = value;
        }
    }

    /// <summary>
    /// Operands go in the order x1 y1 x2 y2 x3 y3, followed by c, for example "10 20 30 40 50 60
    /// c".
    /// </summary>
    internal override void GenerateClient(Stream stream)
    {
        ControlFactory.EnableClient(stream, new double[] { this.x1, this.y1, this.x2, this.y2, this.x3, this.y3 });

        base.GenerateClient(stream);
    }
}
