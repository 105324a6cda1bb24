/*
 * Mutable point plus three color values, filled by reference per vertex.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
  internal class ConfigTable
  {
    #region Fields

    internal double x;
    internal double y;
    internal double c0;
    internal double c1;
    internal double c2;

    #endregion // Fields
  }
}
