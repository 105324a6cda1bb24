/*
 * Public enum with ZeroLineSpacing as 0 and PlusOnePointFiveLineSpacing as 1.
 */
namespace MivaFen.Inspector
{
    public enum LineHelperAspectDesigner
    {
        ZeroLineSpacing,
        PlusOnePointFiveLineSpacing
    }
}
