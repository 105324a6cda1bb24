/*
 * Base for targets that receive rendering callbacks. It keeps a current render node and the first
 * node created, and declares empty virtual hooks for calls that carry graphics state, paths with
 * fill modes, shadings, images, patterns, matrices and transparency groups. Calling a hook on this
 * class does nothing; subclasses override the ones they handle. The constructor creates a single
 * node, and both fields start on it; only ConnectVector moves the current node, while OpenDomain
 * keeps returning the first.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
  internal class NetworkSerializer
  {
    /// <summary>
    /// Current node, exposed read-write through ConnectVector.
    /// </summary>
    protected PdfRenderNode lastReason = null;
    /// <summary>
    /// First node created, exposed read-only through OpenDomain; nothing in this class reassigns it
    /// after the constructor.
    /// </summary>
    protected PdfRenderNode dataPosition = null;

    internal NetworkSerializer()
    {
      this.lastReason = new PdfRenderNode(PdfRenderCommand.None);
      // The starting node gets its own PdfMatrix as CTM, built with the parameterless constructor.
      this.lastReason.CTM = new Graphics.PdfMatrix();

      this.dataPosition = this.lastReason;
    }

    internal PdfRenderNode ConnectVector
    {
      get
      {
        return this.lastReason;
      }

      set
      {
        // Setting this leaves dataPosition alone, so OpenDomain still returns the constructor's
        // node.
        this.lastReason = value;
      }
    }

    internal PdfRenderNode OpenDomain
    {
      get
      {
        return this.dataPosition;
      }
    }

    /// <summary>
    /// EditorBrowsable(Never) only hides these members from editor completion; it does not change
    /// who can call them.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void IncreaseSymbol(PdfRenderingGraphicsState graphicsState)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void SaveToolbox(PdfRenderingGraphicsState graphicsState)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void EditDialog(PdfRenderingGraphicsState graphicsState)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void ToggleRegistry(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, bool e0)
    {
    }

    /// <summary>
    /// UnregisterEmulator, IncreaseAssistant and CloseMemory take the same arguments, so the method
    /// a caller picks is what tells an override which case it is handling.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void UnregisterEmulator(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool usePath)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void IncreaseAssistant(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool usePath)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void CloseMemory(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, PdfFillMode fillMode, bool usePath)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void ClearToolbox(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void FindActivity()
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void ExitContext(GraphicShading shad, PdfRenderingGraphicsState graphicsState, bool s1, bool s2)
    {
    }

    /// <summary>
    /// HideMethod and TestPage also share one signature, image plus graphics state.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void HideMethod(GraphicImage image, PdfRenderingGraphicsState graphicsState)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void TestPage(GraphicImage image, PdfRenderingGraphicsState graphicsState)
    {
    }

    /// <summary>
    /// DisposeMethod receives the pattern with graphics state, and AllocatePartition the pattern
    /// alone.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void DisposeMethod(GraphicPattern gp, PdfRenderingGraphicsState graphicsState)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void AllocatePartition(GraphicPattern gp)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void BatchBuildDialog(ExtensibleGraphicPath path, PdfRenderingGraphicsState graphicsState, Graphics.PdfMatrix patternMatrix, bool usePath)
    {
    }

    /// <summary>
    /// OpenBuilder and CheckView both take a raw double[] matrix together with the graphics state.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void OpenBuilder(double[] ctm, PdfRenderingGraphicsState graphicPage)
    {
    }

    /// <summary>
    /// SearchDisk, DeployEmulator and ProcessRegistry take only the graphics state, like
    /// IncreaseSymbol, SaveToolbox and EditDialog.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void SearchDisk(PdfRenderingGraphicsState graphicsState)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void DeployEmulator(PdfRenderingGraphicsState graphicsState)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void CheckView(double[] ctm, PdfRenderingGraphicsState graphicPage)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void ProcessRegistry(PdfRenderingGraphicsState graphicsState)
    {
    }

    /// <summary>
    /// RegisterDeployment passes a matrix, a bounding box and a transparency group, and OrderBitmap
    /// only state and group. OrderDisk takes nothing, so any state an override of it needs must
    /// come from fields.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void RegisterDeployment(double[] ctm, double[] bbox, PdfRenderingGraphicsState graphicsState, Graphics.PdfTransparencyGroup transparencyGroup)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void OrderBitmap(PdfRenderingGraphicsState graphicsState, Graphics.PdfTransparencyGroup transparencyGroup)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal virtual void OrderDisk()
    {
    }
  }
}
