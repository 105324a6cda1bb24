/*
 * Plain data holder with auto-properties for an item array, a start, a count and two TreeNodeList
 * references.
 */
namespace MivaFen.Xamarin.Mac
{
    class TextFileManager
    {
        internal FormScope[] Items { get; set; }
        internal int Start { get; set; }
        internal int Count { get; set; }
        internal TreeNodeList First { get; set; }
        internal TreeNodeList Second { get; set; }
    }
}
