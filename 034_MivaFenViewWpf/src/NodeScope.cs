/*
 * Lists eleven scope kinds with explicit values 0 to 10, Semantic through Attribute.
 */
namespace MivaFen.View.Wpf
{
    internal enum NodeScope
    {
        Semantic = 0,
        Component = 1,
        Extension = 2,
        Block = 3,
        Inline = 4,
        Set = 5,
        Root = 6,
        Entry = 7,
        Anchor = 8,
        NameSpace = 9,
        Attribute = 10
    }
}
