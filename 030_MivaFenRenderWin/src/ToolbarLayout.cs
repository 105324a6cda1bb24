/*
 * Builds a closed four-corner path from values [a, b, c, d]: (a, b), (c, b), (c, d), (a, d), then
 * a close; values needs at least four entries.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
  internal class ToolbarLayout : ExtensibleGraphicPath
  {
    internal ToolbarLayout(double[] values)
      : base(8)
    {
      this.points[0] = values[0];
      this.points[1] = values[1];
      this.points[2] = values[2];
      this.points[3] = values[1];
      this.points[4] = values[2];
      this.points[5] = values[3];
      this.points[6] = values[0];
      this.points[7] = values[3];

      this.pointsCount = this.points.Length;
      this.pointsStart = 0;

      this.operators[0] = 0; // move to
      this.operators[1] = 1; // line to
      this.operators[2] = 1; // line to
      this.operators[3] = 1; // line to
      this.operators[4] = 5; // close path.

      this.operatorsCount = 5;
      this.operatorsStart = 0;
    }

    /// <summary>
    /// The override does nothing for this shape.
    /// </summary>
    internal override void RebuildXmlFile()
    {
    }
  }
}
