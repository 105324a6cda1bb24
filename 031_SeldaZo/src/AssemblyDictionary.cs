/*
 * Turns the X and Y scale read from rootManager.UncheckDisk into per-axis factors that are
 * limited, multiplied, and stored with their reciprocals as integers with 8 fractional bits. The
 * constructor sets the limit to 200 and both multipliers to 1.0, so TestActivity must run before
 * the four integer fields hold useful values.
 */
using MivaFen.Content;
namespace SeldaZo
{
  internal class AssemblyDictionary : PaneSerializer
  {
    protected ConfigLoader urlPosition;
    double categoryCount;
    double activeOptions, pathCount;
    protected int nameHandle, currentKeywords;
    protected int pathList, reasonID;

    internal AssemblyDictionary(PdfVisualImage process, AssistantSerializer frame, ConfigLoader constraint, byte opacity)
      : base(process, frame, opacity)
    {
      urlPosition = constraint;
      namesInstance = 1;

      // Limit on the product of the two scales and on each scale alone.
      categoryCount = 200;

      activeOptions = pathCount = 1.0;
    }

    internal override void TestActivity()
    {
      double xscale = this.rootManager.UncheckDisk.XScale;
      double yscale = this.rootManager.UncheckDisk.YScale;

      if (xscale * yscale > this.categoryCount)
      {
        // Preserve the area of scaling so that
        // it does not produce too big sharpen filter.
        xscale = xscale * this.categoryCount / (xscale * yscale);
        yscale = yscale * this.categoryCount / (xscale * yscale);
      }

      // Keeping each scale at least 1 keeps its reciprocal field at or below 256.
      if (xscale < 1.0) xscale = 1.0;
      if (yscale < 1.0) yscale = 1.0;

      if (xscale > this.categoryCount) xscale = this.categoryCount;
      if (yscale > this.categoryCount) yscale = this.categoryCount;

      // Final Scaling
      xscale *= this.activeOptions;
      yscale *= this.pathCount;

      if (xscale < 1.0) xscale = 1.0;
      if (yscale < 1.0) yscale = 1.0;

      // Scale factors in 8-bit fixed point.
      this.nameHandle = (int)(xscale * 256.0 + 0.5);
      this.pathList = (int)((1.0 / xscale) * 256.0 + 0.5);

      this.currentKeywords = (int)(yscale * 256.0 + 0.5);
      this.reasonID = (int)((1.0 / yscale) * 256.0 + 0.5);
    }
  }
}
