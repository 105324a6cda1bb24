/*
 * Maps source positions through a PdfMatrix into fixed-point coordinates with eight fractional
 * bits (multiplied by 256, offset by 0.5, then truncated). X and Y are tracked with two
 * PartitionInvoker values. CheckNetwork or RebuildToolbar sets up a span, ConnectFile advances
 * both axes, and NavigateAssembly reads the current coordinates.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class MenuItemEditor
{
    private const int captionAvailable = 8;

    private const int handlerInitialized = 256;

    private MivaFen.Graphics.PdfMatrix activeKeywords;

    private PartitionInvoker previousNames;

    private PartitionInvoker currentLock;

    internal MivaFen.Graphics.PdfMatrix CheckMethod => activeKeywords;

    internal MenuItemEditor(MivaFen.Graphics.PdfMatrix captionAvailable)
    {
        activeKeywords = captionAvailable;
    }

    private MenuItemEditor(MivaFen.Graphics.PdfMatrix captionAvailable, double handlerInitialized, double activeKeywords, int previousNames)
        : this(captionAvailable)
    {
        CheckNetwork(handlerInitialized, activeKeywords, previousNames);
    }

    /// <summary>
    /// Transforms the start point and the point activeKeywords units to its right, then builds one
    /// PartitionInvoker per axis from start to end, using activeKeywords as the count. With an
    /// identity matrix, (2, 3, 4) gives X from 512 to 1536 while Y stays at 768.
    /// </summary>
    internal void CheckNetwork(double captionAvailable, double handlerInitialized, int activeKeywords)
    {
        double x = captionAvailable;
        double y = handlerInitialized;
        this.activeKeywords.TransformPoint(ref x, ref y);
        int startX = (int)(x * 256.0 + 0.5);
        int startY = (int)(y * 256.0 + 0.5);
        x = captionAvailable + (double)activeKeywords;
        y = handlerInitialized;
        this.activeKeywords.TransformPoint(ref x, ref y);
        int endX = (int)(x * 256.0 + 0.5);
        int endY = (int)(y * 256.0 + 0.5);
        previousNames = new PartitionInvoker(startX, endX, activeKeywords);
        currentLock = new PartitionInvoker(startY, endY, activeKeywords);
    }

    /// <summary>
    /// The new spans start from the values the existing ones currently report, so CheckNetwork must
    /// run first; otherwise previousNames is null.
    /// </summary>
    internal void RebuildToolbar(double captionAvailable, double handlerInitialized, int activeKeywords)
    {
        this.activeKeywords.TransformPoint(ref captionAvailable, ref handlerInitialized);
        previousNames = new PartitionInvoker(previousNames.ConnectFile, (int)(captionAvailable * 256.0 + 0.5), activeKeywords);
        currentLock = new PartitionInvoker(currentLock.ConnectFile, (int)(handlerInitialized * 256.0 + 0.5), activeKeywords);
    }

    /// <summary>
    /// Advances both axes in place and returns the same instance.
    /// </summary>
    public static MenuItemEditor ConnectFile(MenuItemEditor captionAvailable)
    {
        captionAvailable.previousNames = PartitionInvoker.NavigateAssembly(captionAvailable.previousNames);
        captionAvailable.currentLock = PartitionInvoker.NavigateAssembly(captionAvailable.currentLock);
        return captionAvailable;
    }

    internal void NavigateAssembly(ref int captionAvailable, ref int handlerInitialized)
    {
        captionAvailable = previousNames.ConnectFile;
        handlerInitialized = currentLock.ConnectFile;
    }
}
