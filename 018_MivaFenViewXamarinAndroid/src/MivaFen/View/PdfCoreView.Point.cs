namespace MivaFen.View;

/// <summary>
/// Represent an integer-based 2d coordinate.
/// </summary>
public class Point(int x, int y)
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Point"/> class.
    /// </summary>
    public Point() : this(0, 0)
    {
    }

    /// <summary>
    /// Initializes a <see cref="Point"/> from another <see cref="Point"/>.
    /// </summary>
    /// <param name="pt">The point.</param>
    public Point(Point pt) : this(pt.X, pt.Y)
    {
    }

    /// <summary>
    /// Gets X parameter of <see cref="Point"/>.
    /// </summary>
    public int X { get; set; } = x;

    /// <summary>
    /// Gets Y parameter of <see cref="Point"/>.
    /// </summary>
    public int Y { get; set; } = y;
}
