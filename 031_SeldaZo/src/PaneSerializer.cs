/*
 * Base for the pixel samplers, holding the source image, the rootManager position source, an
 * opacity byte and 8-bit fixed-point constants in which 256 stands for one whole pixel.
 */
using MivaFen.Content;
namespace SeldaZo
{
  internal class PaneSerializer
  {
    protected const int lastLog = 256;
    protected const int handlerInstance = 8;
    protected const int lockLength = 255; //(shift - 1)

    internal AssistantSerializer EnableActivity { get { return rootManager; } set { rootManager = value; } }
    protected AssistantSerializer rootManager;
    internal PdfVisualImage GenerateProject { get { return rootQuery; } }
    protected PdfVisualImage rootQuery;

    protected int nodeCount, activeWindow;
    protected int namesInstance;
    protected double handlerToken, lastWindow;
    protected byte urlInitialized;

    internal PaneSerializer(PdfVisualImage process, AssistantSerializer frame, byte opacity)
    {
      rootQuery = process;
      rootManager = frame;
      urlInitialized = opacity;

      // Offsets of 0.5 and 128 both mean half a pixel, the second in 1/256 units.
      handlerToken = lastWindow = 0.5;
      nodeCount = activeWindow = 128;
    }

    internal virtual void TestActivity()
    {

    }

    internal virtual void ExtractToolbar(int[] considerLines, int considerPage, int symbol, int place, int geometry)
    {
    }
  }
}
