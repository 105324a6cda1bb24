/*
 * Stores a page width and height, passed to the constructor, in two internal fields; the class has
 * no other logic.
 */
namespace MivaFen.View.Win
{
    internal class ConditionLayout
    {
        internal int virtualPageToPhysicalPageMappingsPageWidth;
        internal int virtualPageToPhysicalPageMappingsPageHeight;

        internal ConditionLayout(int pageWidth, int pageHeight)
        {
            virtualPageToPhysicalPageMappingsPageWidth = pageWidth;
            virtualPageToPhysicalPageMappingsPageHeight = pageHeight;
        }
    }
}
