/*
 * Eleven implicit values, from X as 0 to Epilog as 10; the region above holds no using directives.
 */
#region Using directives

#endregion

namespace MivaFen.Inspector
{
    public enum ControlTree
    {
        X,

        Y,

        Height,
        Width,

        AscenderLocation,
        Top,
        Bottom,

        Length,

        BackEpilog,

        Prolog,
        Epilog
    }

}
