namespace Mivoza.Graphics.Win.Gdi {
  /// <summary>
  /// One decoded mesh point. X and Y are in page space after the matrix transform, and Red, Green
  /// and Blue each run from 0 to 1.
  /// </summary>
  internal class ShadingVertex {

    /// <summary>

    /// X - координата точки.

    /// </summary>

    internal double X;

    /// <summary>

    /// Y - координата точки.

    /// </summary>

    internal double Y;

    /// <summary>

    /// Красная составляющая цвета точки.

    /// </summary>

    internal double Red;

    /// <summary>

    /// Зелёная составляющая цвета точки.

    /// </summary>

    internal double Green;

    /// <summary>

    /// Синяя составляющая цвета точки.

    /// </summary>

    internal double Blue;

  }

}
