/*
 * Maps a span of destination pixels through a PdfMatrix into source coordinates held as fixed
 * point with 8 fraction bits. QuoteAspect transforms both end points of the span and builds one
 * ClientSite per axis over length steps. SplitWindow reads the current point, and the static
 * ProcessGroup replaces both steppers with their ClientSite.SplitWindow result, which callers use
 * to move to the next pixel. Call QuoteAspect before reading any point.
 */
using MivaFen.Graphics;
namespace MivaFen.Render.Mono
{
 internal class FileInvoker
 {
 private const int fixedShift = 8;

 private const int fixedOne = (1 << FileInvoker.fixedShift);

 private PdfMatrix matrix;
 private ClientSite xStepper;
 private ClientSite yStepper;

 internal FileInvoker(PdfMatrix matrix)
 {
 this.matrix = matrix;
 }

 private FileInvoker(PdfMatrix matrix,
 double left, double top, int length)
 : this(matrix)
 {
 this.QuoteAspect(left, top, length);
 }

 internal PdfMatrix SearchReference
 {
 get
 {
 return this.matrix;
 }
 }

 internal void QuoteAspect(double left, double top,
 int length)
 {
 double x = left;
 double y = top;
 this.matrix.TransformPoint(ref x, ref y);
 // Scales by 256 and adds 0.5, so 3.25 becomes 832; the rounding is to nearest only for
 // non-negative values, since the cast truncates toward zero.
 int startX = (int)(x * (1 << FileInvoker.fixedShift) + 0.5);
 int startY = (int)(y * (1 << FileInvoker.fixedShift) + 0.5);

 // The end point lies length units further along the untransformed x axis, at the same y.
 x = left + length;
 y = top;
 this.matrix.TransformPoint(ref x, ref y);
 int endX = (int)(x * (1 << FileInvoker.fixedShift) + 0.5);
 int endY = (int)(y * (1 << FileInvoker.fixedShift) + 0.5);

 this.xStepper =
 new ClientSite(startX, endX, length);
 this.yStepper = new ClientSite(startY, endY,
 length);
 }

 /// <summary>
 /// Starts each axis from its stepper's current position and aims it at the transformed (x, y) over
 /// length steps.
 /// </summary>
 internal void ExitBookmark(double x, double y,
 int length)
 {
 this.matrix.TransformPoint(ref x, ref y);
 this.xStepper =
 new ClientSite(this.xStepper.ProcessGroup,
 (int)(x * (1 << FileInvoker.fixedShift) +
 0.5),
 length);
 this.yStepper =
 new ClientSite(this.yStepper.ProcessGroup,
 (int)(y * (1 << FileInvoker.fixedShift) +
 0.5), length);
 }

 /// <summary>
 /// Changes the given instance in place and returns it, so callers' reassignment keeps the same
 /// object.
 /// </summary>
 public static FileInvoker ProcessGroup(FileInvoker invoker)
 {
 invoker.xStepper =
 ClientSite.SplitWindow(invoker.xStepper);
 invoker.yStepper =
 ClientSite.SplitWindow(invoker.yStepper);
 return invoker;
 }

 /// <summary>
 /// Returns the current fixed-point position; callers shift right by 8 to get whole source pixels.
 /// </summary>
 internal void SplitWindow(ref int x, ref int y)
 {
 x = this.xStepper.ProcessGroup;
 y = this.yStepper.ProcessGroup;
 }
 }
}
