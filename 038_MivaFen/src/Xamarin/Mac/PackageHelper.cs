/*
 * Contract of two bool-returning methods, one taking an XmlFileLayout and the other an EditorSite.
 */
namespace MivaFen.Xamarin.Mac
{
    internal interface PackageHelper
    {
        bool FreePane(XmlFileLayout previousFilter);
        bool DeleteNetwork(EditorSite previousFilter);
    }
}
