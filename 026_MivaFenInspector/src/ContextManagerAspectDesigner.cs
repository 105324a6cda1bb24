/*
 * Values 0 and 1, with the same names as LineHelperAspectDesigner, yet it is a separate type.
 */
namespace MivaFen.Inspector
{
    internal enum ContextManagerAspectDesigner
    {
        ZeroLineSpacing,
        PlusOnePointFiveLineSpacing
    }
}
