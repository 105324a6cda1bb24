/*
 * Builds a fixed four-corner path from a bounds array by filling the base path's point and
 * operator buffers directly in the constructor.
 */
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Uwp
{
  internal class SelectionSite : Rendering.Core.ExtensibleGraphicPath
  {
    /// <summary>
    /// bounds needs at least four entries; {0,0,10,5} gives the corners (0,0),(10,0),(10,5),(0,5)
    /// in that order.
    /// </summary>
    internal SelectionSite(double[] bounds)
      : base(8)
    {
      this.points[0] = bounds[0];
      this.points[1] = bounds[1];
      this.points[2] = bounds[2];
      this.points[3] = bounds[1];
      this.points[4] = bounds[2];
      this.points[5] = bounds[3];
      this.points[6] = bounds[0];
      this.points[7] = bounds[3];
      this.pointsCount = this.points.Length;
      this.pointsStart = 0;

      // One code per corner plus a fifth entry, so operatorsCount is 5 while pointsCount is 8.
      this.operators[0] = 0;
      this.operators[1] = 1;
      this.operators[2] = 1;
      this.operators[3] = 1;
      this.operators[4] = 5;
      this.operatorsCount = 5;
      this.operatorsStart = 0;
    }

    internal override void ToggleControl()
    {
    }
  }
}
