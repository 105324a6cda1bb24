/*
 * Plain holder of three int fields with no behavior of its own.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class XmlFileService
    {
        internal int managerMap;
        internal int logCache;
        internal int optionsSet;

        public XmlFileService()
        {
        }
    }
}
