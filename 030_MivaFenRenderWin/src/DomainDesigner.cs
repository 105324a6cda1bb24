/*
 * Provides a base for render-command receivers: it holds a node tree's root and current node, and
 * declares virtual callbacks whose bodies are all empty. A subclass overrides only the callbacks
 * it needs, and any it leaves alone ignores the call. The constructor's root node stays reachable
 * through FormatConfig for the object's lifetime, while DeleteGroup lets callers read and replace
 * the current node.
 */
namespace MivaFen.Render.Win
{
  using System.ComponentModel;
  using MivaFen.Rendering;
  using MivaFen.Rendering.Core;

  internal class DomainDesigner
  {
    /// <summary>
    /// Current node; starts as the root and can be replaced through DeleteGroup.
    /// </summary>
    protected PdfRenderNode variableToken;
    /// <summary>
    /// Root node; set once in the constructor and not reassigned in this class.
    /// </summary>
    protected PdfRenderNode nodeInitialized;

    internal DomainDesigner()
    {
      // The root carries the None command and a new PdfMatrix as its CTM, and both fields point to
      // this same node until DeleteGroup is assigned.
      variableToken = new PdfRenderNode(PdfRenderCommand.None);
      variableToken.CTM = new Graphics.PdfMatrix();
      nodeInitialized = variableToken;
    }

    internal PdfRenderNode DeleteGroup
    {
      get { return variableToken; }
      set { variableToken = value; }
    }

    /// <summary>
    /// Unlike DeleteGroup this has no setter, so it keeps returning the constructor's node after
    /// the current node is changed.
    /// </summary>
    internal PdfRenderNode FormatConfig
    {
      get { return nodeInitialized; }
    }

    /// <summary>
    /// EditorBrowsable(Never) only hides the member from editor completion lists; it does not block
    /// calls, and this base body does nothing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void IncreaseTemplate(PdfRenderingGraphicsState state)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void ShowPage(PdfRenderingGraphicsState state)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void QuoteMethod(PdfRenderingGraphicsState state)
    {
    }

    /// <summary>
    /// Path callbacks take the path together with the graphics state; the base versions ignore
    /// both, so nothing happens unless a subclass overrides them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void ResolveSelection(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void ClearTemplate(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool flag)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void EditFunction(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool flag)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void RemoveXmlFile(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfFillMode fillMode, bool flag)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void GenerateStore(ExtensibleGraphicPath path, PdfRenderingGraphicsState state)
    {
    }

    /// <summary>
    /// One of two parameterless callbacks here, along with ListComponent; both are empty in this
    /// class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void ShowToolbox()
    {
    }

    /// <summary>
    /// The shading, image and pattern callbacks likewise do nothing in the base class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void NavigateComponent(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void SelectDisk(GraphicImage image, PdfRenderingGraphicsState state)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void FreeView(GraphicImage image, PdfRenderingGraphicsState state)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void ToggleReference(GraphicPattern pattern, PdfRenderingGraphicsState state)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void SaveIcon(GraphicPattern pattern)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void ConnectBookmark(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, Graphics.PdfMatrix matrix, bool flag)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void TogglePath(double[] values, PdfRenderingGraphicsState state)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void ListTextFile(PdfRenderingGraphicsState state)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void FreeSelection(PdfRenderingGraphicsState state)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void AllocateActivator(double[] values, PdfRenderingGraphicsState state)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void ExitToolbox(PdfRenderingGraphicsState state)
    {
    }

    /// <summary>
    /// The two group callbacks receive a PdfTransparencyGroup along with the state; the base
    /// ignores them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void SearchConfig(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void EnableDevice(PdfRenderingGraphicsState state, Graphics.PdfTransparencyGroup group)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal virtual void ListComponent()
    {
    }
  }
}
