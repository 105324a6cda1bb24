/*
 * StreamStack is a do-nothing output target whose virtual methods are overridden by subclasses
 * such as ReferenceInfo, which write through its nextReason field. FunctionSite drives a
 * DatabaseResolver scan into one. Once AddEmulator succeeds, it sizes the span collector to the
 * cell x range and emits one row per JoinImage call, either directly as spans or, in
 * CloseEmulator, by filling its int buffer through a BitmapHelper and passing those colours to
 * RegisterConnection.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp;

internal class StreamStack
{
    internal RegistryLayout nextReason;

    public StreamStack()
    {

    }

    internal virtual void DisposeOutline(DeploymentEventArgs parentLine)
    {

    }



    internal virtual void RegisterConnection(int parentLine, int childLock, int currentUrl, int[] filterSet, int nextName, byte[] nextReason, int optionsCache)
    {

    }



    internal virtual void DetachActivator(PdfRenderingSurface parentLine, int childLock, int currentUrl, int filterSet, int nextName, int nextReason, int optionsCache, IMaskRenderingSurface managerCollection, int lineID)
    {
    }

    /// <summary>
    /// The base returns no mask.
    /// </summary>
    internal virtual IMaskRenderingSurface AddContext()
    {
        return null;
    }
    /// <summary>
    /// The base returns its input unchanged.
    /// </summary>
    internal virtual int IncreaseStub(int parentLine)
    {
        return parentLine;
    }

}

internal class FunctionSite
{
    /// <summary>
    /// Colour buffer that BitmapHelper.AddDomain fills for each span and RegisterConnection reads;
    /// it must hold the longest span.
    /// </summary>
    internal int[] parentLine;

    internal FunctionSite(int[] parentLine)
    {
        this.parentLine = parentLine;
    }

    /// <summary>
    /// filterSet and nextName go to JoinImage as its threshold flag and cover factor.
    /// </summary>
    internal void ConnectView(DatabaseResolver parentLine, DeploymentEventArgs childLock, StreamStack currentUrl, bool filterSet, double nextName)
    {
        if (parentLine.AddEmulator())
        {
            // The collector gets the cell x range: nextName as minimum and optionsCache as
            // maximum.
            childLock.BuildTemplate(parentLine.generatorCollection.nextName, parentLine.generatorCollection.optionsCache, null);

            while (parentLine.JoinImage(childLock, filterSet, nextName))
            {
                currentUrl.DisposeOutline(childLock);
            }
        }
    }

    internal void CloseEmulator(DatabaseResolver parentLine, DeploymentEventArgs childLock, StreamStack currentUrl, BitmapHelper filterSet)
    {
        if (parentLine.AddEmulator())
        {
            childLock.BuildTemplate(parentLine.generatorCollection.nextName, parentLine.generatorCollection.optionsCache, null);

            filterSet.DeployIcon();

            // Colour fills use no threshold and a factor of 1.
            while (parentLine.JoinImage(childLock, false, 1))
            {
                QuotePlugin(childLock, currentUrl, filterSet);
            }
        }
    }

    /// <summary>
    /// For each span, numbered from 1, BitmapHelper fills the buffer from index 0 for that x, row
    /// and length, then RegisterConnection writes it with the row's byte array and the span's own
    /// value.
    /// </summary>
    internal void QuotePlugin(DeploymentEventArgs parentLine, StreamStack childLock, BitmapHelper currentUrl)
    {
        var managerCollectionb = parentLine.RebuildSymbol;
        var lineIDr = parentLine.FreeReference();
        var captionLengthi = 1;
        while (captionLengthi <= lineIDr)
        {
            currentUrl.AddDomain(this.parentLine, 0, parentLine.reasonPosition[captionLengthi].parentLine, managerCollectionb, parentLine.reasonPosition[captionLengthi].childLock);

            childLock.RegisterConnection(parentLine.reasonPosition[captionLengthi].parentLine, managerCollectionb, parentLine.reasonPosition[captionLengthi].childLock, this.parentLine, 0, parentLine.captionLength, parentLine.reasonPosition[captionLengthi].currentUrl);
            captionLengthi++;
        }
    }
}

internal class SolutionService
{
    internal int parentLine;
    internal int childLock;
    internal int currentUrl;
}
