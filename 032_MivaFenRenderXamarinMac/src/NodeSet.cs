/*
 * Base for span and mask hooks whose virtual members do nothing by default: FreeForm, TestDrive
 * and HideEmulator are empty, UncheckView returns null and ListAssistant returns its argument
 * unchanged.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class NodeSet
    {
        internal TemplateDesigner lastFilter;

        internal virtual void FreeForm(ComponentConverter converter)
        {
        }

        internal virtual void TestDrive(int x, int y, int length,
                                        int[] destination, int destinationOffset, byte[] coverage, int coverageOffset)
        {
        }

        internal virtual void HideEmulator(PdfRenderingSurface surface, int x, int y,
                                           int width, int height, int offsetX, int offsetY,
                                           IMaskRenderingSurface mask, int maskOffset)
        {
        }

        internal virtual IMaskRenderingSurface UncheckView()
        {
            return null;
        }

        internal virtual int ListAssistant(int value)
        {
            return value;
        }
    }
}
