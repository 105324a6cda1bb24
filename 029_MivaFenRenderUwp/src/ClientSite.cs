/*
 * Holds a blend mode (Normal by default), a string and a ToolboxEventArgs; the copy constructor
 * rebuilds the ToolboxEventArgs from the source's and takes over its blend mode.
 */
using MivaFen.Graphics;
namespace MivaFen.Render.Uwp;
internal class ClientSite
{
    internal string activeCategory;

    internal ToolboxEventArgs nextLine;

    internal PdfBlendMode manager;

    internal ClientSite()
    {
        manager = PdfBlendMode.Normal;
    }

    internal ClientSite(ClientSite source)
    {
        nextLine = new ToolboxEventArgs(source.nextLine);
        manager = source.manager;
    }
}
