/*
 * Serves as an annotation's appearance form XObject. Its integer property ignores reads (the
 * getter returns 0) and, on write, turns a rotation of 0, ±90, ±180 or ±270 into a Matrix entry
 * computed from the stream's BBox.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.Annotations
{
  public class PdfAnnotationAppearance : PdfFormXObject
  {
    public PdfAnnotationAppearance(double width, double height)
      : base(width, height)
    {
    }

    internal PdfAnnotationAppearance(PdfCosStream node)
      : base(node)
    {
    }

    internal virtual int DeployEmulator
    {
      get
      {
        return 0;
      }
      set
      {
        double[] bboxArray = (ContentStreamContainer[PdfNames.BBox] as PdfCosArray).PublishToolbox();
        double[] cm = null;

        switch (value)
        {
          case -270:
          case 90:
            // For 90, a point (x,y) maps to (bbox[3]-y, x-bbox[0]). With BBox [0 0 200 100], the
            // corner (200,100) lands at (0,200), so the rotated box stays in positive space.
            cm = new double[6] { 0, 1, -1, 0, bboxArray[3], -bboxArray[0] };
          break;
          case -180:
          case 180:
            cm = new double[6] { -1, 0, 0, -1, bboxArray[2], bboxArray[3] };
          break;
          case -90:
          case 270:
            cm = new double[6] { 0, -1, 1, 0, -bboxArray[1], bboxArray[2] };
          break;
          case 0:
            cm = new double[6] { 1, 0, 0, 1, -bboxArray[0], -bboxArray[1] };
            break;
        }

        ContentStreamContainer[PdfNames.Matrix] = new PdfCosArray(cm);

      }

    }
  }

}
