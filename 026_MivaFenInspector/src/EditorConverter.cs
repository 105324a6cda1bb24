/*
 * Default is 0, then Center is 1 and Right is 2.
 */
namespace MivaFen.Inspector
{
    public enum EditorConverter
    {
        Default = 0,

        Center,

        Right
    }
}
