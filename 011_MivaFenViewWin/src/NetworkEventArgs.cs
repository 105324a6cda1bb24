/*
 * Text selection handler that decides on each left press whether to select text or a rectangle,
 * then forwards the gesture to a child handler. A press on a page fetches that page's text
 * fragments; if MethodLoader.LoadDisk finds a line under the point, a MethodLoader child with the
 * stored markup appearance and type is made, otherwise a NodeResolver child draws a selection
 * rectangle that stays visible after release. Later mouse, key, paint and zoom calls go to the
 * child while one exists.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
  internal class NetworkEventArgs:FormInfo
  {
    /// <summary>
    /// Current child handler; null until the first left press on a page, and while it is null every
    /// forwarding method does nothing or returns true.
    /// </summary>
    private FormInfo activeContext;

    private PathVisualAppearance markupAppearance;
    private Pdf.Annotations.PdfTextMarkupAnnotationType markupType;

    internal NetworkEventArgs(PdfDocumentView view, PathVisualAppearance appearance, Pdf.Annotations.PdfTextMarkupAnnotationType type):base(view)
    {
      this.markupAppearance = appearance;
      this.markupType = type;
    }

    internal override bool ConnectAspect(KeyEventArgs e)
    {
      if (this.activeContext == null)
      {
        return true;
      }

      return this.activeContext.ConnectAspect(e);
    }

    internal override bool SortSymbol(Point point, MouseButtons button)
    {
      if (this.activeContext == null)
      {
        return true;
      }

      return this.activeContext.SortSymbol(point, button);
    }

    internal override void AddCondition(PartitionSerializer page, Point point, MouseButtons button)
    {
      if (button == MouseButtons.Left)
      {
        if (page != null)
        {
          // The old child is released before uriCount is replaced, so its closing press and
          // release use the page it was working on.
          this.ReleaseActiveContext();
          this.uriCount = page;

          // Fragments come from the page under the press, not from the page of the previous child.
          Pdf.Content.PdfTextFragmentCollection tmp_fragments = this.idCache.Document.UpdateBitmap(this.idCache.UISyncContext, page.FormatWindow.Page).FindFunction;

          int tmp_lineIndex = 0;

          // A result of -1 means no text line lies at the point, which selects the rectangle
          // handler.
          int tmp_line = MethodLoader.LoadDisk(page, tmp_fragments, point, out tmp_lineIndex);

          if (tmp_line != -1)
          {
            this.activeContext = new MethodLoader(idCache, markupAppearance, markupType);
          }
          else
          {
            this.activeContext = new NodeResolver(this.idCache,this. idCache.SelectionRectangleAppearance, true);
          }
          // The new child gets the same press so its gesture starts at once.
          this.activeContext.AddCondition(page, point, button);
        }
      }
    }

    internal override void FormatDeployment(PartitionSerializer page, Point point, MouseButtons button)
    {
      switch (this.activeContext)
      {
        case null:
          break;

        default:
          this.activeContext.FormatDeployment(page, point, button);
          break;
      };
    }

    internal override void HideStream(PartitionSerializer page, Point point, MouseButtons button)
    {
      switch (this.activeContext)
      {
        case null:
          break;

        default:
          this.activeContext.HideStream(page, point, button);
          break;
      };
    }

    internal override void ExitStream(PartitionSerializer page, Point point, MouseButtons button)
    {
      switch (this.activeContext)
      {
        case null:
          break;

        default:
          this.activeContext.ExitStream(page, point, button);
          break;
      };
    }

    internal override void QuoteDeployment(System.Drawing.Graphics graphics)
    {
      switch (this.activeContext)
      {
        case null:
          break;

        default:
          this.activeContext.QuoteDeployment(graphics);
          break;
      };
    }

    internal override void ReduceEmulator(int zoom)
    {
      // With no child the zoom change is ignored here, and this handler's own parentUri is not
      // updated.
      this.activeContext?.ReduceEmulator(zoom);
    }

    protected override void SearchAssistant()
    {
      this.ReleaseActiveContext();
    }

    /// <summary>
    /// Ends any gesture the child has under way with a zero-length left press and release at the
    /// page's origin, then disposes it.
    /// </summary>
    private void ReleaseActiveContext()
    {
      if (this.activeContext != null)
      {
        // Origin of the page the child last worked on, taken from uriCount's offsets.
        Point tmp_p = new Point(this.uriCount.ExitStream, this.uriCount.ConnectAspect);

        this.activeContext.AddCondition(this.uriCount, tmp_p, MouseButtons.Left);
        this.activeContext.HideStream(this.uriCount, tmp_p, MouseButtons.Left);

        this.activeContext.Dispose();
      }
    }
  }
}
