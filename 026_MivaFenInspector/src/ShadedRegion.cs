namespace MivaFen.Inspector
{
  /// <summary>
  /// A shaded region of a page view (ViewerPage's shaded regions): its rectangle in page units,
  /// which ViewerPage maps to the screen when it darkens it.
  /// </summary>
  internal class ShadedRegion
  {
    internal NetworkScope Bounds { get; set; }
  }
}
