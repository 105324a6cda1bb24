/*
 * Constants for the rasterizer, several derived from bit counts, so changing a count moves its
 * dependents: SEGMENT_BITS 12 gives SEGMENT_SIZE 4096 and FULL_CELL 4095, GAMMA_BITS 8 gives
 * GAMMA_SIZE 256, and COLOR_COUNT 256 gives COLOR_COMP_MASK 255.
 */
namespace MivaFen.Render.Xamarin.Android
{
  /// <summary>
  /// Rasterizer constants.
  /// </summary>
  internal class DomainHelper
  {
    /// <since>3.3.6</since>
    internal const int MIN_RAST_POS_VAL = -1048576; // -(1 << 20) / 1048576f

    /// <since>3.3.6</since>
    internal const int MAX_RAST_POS_VAL = 1048576; // (1 << 20) / 1048576f

    /// <since>3.2.5</since>
    internal const double EPSILON = 2.220446049250313E-16;

    /// <summary>
    /// Square root of 2 in full double precision, whereas PI below is only a float.
    /// </summary>
    internal const double SQRT_2 = 1.4142135623730951;

    /// <since>3.3.4</since>
    internal const int PATH_CAPACITY = 32;

    /// <since>3.2.6</since>
    internal const float PI = 3.1415927f;

    /// <since>3.2.8</since>
    internal const int TILE_BITS = 17;

    /// <since>3.2.8</since>
    internal const int PIXMAP_BITS = 15;

    /// <since>3.2.8</since>
    internal const int COLOR_COUNT = (1 << 8);

    /// <since>3.2.8</since>
    internal const int GAMMA_BITS = 8;

    /// <since>3.2.8</since>
    internal const int GAMMA_SIZE = (1 << GAMMA_BITS);

    /// <since>3.2.8</since>
    internal const int COLOR_COMP_MASK = COLOR_COUNT - 1;

    /// <since>3.2.8</since>
    internal const int SEGMENT_BITS = 12;

    /// <since>3.2.8</since>
    internal const int SEGMENT_SIZE = (1 << SEGMENT_BITS);

    /// <since>3.2.8</since>
    internal const int FULL_CELL = ((1 << SEGMENT_BITS) - 1);
  }
}
