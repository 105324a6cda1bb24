/*
 * Holds values in generic fields. The four-argument constructor stores width in idLength, height
 * in fontPosition, bitsPerComponent in previousCancel and imageData in messageHandle. Every other
 * field, and all fields under the parameterless constructor, keep their defaults.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ResourceContext
    {
        internal byte[] messageHandle;
        internal int idLength,
            fontPosition,
            previousCancel,
            childWrapper,
            wrapperAvailable;

        internal int keywordsMap, previousMessage, queryCache;
        internal bool colorMap;
        internal int[] reasonCount;
        internal int queryLength, categoryLength, rootManager;

        internal ResourceContext() 
        {
        }
        
        internal ResourceContext(int width, int height, int bitsPerComponent, byte[] imageData)
        {
            this.idLength = width;
            this.fontPosition = height;
            this.previousCancel = bitsPerComponent;
            this.messageHandle = imageData;
        }
    }
}
