/*
 * Event data for a rectangle selection. It gives the visual page together with the rectangle in
 * control coordinates as a System.Drawing.Rectangle and as a PdfVisualRectangle on the page. The
 * internal constructor sets all three values once, and the properties only read them.
 */
using MivaFen;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Graphics;
using System.Drawing;

namespace MivaFen.View
{
  public class PdfRectangleSelectEventArgs : PdfContentSelectEventArgs
  {
    private PdfVisualPage visualPage;
    private Rectangle controlRectangle;
    private PdfVisualRectangle pageRectangle;

    internal PdfRectangleSelectEventArgs(PdfVisualPage visualPage, Rectangle controlRectangle, PdfVisualRectangle pageRectangle)
    {
      this.controlRectangle = controlRectangle;
      this.visualPage = visualPage;
      this.pageRectangle = pageRectangle;
    }

    public PdfVisualPage VisualPage
    {
      get
      {
        return this.visualPage;
      }
    }

    public Rectangle ControlRectangle
    {
      get
      {
        return this.controlRectangle;
      }
    }

    public PdfVisualRectangle PageRectangle
    {
      get
      {
        return this.pageRectangle;
      }
    }
  }
}
