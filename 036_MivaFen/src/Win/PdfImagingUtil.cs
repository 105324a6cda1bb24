/*
 * Declares a delegate type that takes a ResourceEditor and returns an int.
 */
#region References


#endregion

namespace MivaFen.Win
{
    internal delegate int LineTree(ResourceEditor context);
}
